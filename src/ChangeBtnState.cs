/*
 * Shows a button as on or off by tinting its image with a fixed highlight color when active and
 * plain white otherwise, without changing whether it can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置按钮本身开启或关闭
/// </summary>
public class ChangeBtnState
{
    /// <summary>
    /// 设置button高亮或常态
    /// </summary>
    /// <param name="opera_btn"></param>
    /// <param name="isActive"></param>
    public static void SetButtonOpenOrClose(Button opera_btn, bool isActive)
    {
        if (isActive)
        {
            opera_btn.image.color = new Color(0, 0.73333335f, 0.8980392f, 1);
        }
        else
        {
            opera_btn.image.color = new Color(1, 1, 1, 1);
        }
    }
}
