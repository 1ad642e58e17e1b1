/// <summary>
/// 主题样式：底色（黑、灰、白）与横(H)竖(V)屏，顺序与 ThemeController.themeConfigs[0..5] 相同
/// </summary>
public enum ThemeType
{
    BlackH,
    BlackV,
    GreyH,
    GreyV,
    WhiteH,
    WhiteV
}
