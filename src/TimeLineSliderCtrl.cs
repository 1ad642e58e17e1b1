/*
 * Connects the animation slider to TimeLineController: pressing pauses playback, dragging scrubs
 * through pad, and releasing also stores the chosen time in the controller's own time field.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TimeLineSliderCtrl : MonoBehaviour
{
    public static TimeLineSliderCtrl Instance;
    private void Awake()
    {
        Instance = this;
    }

    //当鼠标按下时暂停动画
    public void PointerDown()
    {
        TimeLineController.instance.AnimPause();
    }

    //拖动过程中改进度条拖动位置，改变动画的进度
    public void Drag()
    {
        var sliderValue = UIFunction.instance.canvasAnimEntity.animslider.value;
        // The 0 to 1 slider value maps linearly onto initTime to endtime; with 2 and 10, a value
        // of 0.25 gives 4. Evaluate then shows that time on pad.
        TimeLineController.instance.pad.time = sliderValue * (TimeLineController.instance.endtime - TimeLineController.instance.initTime) + TimeLineController.instance.initTime;
        TimeLineController.instance.pad.Evaluate();
    }

    //当鼠标抬起时，松开鼠标，同时改变当前时间字段和动画精度
    public void PointerUp()
    {
        var sliderValue = UIFunction.instance.canvasAnimEntity.animslider.value;
        TimeLineController.instance.pad.time = sliderValue * (TimeLineController.instance.endtime - TimeLineController.instance.initTime) + TimeLineController.instance.initTime;
        TimeLineController.instance.time = sliderValue * (TimeLineController.instance.endtime - TimeLineController.instance.initTime) + TimeLineController.instance.initTime;
        TimeLineController.instance.pad.Evaluate();
    }
}
