using System;
using System.Collections.Generic;
using System.Linq;

namespace dao {
    /// <summary>
    /// 部件关联资源查询: the info tabs of a part, the parts of a category, the search, the model library
    /// and the local record of reported model errors.
    /// </summary>
    public interface ResRelationDao {

        IEnumerable<IGrouping<string, Dictionary<string, object>>> QueryRelationBySmName(String smName);

        List<Dictionary<string, object>> getSubmodelList(String category);

        void saveErrData(String smName, String remark);

        IEnumerable<Dictionary<string, object>> LikeSubmodel(String text);

        Dictionary<string, object> GetModelLibList();
    }
}
