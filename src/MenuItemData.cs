/*
 * Copies four string fields out of a row dictionary; each key must be present with a non-null
 * value, since the indexer and ToString are called directly.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ZalmelioCommon;

public class MenuItemData
{

    public string res_fy_name;
    public string res_fy_icon_url;
    public string select_icon_url;
    public string type;

    public MenuItemData(Dictionary<string, object> _data)
    {
        res_fy_name = _data[Zalmelio_DirFiles.GetVarName<string>(p => res_fy_name)].ToString();
        res_fy_icon_url = _data["res_fy_icon_url"].ToString();
        select_icon_url = _data["select_icon_url"].ToString();
        this.type = _data["type"].ToString();
    }
}
