/*
 * Colours its own Image, or else its Text, from the active theme, and repeats that whenever the
 * controller's active theme object changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeInitSprite : MonoBehaviour
{
    private ThemeConfig currentConfig;
    public ColorType colorType;

    void Start()
    {
        if(ThemeController.instance != null)
        {
            var image = GetComponent<Image>();
            if(image  != null)
            {
                image.color = ThemeController.instance.SetThemeSprite(colorType);
            }else{
                // With no Image present, the object is expected to carry a Text.
                GetComponent<Text>().color = ThemeController.instance.SetThemeSprite(colorType);
            }
            currentConfig = ThemeController.instance.runTimeThemeConfig;
        }
    }

    void Update()
    {
        if(ThemeController.instance != null)
        {
            if(currentConfig != ThemeController.instance.runTimeThemeConfig)
            {
                // Calling Start again reapplies the colour and records the new config, so the
                // recolouring happens once per theme change.
                Start();
            }
        }
    }

}
