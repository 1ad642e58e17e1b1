/// <summary>
/// 肌肉解剖动画 Timeline 的轨道名：骨骼轨道绑定 GG，肌肉轨道绑定 JR
/// </summary>
public enum TimeLineState
{
    guge_take,
    jirou_take
}
