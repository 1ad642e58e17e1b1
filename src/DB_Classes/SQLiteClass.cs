using System;
using System.Globalization;
using DB_Classes;
using Newtonsoft.Json.Linq;

namespace DB_Classes
{
    /// <summary>
    /// 全身模型对应的等体积要关闭的子部件信息（bodyPart结构表）
    ///
    /// 1.trigger_id:全Body模型预置件名称（例如OK加农炮001）
    /// 2.en_name:对应Body模型的英文名称（例如OK加农炮）
    /// 3.ch_name:对应Body模型的中文名称（例如155毫米加农炮）
    /// 4.tenton_quyu:相机初始位置（例如1098:25:3:-45）
    /// 5.camera_params:部件移动锚点（示例参考1）
    /// 6.trigger_no:模型编号（例如单人 001119）
    /// 7.noun_no:所属术语编号（例如工程机械操作概要 102-105）
    /// 8.hide_muscle:状态切换时需要隐藏的模型（例如OK加农炮_Ani）
    /// 9.height_muscle:状态切换时需要显示的模型（例如OK加农炮射击_Ani）
    /// 10.hide_showsolo:状态切换时需特殊处理的模型（例如炮弹）
    /// </summary>
    public class TriggerSubmodel
    {
        /// <summary>
        /// 当前body部分的id
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public string trigger_id { get; set; }
        /// <summary>
        /// 英文名称
        /// </summary>
        public string en_name { get; set; }
        /// <summary>
        /// 中文名称
        /// </summary>
        public string ch_name { get; set; }
        public string tenton_quyu { get; set; }
        /// <summary>
        /// 部件位置
        /// </summary>
        public string camera_params { get; set; }
        /// <summary>
        /// 部件编号
        /// </summary>
        public string trigger_no { get; set; }
        /// <summary>
        /// 术语编号
        /// </summary>
        public string noun_no { get; set; }
        /// <summary>
        /// 操作设备需要隐藏的子部件名称
        /// </summary>
        public string hide_muscle { get; set; }
        /// <summary>
        /// 操作设备需要显示的子部件名称
        /// </summary>
        public string height_muscle { get; set; }
        /// <summary>
        /// 操作设备需要特殊处理的子部件名称
        /// </summary>
        public string hide_showsolo { get; set; }
    }

    public class skin
    {
        public string cn_name { get; set; }
        public string name { get; set; }
        public string cfd { get; set; }
    }

    /// <summary>
    /// 右边菜单子级父子映射关系表
    /// </summary>
    public class ydjp_RightMenuData
    {
        /// <summary>
        /// 编号id
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public int id { get; set; }
        /// <summary>
        /// A single menu number here, while ydjp_submodel.rm_id holds a set of them in one string.
        /// </summary>
        public int rm_id { get; set; }
        /// <summary>
        /// 所属层：1身上的层，子级的层
        /// </summary>
        public int layer_no { get; set; }
        public string model_list { get; set; }
        public string rm_name { get; set; }
    }

    public class ydjp_submodel
    {
        /// <summary>
        /// sm_name is the primary key, so each part name can exist in only one row of this table.
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        /// <summary>
        /// 部件名称
        /// </summary>
        public string sm_name { get; set; }
        /// <summary>
        /// 部件中文名称
        /// </summary>
        public string sm_ch_name { get; set; }
        /// <summary>
        /// 部件英文名称
        /// </summary>
        public string sm_en_name { get; set; }
        /// <summary>
        /// 部件解释说明
        /// </summary>
        public string sm_description { get; set; }
        /// <summary>
        /// 右边菜单中文名称
        /// </summary>
        public string right_menu_name { get; set; }
        /// <summary>
        /// 根结点所处的自己的层级
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// 根节点包括的分区
        /// </summary>
        public string partion_name { get; set; }
        /// <summary>
        /// 根结点所对应的右边菜单的编号集合
        /// </summary>
        public string rm_id { get; set; }
        public string position { get; set; }
    }

    [Serializable]
    public class ydjp_animation
    {
        /// <summary>
        /// 编号id
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public int am_id { get; set; }
        /// <summary>
        /// 部件id
        /// </summary>
        public String am_no { get; set; }
        public string am_ch_name { get; set; }
        public string am_start_text { get; set; }
        public string am_end_text { get; set; }
        public string am_type_text { get; set; }
        public string camera_params_L { get; set; }
        public string camera_params_R { get; set; }
        public string description { get; set; }
        /// <summary>
        /// The yuandong, xietong and jiekang groups run in parallel: each has a _list, a _color and
        /// an _rn_list field, so a change to one group's columns belongs in all three.
        /// </summary>
        public string yuandong_list { get; set; }
        public string xietong_list { get; set; }
        public string jiekang_list { get; set; }
        public string yuandong_color { get; set; }
        public string xietong_color { get; set; }
        public string jiekang_color { get; set; }
        public string range { get; set; }
        public string yundongguanjie { get; set; }
        public string url { get; set; }
        /// <summary>
        /// 原动右键菜单
        /// </summary>
        public string yuandong_rn_list { get; set; }
        /// <summary>
        /// 泄同右键菜单
        /// </summary>
        public string xietong_rn_list { get; set; }
        /// <summary>
        /// 介康右键菜单
        /// </summary>
        public string jiekang_rn_list { get; set; }
    }

    [Serializable]
    public class ydjp_animation_tool
    {
        /// <summary>
        /// Here am_no is the key, so there is one row per animation number; in ydjp_animation am_no
        /// is not a key and may repeat across am_id rows.
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        /// <summary>
        /// 动画编号
        /// </summary>
        public String am_no { get; set; }
        /// <summary>
        /// 中文名称
        /// </summary>
        public string am_ch_name { get; set; }
        public string yuandong_list { get; set; }
        public string xietong_list { get; set; }
        public string jiekang_list { get; set; }
        public string submodel_list { get; set; }
    }

