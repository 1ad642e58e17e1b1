using SQLite4Unity3d;

public class ydjp_bookmark
{
    public string id { get; set; }//书签的唯一标识
    public string mb_id { get; set; }//模版id
    /// <summary>
    /// The key is add_time, not id, because new bookmarks start with an empty id.
    /// </summary>
    [PrimaryKey]
    public string add_time { get; set; }//书签的创建时间（主键）
    public string name { get; set; }//书签名
    public string icon{ get; set; }//书签图标
    public string appid { get; set; }//书签应用
    public string mark { get; set; }//书签数据
    public string first { get; set; }//首字母
    public string type { get; set; }//书签类型
}
