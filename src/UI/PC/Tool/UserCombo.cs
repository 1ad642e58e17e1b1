using System.Collections.Generic;
using dao.utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace UI.PC.Tool
{
    /// <summary>
    /// The member's active combos, kept in PlayerPrefs "memberComboList" as the back-end lists them
    /// (items with comboCode and endTime).
    /// </summary>
    public static class UserCombo
    {
        /// <summary>
        /// The combo that makes a PC member VIP: the one BuyVip sells.
        /// </summary>
        public static string PC_VIP = HttpHelper.ULTIMATE_ANATOMY_VIP;

        public static void updateMemberCombo()
        {
            JObject res = JObject.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "ultimate/app/personalCenter/getActiveComboList?business=" + HttpHelper.business));
            if ((int)res["code"] == 0)
            {
                PlayerPrefs.SetString("memberComboList", res["list"].ToString(Formatting.None));
            }
            else
            {
                Debug.LogError("getActiveComboList: " + res["msg"]);
            }
        }

        /// <summary>
        /// The held combo with this code, null if none.
        /// </summary>
        public static Dictionary<string, object> getComboItem(string comboCode)
        {
            string list = PlayerPrefs.GetString("memberComboList");
            if (StringUtils.isNull(list))
            {
                return null;
            }
            // Dates stay text, as the back-end wrote them.
            JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            foreach (Dictionary<string, object> item in JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(list, settings))
            {
                if (comboCode.Equals(StringUtils.ToStr(item["comboCode"])))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// True while the PC VIP combo is held and its end date has not passed.
        /// </summary>
        public static bool checkPCVIP()
        {
            Dictionary<string, object> item = getComboItem(PC_VIP);
            return item != null && DateUtils.checkTimeAndSystemTime(StringUtils.ToStr(item["endTime"]));
        }
    }
}
