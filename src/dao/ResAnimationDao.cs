/*
 * A contract with one lookup that returns a list of string-keyed dictionaries for an amNo.
 */
using System;
using System.Collections.Generic;

namespace dao {
    /// <summary>
    /// 动画数据查询
    /// </summary>
    public interface ResAnimationDao {

        List<Dictionary<string, object>> QueryAnimationByID(String amNo);
    }
}
