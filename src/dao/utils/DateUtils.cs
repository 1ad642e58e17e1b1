/*
 * Checks whether a yyyy-MM-dd date string is still in effect against the current local time.
 */
using System;

namespace dao.utils {
    /// <summary>
    /// 日期工具类
    /// </summary>
    public class DateUtils {

        /// <summary>
        /// 判断时间是否超共效
        /// </summary>
        /// <param name="dateStr">日期字符串</param>
        /// <returns>true 未过期 false 已过期</returns>
        public static bool checkTimeAndSystemTime(String dateStr) {
            bool flag=false;
            DateTime dt;
            System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
            // Convert.ToDateTime throws a FormatException on text this pattern cannot parse, and
            // nothing here catches it.
            dtFormat.ShortDatePattern = "yyyy-MM-dd";
            //将字符串转换为时间格式  
            dt = Convert.ToDateTime(dateStr, dtFormat);

            // 前者晚于后者
            if (DateTime.Compare(dt.AddDays(1), DateTime.Now) > 0) {
                // A date D parses to midnight, and adding a day keeps the result true until
                // midnight at the start of D+1.
                flag = true;
            } 
            return flag;
        }
    }
}
