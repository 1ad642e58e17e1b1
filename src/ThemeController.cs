/*
 * Holds colour themes as ScriptableObject assets and serves the active one to UI elements.
 * ThemeConfig stores twelve colours plus a type and can be created from the asset menu.
 * ThemeController keeps a list of these configs, picks one by name in SetThemeData and returns one
 * of its colours for a ColorType in SetThemeSprite. ThemeInitSprite components watch
 * runTimeThemeConfig and recolour themselves when it changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ThemeConfig;


[CreateAssetMenu(fileName = "ThemeConfig", menuName = "Theme/ThemeConfig", order = 1)]
public class ThemeConfig : ScriptableObject
{
    public ThemeType themeType;

    /// <summary>
    /// The twelve colour slots map one to one onto the ColorType values colorZero to colorEleven in
    /// SetThemeSprite.
    /// </summary>
    public Color32 zero;
    public Color32 one;
    public Color32 two;
    public Color32 three;
    public Color32 four;
    public Color32 five;
    public Color32 six;
    public Color32 seven;
    public Color32 eight;
    public Color32 nine;
    public Color32 ten;
    public Color32 eleven;
}

public class ThemeController : MonoBehaviour
{
    public static ThemeController instance;
    public List<ThemeConfig> themeConfigs;

    public ThemeConfig runTimeThemeConfig;

    public bool isInit = false; // 判断是否初始化

    void Awake()
    {
        instance = this;
    }

    // 设置主题色
    public void SetThemeData(string  type)
    {
        // Names ending in H use the even list slots and those ending in V the odd ones, so the
        // list needs six themes in Black, Grey, White order per pair; for example, "GreyV" takes
        // slot 3. An unknown name keeps the current theme but still sets isInit.
        switch (type)
        {
            case "BlackH": // 黑底白字(横)
                runTimeThemeConfig = themeConfigs[0];
                break;
            case "GreyH":  // 灰底白字(横)
                runTimeThemeConfig = themeConfigs[2];
                break;
            case "WhiteH": // 白底黑字(横)
                runTimeThemeConfig = themeConfigs[4];
                break;
            case "BlackV":
                runTimeThemeConfig = themeConfigs[1];
                break;
            case "GreyV":
                runTimeThemeConfig = themeConfigs[3];
                break;
            case "WhiteV":
                runTimeThemeConfig = themeConfigs[5];
                break;
        }

        isInit = true;
    }


    public Color32 SetThemeSprite(ColorType type)
    {
        // A ColorType that matches no case returns default(Color32).
        Color32 tempcolor = new Color32();

        switch (type)
        {
            case ColorType.colorZero:
                tempcolor = runTimeThemeConfig.zero;
                break;
            case ColorType.colorOne:
                tempcolor = runTimeThemeConfig.one;
                break;
            case ColorType.colorTwo:
                tempcolor = runTimeThemeConfig.two;
                break;
            case ColorType.colorThree:
                tempcolor = runTimeThemeConfig.three;
                break;
            case ColorType.colorFour:
                tempcolor = runTimeThemeConfig.four;
                break;
            case ColorType.colorFive:
                tempcolor = runTimeThemeConfig.five;
                break;
            case ColorType.colorSix:
                tempcolor = runTimeThemeConfig.six;
                break;
            case ColorType.colorSeven:
                tempcolor = runTimeThemeConfig.seven;
                break;
            case ColorType.colorEight:
                tempcolor = runTimeThemeConfig.eight;
                break;
            case ColorType.colorNine:
                tempcolor = runTimeThemeConfig.nine;
                break;
            case ColorType.colorTen:
                tempcolor = runTimeThemeConfig.ten;
                break;   
            case ColorType.colorEleven:
                tempcolor = runTimeThemeConfig.eleven;
                break;
        }
        return tempcolor;
    }
}
