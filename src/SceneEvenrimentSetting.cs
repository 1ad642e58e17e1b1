/*
 * Adjusts scene lighting brightness and the camera background color, and picks a matching UI theme
 * for each background preset based on whether the horizontal layout is active.
 */
using UnityEngine;

/// <summary>
/// 个性设置skybox背景颜色
/// </summary>
public class SceneEvenrimentSetting : MonoBehaviour {

    public static SceneEvenrimentSetting instance;
    public Light SceneLight;
    public Camera MainCamera;
    /// <summary>
    /// 灯光亮度基值, 当灯光滑动条在第一位时，灯光亮度取基值
    /// </summary>
    private float LightBaseValue = 0.7f;    

    void Awake()
    {
        instance = this;
    }
    public void SetLightColor(int index)
    {
        // Clamping keeps brightness between the base value and full white.
        index = Mathf.Clamp(index, 1, 10);
        // Maps slider steps 1 to 10 linearly from 0.7 to 1.0; e.g. index 4 gives 0.7 + 0.3 / 9 * 3
        // = 0.8, and index 0 is clamped to 1, giving 0.7.
        float value = LightBaseValue + (1 - LightBaseValue) / (10 - 1) * (index - 1);
        Debug.Log("set light value:" + index + " ---- " + value);
        SceneLight.color = new Color(value, value, value);
    }
    public void SetBackGroundColor(Color color)
    {
        MainCamera.backgroundColor = color;
    }

    public void SetBgGray()
    {
        SetBackGroundColor(new Color(50f/255, 50f/255, 50f/255));
        // The theme name takes an H or V suffix depending on the layout flag of RightMenuControll.
        if (RightMenuControll.instance.ispublicH)
            ThemeController.instance.SetThemeData("GreyH");
        else
            ThemeController.instance.SetThemeData("GreyV");
    }
    public void SetBgBlack()
    {
        SetBackGroundColor(new Color(26f / 255, 26f / 255, 26f / 255));
        if (RightMenuControll.instance.ispublicH)
            ThemeController.instance.SetThemeData("BlackH");
        else
            ThemeController.instance.SetThemeData("BlackV");
    }
    public void SetBgWhite()
    {
        SetBackGroundColor(new Color(1,1,1));
        if (RightMenuControll.instance.ispublicH)
            ThemeController.instance.SetThemeData("WhiteH");
        else
            ThemeController.instance.SetThemeData("WhiteV");
    }
}
