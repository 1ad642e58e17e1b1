/*
 * Holds inspector references to the animation panel's buttons, play and pause objects, slider and
 * text labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动画界面实体类
/// </summary>
public class CanvasAnimEntity : MonoBehaviour
{
    public JRAnimBtnElement[] jrAnimBtnElements;
    public GameObject[] playAndPauseBtns;
    public Slider animslider;
    public Text textGuanjie;
    public Text textRange;
    public Text textDynamicNum;
    public Text textDynamicUnit;
}
