/*
 * Keeps an undo stack of scene snapshots. SaveRecord pushes a snapshot from ShotManager.SaveShot
 * and enables the recover button, and Back pops the newest one and asks ShotManager to restore it.
 * Pushing is skipped while recording is switched off. markList is only created in Start, so
 * recording must not happen before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecordManager : MonoBehaviour
{
    private bool isEnable = true;//20200724  是否开启操作回退记录  用以断开与外部脚本的交流  避免出现无关操作信息
    public static RecordManager instance;

    private List<allMark> markList;

    private int max_length = 10;
    // Use this for initialization

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        markList = new List<allMark>();
    }

    /// <summary>
    /// 如果此方法被禁用  操作回退功能将不起效果  不影响保存机制
    /// </summary>
    /// <param name="active"></param>
    public void SetRecordManagerActive(bool active){
        print(active ? "打开回退功能" : "关闭回退功能");
        isEnable = active;}

    /// <summary>
    /// 存储当前状态  用于错误状态回退
    /// </summary>
    public void SaveRecord()
    {
        if (!isEnable)
        {
            return;
        }
        Debug.Log("add operation record");
        allMark mark= ShotManager.instance.SaveShot();
        markList.Add(mark);

        UIFunction.instance.RecoverBtn.interactable = true;
        if (!RightMenuControll.instance.ispublicH)
            PublicTools.EnableBtnColor(UIFunction.instance.RecoverBtn.gameObject, UIFunction.instance.RecoverBtn.transform.GetChild(1).gameObject, UIFunction.instance.RecoverBtn.transform.GetChild(0).gameObject);

    }
    /// <summary>
    /// 回退
    /// </summary>
    public bool Back()
    {
        // The caller must ensure the stack is non-empty, since the last entry is the most recent
        // save. The return value tells whether another step back remains: two records leave one
        // after popping and return true.
        allMark mark = markList[markList.Count - 1];
        ShotManager.instance.RevertShot(mark);//执行回调思路
        markList.RemoveAt(markList.Count - 1);
        print("cord count："+  markList.Count);
        return (markList.Count > 0);
    }

    public void Forward()
    {
    }//前进----由于SaveShot的实现是根据整个场景而来 当前处理将导致前进后退回不到设置正确的明暗 选择状态

    public void Clear()
    {
        markList.Clear();
    }
}
