/// <summary>
/// 肌肉解剖动画的运动范围类型：角度或距离（ydjp_animation.am_type_text）
/// </summary>
public enum AnimType
{
    Angle,
    Distance
}
