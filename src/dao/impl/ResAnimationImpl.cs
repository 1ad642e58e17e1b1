/*
 * Looks up animation rows by number in the SQLite ydjp_animation table. It returns each row as a
 * dictionary of nine named columns, using the shared DBUtils instance and closing it after
 * reading.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace dao.impl {
    public class ResAnimationImpl : ResAnimationDao{

        public List<Dictionary<string, object>> QueryAnimationByID(String amNo) {
            List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();

            // Single quotes are doubled, so o'1 becomes 'o''1' in the SQL literal, and null is
            // treated as an empty string.
            string sql = "select * from ydjp_animation as a where a.am_no='" + (amNo ?? "").Replace("'", "''") + "'";

            DBUtils dBUtils = DBUtils._DBInstance();
            SqliteDataReader read=dBUtils.ExecuteQuery(sql);
            while (read.Read()) {
                res.Add(new Dictionary<string, object>(){
                    { "am_id", read["am_id"] },
                    { "am_no", read["am_no"] },
                     { "am_ch_name", read["am_ch_name"] },
                     { "description", read["description"] },
                     { "yuandong_list", read["yuandong_list"] },
                     { "range", read["range"] },
                     { "yundongguanjie", read["yundongguanjie"] },
                     { "yuandong_rn_list", read["yuandong_rn_list"] },
                     { "xietong_rn_list", read["xietong_rn_list"] }
             
                } );

            }
             // The close runs only after the loop finishes, so an exception while reading skips
             // it.
             dBUtils.CloseDB();
             return res;
        }
    }
}
