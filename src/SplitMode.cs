/*
 * Runs a split mode in which the user drags models apart with the mouse or a single touch, and
 * puts them back on exit. OpenSplitMode saves the camera shot and every model position into
 * initSplitModelPos, switches to the split UI and sets the static isSpliteMode flag that gates
 * LateUpdate. LateUpdate picks the models related to the one under the pointer, records them in
 * skinList and moves them with the pointer at a fixed screen depth. CloseSplitMode restores only
 * the models in skinList from the saved positions and then clears both collections, so each open
 * must be paired with a close.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplitMode : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance awakened; UIFunction reaches this component through it.
    /// </summary>
    public static SplitMode instance;
    private void Awake()
    {
        instance = this;
    }

    public UIFunction uiFunction;

    /// <summary>
    /// Static gate for dragging in LateUpdate. OpenSplitMode, OpenLock and UIFunction's draw-mode
    /// switch all write it, so it is false whenever split mode is closed, unlocked or drawing.
    /// </summary>
    public static bool isSpliteMode;

    /// <summary>
    /// Maps a model name to the position captured on open. It is filled with Add, so it must be
    /// empty when OpenSplitMode runs; RevertPosition keeps that true by clearing it.
    /// </summary>
    public Dictionary<string, Vector3> initSplitModelPos = new Dictionary<string, Vector3>();

    /// <summary>
    /// Every model dragged since the mode opened, with no duplicates; RevertPosition restores only
    /// these.
    /// </summary>
    public List<GameObject> skinList;

    #region 关闭拆分模式
    /// <summary>
    /// Order matters here: RevertPosition walks skinList, so the list is cleared only after
    /// positions are restored. If the draw-line canvas is still open, draw mode is left as well.
    /// </summary>
    public void CloseSplitMode()
    {
        SceneManagement.instance.ClearCurrentSubScene();
        RevertPosition();
        ShotManager.instance.RecoveryMainSceneShot();

        if (TouchCtrl.instance != null)
        {
            TouchCtrl.instance.setRotation(true);
        }
        isSpliteMode = false;
        SplitUIChange(true);
        Debug.LogError("split====1");
        skinList.Clear();

        if (uiFunction.canvasDrawLineEntity.gameObject.activeSelf)
        {
            uiFunction.EnterOrExitprintingModel(false);
        }
    }
    #endregion
    #region 打开拆分模式
    public void OpenSplitMode()
    {
        // Split mode is refused while multi-selection is on; in that case nothing is saved or
        // switched.
        if (ModelControll.instance.Multi_Selection)
        {   
            return;
        }
        SceneManagement.instance.SetCurrentSubScene("split", SceneTYPE.SPLIT);
        ShotManager.instance.SaveMainSceneShot();
        ModelControll.instance.saveAllModelPostion();
        // Dictionary.Add throws on a name that is already present, so a second open without
        // CloseSplitMode in between fails here.
        foreach (var item in ModelControll.instance.allModelPosition)
        {
            initSplitModelPos.Add(item.Key, item.Value);
        }

        // 重置拆分模式锁按钮
        uiFunction.canvasSplitEntity.lockBtnImage.sprite = uiFunction.canvasSplitEntity.lockSprites[0];
        // Each opening starts locked, matching sprite 0 above, so dragging is on and camera
        // rotation is off.
        isLock = true;

        
        Debug.LogError("split====0");

        if (TouchCtrl.instance != null)
        {
            TouchCtrl.instance.setRotation(false);
        }
        ModelControll.instance.CancleSelect();
        ModelControll.instance.Multi_Selection = false;
        isSpliteMode = true;
        SplitUIChange(false);
    }
    #endregion

    #region 恢复初始位置 
    /// <summary>
    /// Only dragged models are moved back, by name lookup; a name missing from the saved map keeps
    /// its current place. Clearing the map afterwards lets the next OpenSplitMode Add the names
    /// again.
    /// </summary>
    public void RevertPosition()
    {
        foreach (GameObject obj in skinList)
        {
            if (initSplitModelPos.ContainsKey(obj.name))
            {
                obj.transform.localPosition = initSplitModelPos[obj.name];
                Debug.Log("obj.transform.position=="+ obj.transform.position+"==initSplitModelPos[obj.name]=="+ initSplitModelPos[obj.name]);
            }
        }
        initSplitModelPos.Clear();
    }
    #endregion

    #region UI切换
    /// <summary>
    /// When isopen is true, the main canvas is shown and the split and public-tool canvases are
    /// hidden; when it is false, the reverse happens.
    /// </summary>
    public void SplitUIChange(bool isopen) {
        uiFunction.canvas_main.SetActive(isopen);//主界面显示开关
        uiFunction.canvasSplitEntity.gameObject.SetActive(!isopen);//拆分界面显示开关
        uiFunction.Canvas_publicTools.SetActive(!isopen);//右侧界面显示开关

    }
    #endregion

    #region 拆分模式移动 
    /// <summary>
    /// True means dragging is enabled and camera rotation is disabled; OpenLock flips it.
    /// </summary>
    public bool isLock = true;//默认开启
    /// <summary>
    /// Locking again re-saves all model positions through ModelControll. Unlocking clears
    /// isSpliteMode, so LateUpdate stops dragging and the camera can rotate instead.
    /// </summary>
    public void OpenLock() {
        isLock = !isLock;
        if (isLock)
        {
            if (TouchCtrl.instance != null)
            {
                TouchCtrl.instance.setRotation(false);
            }
            ModelControll.instance.saveAllModelPostion();
            uiFunction.canvasSplitEntity.lockBtnImage.sprite = uiFunction.canvasSplitEntity.lockSprites[0];
            isSpliteMode = true;
        }
        else
        {
            if (TouchCtrl.instance != null)
            {
                TouchCtrl.instance.setRotation(true);
            }
            uiFunction.canvasSplitEntity.lockBtnImage.sprite = uiFunction.canvasSplitEntity.lockSprites[1];
            isSpliteMode = false;
        }

    }

    public RaycastHit RayInfo2;

    private bool _rayResult2;
    private Vector3 screenPoint;            // 选中的物体位置 
    private Vector3 offset;                 // 偏移量
    private List<GameObject> targets = new List<GameObject>(); // 当前模型

    /// <summary>
    /// Latch that lets targets be filled once per press and is reset on release, so only the first
    /// of the mouse and touch branches to see a press adds models.
    /// </summary>
    private bool targetchange = true;
    /// <summary>
    /// On a press, if the ray hits, the models linked to the hit Model are collected and the grab
    /// offset is stored. While the button is held or the touch moves, the targets follow the
    /// pointer even if the ray no longer hits. On release, targets are emptied and the latch
    /// reopens. A hit on an object without a Model still closes the latch, so nothing moves until
    /// release.
    /// </summary>
    private void LateUpdate()
    {
        //拆分模式
        if (isSpliteMode) {
            // 屏幕射线射点位置
            Ray screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            // 第一步，获取射线检测结果：
            _rayResult2 = Physics.Raycast(screenRay, out RayInfo2);
            // 若射线碰撞到某个对象
            if (_rayResult2)
            {
                //恢复轨迹自转射线点击事件
                if (Input.GetMouseButtonDown(0) && targetchange)
                {
                    if (RayInfo2.transform.gameObject.GetComponent<Model>() != null)
                    {
                        foreach (var item in ModelControll.instance.RelationModelChoose(RayInfo2.transform.gameObject.GetComponent<Model>()))
                        {
                            targets.Add(item.gameObject);
                        }
                    }
                    targetchange = false;
                    if (targets.Count > 0)
                    {
                        Debug.LogError("模型名称===="+ RayInfo2.transform.gameObject.name);

                        BeginClickModelOpera(targets);
                        //确保只有一个
                        screenPoint = Camera.main.WorldToScreenPoint(RayInfo2.transform.position);
                        // The offset keeps the grab point under the pointer. For example, an
                        // object at world (1,2,5) whose pointer projects to (0.8,2,5) at the same
                        // depth gives an offset of (0.2,0,0), and SpliteMove adds it back each
                        // frame.
                        offset = RayInfo2.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
                    }
           
                }
                // The touch path mirrors the mouse path, using the first touch's position instead
                // of Input.mousePosition.
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        //恢复轨迹自转射线点击事件
                        if (targetchange)
                        {
                            if (RayInfo2.transform.gameObject.GetComponent<Model>() != null)
                            {
                                foreach (var item in ModelControll.instance.RelationModelChoose(RayInfo2.transform.gameObject.GetComponent<Model>()))
                                {
                                    targets.Add(item.gameObject);
                                }
                            }
                            targetchange = false;
                            if (targets.Count > 0)
                            {
                                Debug.LogError("模型名称====" + RayInfo2.transform.gameObject.name);

                                BeginClickModelOpera(targets);
                                //确保只有一个
                                screenPoint = Camera.main.WorldToScreenPoint(RayInfo2.transform.position);
                                offset = RayInfo2.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenPoint.z));
                            }
                        }
                    }
                   
                }
            }
            // Left Mouse Button (LMB) is pressed

            if (Input.GetMouseButton(0) && targets.Count > 0)    //如果按下左键
            {
                // screenPoint.z holds the pointer at the depth the object had when grabbed, so
                // dragging moves it in a plane facing the camera.
                Vector3 v3 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
                //如果射到了固定位置的物体和loading中的模型，则慢慢靠近移动，如果射不到不会动
                SpliteMove( v3, offset);
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved && targets.Count > 0)    //如果按下左键
                {
                    Vector3 v3 = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, screenPoint.z);
                    //如果射到了固定位置的物体和loading中的模型，则慢慢靠近移动，如果射不到不会动
                    SpliteMove(v3, offset);
                }
            }
            // Releasing either input ends the drag; skinList keeps the moved models for
            // RevertPosition.
            if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                targets.Clear();
                targetchange = true;
            }
        }
    }
    // 把模型移动到手指的位置
    public void SpliteMove(Vector3 v, Vector3 os)
    {
        // Every target, not just the hit one, is placed at the same world point. The parameters
        // give the screen point and the offset, while the objects themselves come from the targets
        // field.
        Vector3 curScreenPoint = Camera.main.ScreenToWorldPoint(v) + os;
        foreach (GameObject go in targets)
        {
            go.transform.position = curScreenPoint;
        }
    }
    /// <summary>
    /// 开始点击模型进行操作
    /// </summary>
    /// <param name="games">选中物体</param>
    public void BeginClickModelOpera(List<GameObject> games)
    {
        // The Contains check keeps skinList free of duplicates when the same model is dragged more
        // than once.
        foreach (var item in games)
        {
            if (!skinList.Contains(item))
            {
                skinList.Add(item);
            }    
        }
        Debug.LogError("拆分物体个数==="+ skinList.Count);
    }
    #endregion
}
