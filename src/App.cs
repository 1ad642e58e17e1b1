/// <summary>
/// app实体类
/// </summary>
public class App
{
    /// <summary>
    /// 是否游客可用:0不能使用 1权限view权限游客可用 2登录可用 
    /// </summary>
    public string youke_use;
    /// <summary>
    /// 1平板 2手机
    /// </summary>
    public string platform;
    /// <summary>
    /// 应用状态:0网页 1本地 2沉淀的本地
    /// </summary>
    public string struct_state;
    /// <summary>
    /// 分院ID
    /// </summary>
    public string fy_id;
    /// <summary>
    /// 分院名字
    /// </summary>
    public string fy_name;
    /// <summary>
    /// 应用简介
    /// </summary>
    public string Introduce;
    /// <summary>
    /// 应用ID
    /// </summary>
    public string struct_id;
    /// <summary>
    /// 应用分类
    /// </summary>
    public string struct_sort;
    /// <summary>
    /// 应用功能类型
    /// </summary>
    public string function_type;
    /// <summary>
    /// 应用卖出去的数量
    /// </summary>
    public string struct_sell_amount;
    /// <summary>
    /// 此应用对那个身份是可见的
    /// </summary>
    public string visibel_identity;
    /// <summary>
    /// 应用名字
    /// </summary>
    public string struct_name ;
    /// <summary>
    /// 应用的id
    /// </summary>
    public string struct_code;
    /// <summary>
    /// Assetbudle的地址
    /// </summary>
    public string ab_path;
    /// <summary>
    /// 基础模型：path
    /// </summary>
    public string xml_path;
    /// <summary>
    /// 模型类型:0modle全部 1modle表层 2modle骨骼系统 3modle运动系统 4结构 5消化系统模型类别
    /// </summary>
    public string model_scope;
    /// <summary>
    /// app_type
    /// </summary>
    public string app_type;
    /// <summary>
    /// app的id
    /// </summary>
    public string app_id;
    /// <summary>
    /// app的版本号：1201
    /// </summary>
    public string app_version;
    /// <summary>
    /// 最新是否有更新：|0表示无更新 1表示有更新
    /// </summary>
    public string update_flag;
    /// <summary>
    /// Assetbudle的名子列表：用','分割
    /// </summary>
    public string ab_list;
    /// <summary>
    /// 是否有支持平板
    /// </summary>
    public string isTablet;
    /// <summary>
    /// 是否需要跳转
    /// </summary>
    public string JumpState;
    /// <summary>
    /// 脑出血签章
    /// </summary>
    public string signModelName;
    /// <summary>
    /// 体块
    /// </summary>
    public string tissueModelName;
    /// <summary>
    /// 内部经脉
    /// </summary>
    public string interior_meridian;
}
