/*
 * Sets the window size. A saved width of 0, which GetInt also returns when the key is unset,
 * counts as a first run. The window is then made 95% by 90% of the current screen size and saved,
 * so 1920x1080 gives 1824x972; later runs reuse the saved size.
 */
using UnityEngine;

public class ResolutionSetting
{
    public static void RemoveMenuBar() {
        Screen.SetResolution(Screen.width, Screen.height, true);
    }
    public static void SetResolution() {
        Debug.LogError("width: " + PlayerPrefs.GetInt("width"));
        Debug.LogError("height: " + PlayerPrefs.GetInt("height"));

        int width = 0;
        int height = 0;
        if (PlayerPrefs.GetInt("width") ==0)
        {
            width = (int)(Screen.width * 0.95f);
            height = (int)(Screen.height * 0.9f);
            Screen.SetResolution(width, height, false);
            PlayerPrefs.SetInt("width", width);
            PlayerPrefs.SetInt("height", height);
        }
        else {
            width = PlayerPrefs.GetInt("width");
            height = PlayerPrefs.GetInt("height");
            Screen.SetResolution(width, height, false);
        }

    }
}