    /// <summary>
    /// 术语分组表
    /// </summary>
    public class acu_group
    {
        /// <summary>
        /// 编号id
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public string id { get; set; }
        /// <summary>
        /// 分组编号 119-001
        /// </summary>
        public string group_no { get; set; }
        /// <summary>
        /// 分组名称   装配
        /// </summary>
        public string group_name { get; set; }
        /// <summary>
        /// 术语编号   001
        /// </summary>
        public string noun_no { get; set; }
        /// <summary>
        /// 术语分名称   麻雀炮A
        /// </summary>
        public string noun_name { get; set; }
    }

    /// <summary>
    /// 术语部件关联表
    /// </summary>
    public class acu_noun_submodel
    {
        /// <summary>
        /// 编号id
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public string id { get; set; }
        /// <summary>
        /// 术语编号   YDJP001
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 球名   2-1缓冲复进气瓶-001
        /// </summary>
        public string qiu { get; set; }
        /// <summary>
        /// 针名	2-1缓冲复进气瓶-001鱼缸
        /// </summary>
        public string zhen { get; set; }
        public string mingpai { get; set; }
    }

    /// <summary>
    /// 部件关节数据表
    /// </summary>
    [Serializable]
    public class ydjp_bzjg
    {
        [SQLite4Unity3d.PrimaryKey]
        /// <summary>
        /// 数据库默认自增长编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 部件名称
        /// </summary>
        public string sm_name { get; set; }
        /// <summary>
        /// 部件中文名称
        /// </summary>
        public string sm_ch_name { get; set; }
        /// <summary>
        /// 部件英文名称
        /// </summary>
        public string sm_en_name { get; set; }
        /// <summary>
        /// 模型编号
        /// </summary>
        public string model_no { get; set; }
        /// <summary>
        /// 指向的部件骨骼位置， 关节坐标需比较插值是后半段范围内获取， （取值范围是0～1）
        /// </summary>
        public string r { get; set; }
        /// <summary>
        /// BoneMarkPoint reads r, g and b together with float.Parse, a point as the decimal separator;
        /// all three must hold numbers in that format, since a null or non-numeric value throws there.
        /// </summary>
        public string g { get; set; }
        public string b { get; set; }
        /// <summary>
        /// 类型：1关节，2.普通骨骼，3.动画需要关联的骨骼
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 介绍
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// 相机观察的位置
        /// </summary>
        public string camera_params { get; set; }
        /// <summary>
        /// 高亮范围内的颜色(RGB)
        /// </summary>
        public string high_r { get; set; }
        public string high_g { get; set; }
        public string high_b { get; set; }
    }

    [Serializable]
    public class camera_params
    {
        /// <summary>
        /// Public fields rather than properties, so Unity's serializer and JsonUtility include
        /// them.
        /// </summary>
        public UnityEngine.Vector3 camera_pos;
        public UnityEngine.Vector3 camera_parent_rot;
        public UnityEngine.Vector3 camera_parent_pos;
    }

    [Serializable]
    public class StartStopTex
    {
        public string bone_name { get; set; }

        public string main_tex { get; set; }
        public string mask_tex { get; set; }
    }
    public class StartStopPoint
    {

        /// <summary>
        /// Both stay Vector3.zero until the constructor assigns them.
        /// </summary>
        public UnityEngine.Vector3 startCol;
        public UnityEngine.Vector3 stopCol;
        public StartStopPoint(ydjp_rgb startStop)
        {
            // Any parse failure, or a null argument, is caught here; both vectors then stay
            // Vector3.zero, except that startCol keeps its value when only the stop values fail.
            try
            {
                this.startCol = new UnityEngine.Vector3(float.Parse(startStop.qr, CultureInfo.InvariantCulture), float.Parse(startStop.qg, CultureInfo.InvariantCulture), float.Parse(startStop.qb, CultureInfo.InvariantCulture));
                this.stopCol = new UnityEngine.Vector3(float.Parse(startStop.zr, CultureInfo.InvariantCulture), float.Parse(startStop.zg, CultureInfo.InvariantCulture), float.Parse(startStop.zb, CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Leaves both vectors at Vector3.zero.
        /// </summary>
        public StartStopPoint()
        {
        }
    }

    public class BoneMarkPoint
    {
        public UnityEngine.Vector3 startCol;
        public UnityEngine.Vector3 stopCol;
        /// <summary>
        /// Only startCol is filled; stopCol stays Vector3.zero. There is no catch, so bad text in
        /// r, g or b throws to the caller.
        /// </summary>
        public BoneMarkPoint(ydjp_bzjg startStop)
        {
            // For example r "0.25", g "0.5", b "1" give (0.25, 0.5, 1).
            this.startCol = new UnityEngine.Vector3(float.Parse(startStop.r, CultureInfo.InvariantCulture), float.Parse(startStop.g, CultureInfo.InvariantCulture), float.Parse(startStop.b, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// startCol and stopCol both stay Vector3.zero.
        /// </summary>
        public BoneMarkPoint()
        {
        }
    }


    /// <summary>
    /// 贴图存储
    /// </summary>
    [Serializable]
    public class texture_mask
    {

        /// <summary>
        /// 数据库默认自增长编号
        /// </summary>
        [SQLite4Unity3d.PrimaryKey]
        public int id { get; set; }
        /// <summary>
        /// 模型贴图路径名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 贴图信息
        /// </summary>
        public byte[] tex_data { get; set; }
    }
}
