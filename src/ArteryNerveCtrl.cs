/*
 * Shows a chosen set of models with one drawn at half opacity, and lets a click or tap highlight a
 * single model. OpenArteryNerveScene parses a JSON payload and turns off ModelClickController. It
 * then passes the comma-separated model list, the half-opacity model's name and the camera
 * parameters to ShowModelByModelList, which shows or hides models and fills currentModelList.
 * Update runs only while isArteryNerve is set; it times each press, and a release within 0.3
 * seconds counts as a click, which goes to SelectModelHigh on a model or NoSelectModels on empty
 * space. ExitArteryNerveScene restores the main UI and clears this shared state.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using ZalmelioCommon;

public class ArteryNerveCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last component to wake is the one other code reaches.
    /// </summary>
    public static ArteryNerveCtrl instance;
    public UIFunction uiFunction;
    public bool isArteryNerve = false;//是否是动静脉展示场景
    //当前展示的所有模型
    public List<Model> currentModelList = new List<Model>();
    //点击射线
    bool _rayResult;
    RaycastHit RayInfo;
    /// <summary>
    /// Seconds since the last press over a model; reset on press and compared with 0.3 on release.
    /// </summary>
    public float dateTimeSecond;
    /// <summary>
    /// Seconds since the last press anywhere; a short release over empty space clears the
    /// selection.
    /// </summary>
    public float blankTimeSecond;
    public Model halfTranslucentModel;//半透明模型
    /// <summary>
    /// The model picked by the last click; it is cleared when that model is clicked again, which
    /// makes a second click toggle it off.
    /// </summary>
    public Model oldHighModel;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {

        if (!isArteryNerve) return;
        blankTimeSecond += Time.deltaTime;//用来判断点击空白处是否为点击而不是拖拽
        dateTimeSecond += Time.deltaTime;

        // && binds tighter than ||, so this passes with one touch not over UI, or with no touch
        // and the mouse not over UI; with two or more touches no click handling runs.
        if (Input.touchCount == 1 && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) || Input.touchCount == 0 && !EventSystem.current.IsPointerOverGameObject())
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            _rayResult = Physics.Raycast(ray, out RayInfo);
            // Hits on objects tagged "BG" take the empty-space branch.
            if (_rayResult && RayInfo.transform.tag == "BG")
                _rayResult = false;

            if (_rayResult)
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    dateTimeSecond = 0;
                    blankTimeSecond = 0;
                    // Update already added this frame's delta before the reset, so the press frame
                    // is counted once: 0.016 now plus 0.25 s held gives about 0.27, which is under
                    // 0.3 and counts as a click.
                    dateTimeSecond += Time.deltaTime;
                }

                if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    // A press held 0.3 s or longer is not a click, so dragging does not change the
                    // highlight.
                    if (dateTimeSecond < 0.3f)
                    {
                        Debug.Log("支配或供血点击模型名==" + RayInfo.transform.gameObject.name);
                        // If the hit object has no Model, GetComponent yields null and
                        // SelectModelHigh returns at once.
                        SelectModelHigh(RayInfo.transform.gameObject.GetComponent<Model>());
                    }

                }

               
            }
            else
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    blankTimeSecond = 0;
                }
                if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    if (blankTimeSecond < 0.3f)
                    {
                        Debug.LogError("点击空白处");
                        NoSelectModels();
                        // With no previous pick, the next click on any model highlights it instead
                        // of toggling it off.
                        oldHighModel = null;
                    }
                }

               
            }
        }
    }

    #region 动静脉支配界面
    /// <summary>
    /// 打开动静脉支配界面
    /// </summary>
    /// <param name="showInfo"></param>
    /// <param name="sceneType"></param>
    public void OpenArteryNerveScene(string showInfo, SceneTYPE sceneType)
    {
        // Turns off the general click handler so only this class reacts to clicks while the view
        // is open.
        ModelClickController.instance.enabled = false;
        ShowModelInfo showModelInfo = JsonConvert.DeserializeObject<ShowModelInfo>(showInfo);
        ShowModelByModelList(showModelInfo.modelList, sceneType, showModelInfo.highModelName, showModelInfo.camera_params);
        isArteryNerve = true;
        //屏蔽拖拽
        uiFunction.Canvas_publicTools.SetActive(true);

        // Tells RN the view is ready; the callback only logs the reply.
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "xgsjOk",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    /// <summary>
    /// 根据动静脉结构列表显示模型 和相机参数
    /// </summary>
    /// <param name="modelList"></param>
    public void ShowModelByModelList(string modelList, SceneTYPE sceneType, string highModelName, string camera_params)
    {
        //获取当前场景的截图
        ShotManager.instance.SaveMainSceneShot();
        //设置摄像机参数
        if (!string.IsNullOrEmpty(camera_params))
        {
            // With empty parameters the camera is left as it is and only a log line is written.
            CameraParamsOpera.instance.ChangeCamera(camera_params);
        }
        else
        {
            Debug.Log("sceneType==" + sceneType.ToString() + "====" + "肌肉名===" + highModelName + "没有摄像机参数");
        }

        uiFunction.canvas_main.SetActive(false);
        // Names are not trimmed, so a space after a comma becomes part of the next name and must
        // match exactly.
        string[] modelNames = modelList.Split(',');
        if (sceneType == SceneTYPE.ARTERY_SUPPORT)
        {
            SceneManagement.instance.SetCurrentSubScene(highModelName, SceneTYPE.ARTERY_SUPPORT);
        }
        if (sceneType == SceneTYPE.NERVE_SUPPORT)
        {
            SceneManagement.instance.SetCurrentSubScene(highModelName, SceneTYPE.NERVE_SUPPORT);
        }

        //当前这样去寻找比较耗性能，但是目前也没有一个好的办法直接获取模型的树结构
        foreach (var item in ModelControll.instance.allModelData.Values)
        {
            // For the list "a,b,c", model b gets BecomeHide for "a", then BecomeDisplay, and is
            // added once; an unlisted model gets BecomeHide once per listed name.
            foreach (var modelName in modelNames)
            {
                if (item.name.Equals(modelName))
                {
                    item.BecomeDisplay();//显示模型
                    // Appended without clearing; ExitArteryNerveScene empties the list.
                    currentModelList.Add(item);
                    break;
                }
                else
                {
                    item.BecomeHide();//隐藏模型
                }
            }
            //当前模型是半透明的模型
            if (item.name.Equals(highModelName))
            {
                halfTranslucentModel = item;
                HalfTranslucentDue();
                TouchCtrl.instance.SetChangeRotateCenter(halfTranslucentModel);
            }

        }
    }


    /// <summary>
    /// 关闭当前动静脉界面
    /// </summary>
    public void ExitArteryNerveScene()
    {
        isArteryNerve = false;
        ModelClickController.instance.enabled = true;
        uiFunction.Canvas_publicTools.SetActive(false);
        uiFunction.canvas_main.SetActive(true);
        SceneManagement.instance.ClearCurrentSubScene();
        ShotManager.instance.RecoveryMainSceneShot();
        currentModelList.Clear();
        halfTranslucentModel = null;
        oldHighModel = null;

        //退出动静脉场景之后暂时关闭画线
        if (uiFunction.canvasDrawLineEntity.gameObject.activeSelf) {
            uiFunction.EnterOrExitprintingModel(false);
        }
    }
    #endregion

    #region RN交互

    /// <summary>
    /// 向RN发送模型的中文名
    /// </summary>
    /// <param name="selectModel"></param>
    public void ChineseModelNameToRN(Model selectModel)
    {
        //将模型相关信息发送给RN
        ModelInfo info = new ModelInfo();
        // When the name is missing, TryGetValue sets info to null, so the object's own name is
        // sent instead.
        ModelControll.instance.infoDic.TryGetValue(selectModel.name, out info);
        string Chinese = info != null ? info.Chinese : selectModel.name;
        //发送消息给RN(点击模型之后显示点击模型相关信息)
        if (SceneManagement.instance.CurrentSubScene.SceneType == SceneTYPE.ARTERY_SUPPORT)
        {
            // The message kind follows the current subscene type; any other type sends nothing.
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.ArteryChinese, Zalmelio_DirFiles.ToSixteen(Chinese));
        }
        if (SceneManagement.instance.CurrentSubScene.SceneType == SceneTYPE.NERVE_SUPPORT)
        {
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.NerveChinese, Zalmelio_DirFiles.ToSixteen(Chinese));
        }

    }
    #endregion


    #region 模型的闪烁和半透明
    /// <summary>
    /// Returns every shown model to normal, then reapplies half opacity and recenters rotation on
    /// the half-opacity model.
    /// </summary>
    public void NoSelectModels()
    {
        foreach (var item in currentModelList)
        {
            item.BecomeNormal();
        }
        HalfTranslucentDue();
        TouchCtrl.instance.SetChangeRotateCenter(halfTranslucentModel);
    }

    /// <summary>
    /// Clicking A highlights it and sets oldHighModel to A; clicking A again restores it (to half
    /// opacity if it is that model) and clears oldHighModel; the name is sent to RN in both cases.
    /// </summary>
    public void SelectModelHigh(Model highModel)
    {
        if (highModel == null) return;
        NoSelectModels();
        if (highModel != oldHighModel)
        {
            highModel.BecomeHight();
            TouchCtrl.instance.SetChangeRotateCenter(highModel);
        }
        else
        {
            if (highModel == halfTranslucentModel)
            {
                HalfTranslucentDue();
            }
            else
            {
                highModel.BecomeNormal();
            }

        }

        if (oldHighModel == highModel)
        {
            oldHighModel = null;
        }
        else
        {
            oldHighModel = highModel;
        }
        ChineseModelNameToRN(highModel);
    }
    /// <summary>
    /// 半透明模型
    /// </summary>
    public void HalfTranslucentDue()
    {
        // Needs a MeshRenderer on the model; .material gives this renderer its own material
        // instance, so only this model's alpha becomes 0.5.
        halfTranslucentModel.BecomeTranslucent();
        var color = halfTranslucentModel.gameObject.GetComponent<MeshRenderer>().material.color;
        color.a = 0.5f;
        halfTranslucentModel.gameObject.GetComponent<MeshRenderer>().material.color = color;
    }

    #endregion

    /// <summary>
    /// Field names must match the JSON keys that JsonConvert reads in OpenArteryNerveScene.
    /// </summary>
    public struct ShowModelInfo
    {
        public string highModelName; //半透明模型
        public string modelList; //需要显示的模型
        public string camera_params; //相机参数
    }

}
