using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a menu entry's label, image URL and content string.
/// </summary>
public class ButtonMenuItemData
{
    public string text_str;
    public string iamge_url;

    public string Content;

    /// <summary>
    /// Reads the sm_ch_name and img_url keys and leaves Content null.
    /// </summary>
    public ButtonMenuItemData(Dictionary<string, object> _data )
    {
        this.text_str = _data["sm_ch_name"].ToString();
        this.iamge_url = _data["img_url"].ToString();
    }


    public ButtonMenuItemData(string textStr,string imageUrl,string content)
    {
        this.text_str = textStr;
        this.iamge_url = imageUrl;
        this.Content = content;
    }

}
