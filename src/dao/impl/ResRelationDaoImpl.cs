using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using Newtonsoft.Json;

namespace dao.impl {
    public class ResRelationDaoImpl : ResRelationDao {

        /// <summary>
        /// One group per info tab (res_fy_name), rows in id order. content comes parsed: SSP holds one
        /// JSON object, NBZ and NJG a JSON array of bone items; every other type keeps its text.
        /// </summary>
        public IEnumerable<IGrouping<string, Dictionary<string, object>>> QueryRelationBySmName(String smName) {
            string sql = "select * from ydjp_res_relation where sm_name = @p0 order by id";
            List<Dictionary<string, object>> res = Query(sql, smName);
            foreach (Dictionary<string, object> row in res) {
                string type = row["type"].ToString();
                string content = row["content"].ToString();
                if (type == "SSP") {
                    row["content"] = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
                } else if (type == "NBZ" || type == "NJG") {
                    row["content"] = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(content);
                }
            }
            return res.GroupBy(row => row["res_fy_name"].ToString()).ToList();
        }

        /// <summary>
        /// The parts (sm_name) whose right menu entry is category, e.g. 骨骼.
        /// </summary>
        public List<Dictionary<string, object>> getSubmodelList(String category) {
            return Query("select sm_name from ydjp_submodel where right_menu_name = @p0", category);
        }

        /// <summary>
        /// Keeps the report locally, with the time it was made.
        /// </summary>
        public void saveErrData(String smName, String remark) {
            DBUtils dBUtils = DBUtils._DBInstance();
            dBUtils.InsertValues("ydjp_check_error", new string[] { smName, remark, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            dBUtils.CloseDB();
        }

        /// <summary>
        /// Parts whose Chinese or model name contains text.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> LikeSubmodel(String text) {
            return Query("select sm_name, sm_ch_name from ydjp_submodel where sm_ch_name like @p0 or sm_name like @p0", "%" + text + "%");
        }

        /// <summary>
        /// "models" and "structs" (lib_type), each grouped by title; rows carry model_name, icon_url and
        /// app_id (the nounNo to open).
        /// </summary>
        public Dictionary<string, object> GetModelLibList() {
            List<Dictionary<string, object>> res = Query("select * from ydjp_model_lib order by id");
            return new Dictionary<string, object>() {
                { "models", res.Where(row => row["lib_type"].ToString() == "models").GroupBy(row => row["title"].ToString()).ToList() },
                { "structs", res.Where(row => row["lib_type"].ToString() == "structs").GroupBy(row => row["title"].ToString()).ToList() }
            };
        }

        /// <summary>
        /// Each row becomes a dictionary of its raw column values; the values bind to @p0, @p1, ...
        /// </summary>
        private List<Dictionary<string, object>> Query(string sql, params string[] values) {
            List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
            DBUtils dBUtils = DBUtils._DBInstance();
            SqliteDataReader read = dBUtils.ExecuteQuery(sql, new List<string>(values));
            while (read.Read()) {
                Dictionary<string, object> row = new Dictionary<string, object>();
                for (int i = 0; i < read.FieldCount; i++) {
                    row[read.GetName(i)] = read.GetValue(i);
                }
                res.Add(row);
            }
            dBUtils.CloseDB();
            return res;
        }
    }
}
