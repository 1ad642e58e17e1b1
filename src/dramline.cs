/*
 * A singleton, set in Awake, that forwards the pen switch to MouseTrack: Init when opening,
 * ClearlightPenRecord when closing.
 */
using UnityEngine;

/// <summary>
/// 画笔模式：打开时发光笔（MouseTrack）随鼠标绘制，关闭时清除笔迹并停止绘制
/// </summary>
public class dramline : MonoBehaviour
{
    public static dramline instance;
    public MouseTrack mouseTrack;

    void Awake()
    {
        // If several instances exist, the last one to wake is kept.
        instance = this;
    }

    /// <summary>
    /// 开启或关闭画笔
    /// </summary>
    public void OpenOrCloseOperar(bool isOpen)
    {
        if (isOpen)
        {
            mouseTrack.Init();
        }
        else
        {
            mouseTrack.ClearlightPenRecord();
        }
    }
}
