/*
 * Small helpers for building query-string fragments, converting to strings without null errors,
 * and checking for empty values.
 */
using System;
using System.Collections.Generic;

namespace dao.utils {
    public class StringUtils {

        //字典重装成字符串
        public static String parseParams(Dictionary<string, string> dic) {
            // Each pair adds a leading ampersand, so {a:1,b:2} gives "&a=1&b=2", and an empty
            // dictionary gives "".
            String retStr = "";
            foreach (KeyValuePair<string, string> d in dic) {
                retStr +="&"+ d.Key + "=" + d.Value;
            }
            return retStr;
        }

        public static string ToStr(object obj) {
            if (obj == null) {
                return "";
            }
            return obj.ToString().Replace("\"","");
        }

        /// <summary>
        /// 判断是否为空
        /// </summary>
        public static bool isNull(Object str) {
            // Whitespace-only text counts as null, and so does the text null, which is compared
            // without trimming.
            if (str == null || "".Equals(str.ToString().Trim())||"null".Equals(str.ToString())) {
                return true;
            }
            return false;
        }
    }
}
