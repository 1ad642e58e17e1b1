/// <summary>
/// 主题色的序号，对应 ThemeConfig 的 zero … eleven
/// </summary>
public enum ColorType
{
    colorZero,
    colorOne,
    colorTwo,
    colorThree,
    colorFour,
    colorFive,
    colorSix,
    colorSeven,
    colorEight,
    colorNine,
    colorTen,
    colorEleven
}
