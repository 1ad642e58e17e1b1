/*
 * Groups the drawing panel's color, thickness and mode button images and its undo button.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 画笔界面实体类
/// </summary>
public class CanvasDrawLineEntity : MonoBehaviour
{
    public Image[] colorBtnImages;
    public Image[] thicknessBtnImages;
    public Image[] thicknessNoselectImages;
    public Image[] modeBtnImages;
    public GameObject undoBtn;
}
