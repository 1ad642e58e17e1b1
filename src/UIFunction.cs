/*
 * Handles the button callbacks of the main UI. Most handlers switch canvases and call
 * ModelControll, SceneManagement or other singletons, and many also notify the React Native host
 * through UnityMessageManager. State kept here includes isMan and modelsActive for the clear
 * button, isOpenTools for the tools panel, and RecoverBtn, which tracks RecordManager's undo
 * history. Actions that change models first call RecordManager.SaveRecord so BackLastStep can undo
 * them, and ResetModel clears that history. The split and isolate handlers pair with SplitMode and
 * ShotManager, and draw mode picks which canvases and input flags to change by the current sub or
 * main scene type.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class UIFunction : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last instance awakened wins.
    /// </summary>
    public static UIFunction instance;

    public GameObject canvas_main;
    public GameObject button_brush_main;
    public GameObject Canvas_publicTools;
    public GameObject rightMenuButton;
    public GameObject leftMenuButton;
    public UnityEngine.UI.Button RecoverBtn;
    public UnityEngine.UI.Button multiChooseBtn;

    public CanvasAnimEntity canvasAnimEntity;
    public CanvasDrawLineEntity canvasDrawLineEntity;
    public CanvasSplitEntity canvasSplitEntity;
    public CanvasIsoEntity canvasIsoEntity;
    public CanvasQzdEntity CanvasQzdEntity;

    public GameObject ImageNoModel;//没有模型的提示
    private void Awake()
    {

        instance = this;
    }

    #region 搜索按钮
    //打开搜索按钮
    public void OpenSearch() {
        // Sends only a message name to the host, with no callback attached.
        UnityMessageManager.Instance.SendMessageToRN("openSearch");
        Debug.Log("openSearch");

    }
    //模型搜索按钮
    public void SelectModelBtnClick() {
        Debug.Log("SearchModel");
        // The callback only logs whatever data the host returns.
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "SearchModel",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    //模型切换按钮
    public void SetUpBtnClick() {
        Debug.Log("setUp");
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "setUp",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }

    #endregion

    #region 清空按钮
    //UGUI清空按钮状态
    public void ClearUIBtnClick(ClearBtnState clearBtn)
    {
        // Passes straight through to ClearBtnClick, so a null argument reuses the last button.
        ClearBtnClick(clearBtn);
    }
    //UI清空按钮状态
    public void CFDProjectBtn() {
        Debug.Log("cfdProject");
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "cfdProject",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    public void CFDInfoBtn() {
        Debug.Log("Info");
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
        {
            name = "Info",
            callBack = (data) =>
            {
                Debug.Log("message : " + data);
            }
        });
    }
    /// <summary>
    /// Clear-button toggle. True means the UI is currently hidden and the next click restores it;
    /// it starts true.
    /// </summary>
    public bool isMan = true;
    /// <summary>
    /// The last button passed in, reused when ClearBtnClick is called with null.
    /// </summary>
    public ClearBtnState oldClearBtn;
    public List<GameObject> uiList = new List<GameObject>();
    /// <summary>
    /// The show branch reapplies the active states saved by the last hide branch; before any hide
    /// these are all false, so uiList entries are turned off. The hide branch saves each entry's
    /// activeSelf and then deactivates it. btnStates[0] is shown in the visible state and
    /// btnStates[1] in the hidden state, and the little map and the host's showUI or hideUI message
    /// follow.
    /// </summary>
    public void ClearBtnClick(ClearBtnState clearBtn)
    {
        if (clearBtn != null)
        {
            oldClearBtn = clearBtn;
        }else if (oldClearBtn != null)
        {
            clearBtn = oldClearBtn;
        }
        else {
            // A null argument with no earlier button leaves nothing to toggle, so the call does
            // nothing.
            return;
        }

        if (modelsActive == null)
        {
            // Sized once from uiList.Count on the first call; both loops index it by position in
            // uiList.
            modelsActive = new bool[uiList.Count];
        }

        if (isMan)
        { 
            clearBtn.btnStates[0].SetActive(true);
            clearBtn.btnStates[1].SetActive(false);
            for (int i = 0; i < uiList.Count; i++)
            {
                uiList[i].SetActive(modelsActive[i]);
            }
            CameraSynchronization.instance.SetLittleMapState(true);
            UnityMessageManager.Instance.SendMessageToRN("showUI");
            Debug.Log("showUI");
            isMan = false;

        }
        else
        { 
            clearBtn.btnStates[0].SetActive(false);
            clearBtn.btnStates[1].SetActive(true);
            for (int i = 0; i < uiList.Count; i++)
            {
                modelsActive[i] = uiList[i].activeSelf;
                uiList[i].SetActive(false);
            }
            CameraSynchronization.instance.SetLittleMapState(false);
            UnityMessageManager.Instance.SendMessageToRN("hideUI");
            Debug.Log("hideUI");
            isMan = true;
        }

    }

    #endregion

    #region 工具按钮
    private bool isOpenTools;
    public GameObject[] ToolsUI;//0收1开
    public GameObject ToolsGO;

    /// <summary>
    /// If the UI is hidden, it is restored first. Setting isOpenTools to true and then calling
    /// ChangeTools flips it back, so the tools panel always ends closed.
    /// </summary>
    public void SelfClearBtnClick() {
        if (isMan)
        {
            ClearBtnClick(null);
        }
        isOpenTools = true;
        ChangeTools();
    }

    public void ARBtnClick() {
        // The tools panel is closed once AR opens.
        ARControll.instance.openAR();
        ChangeToolsActive(false);
    }

    #endregion

    #region 画笔开关
    /// <summary>
    /// 进出绘线模式
    /// </summary>
    /// <param name="isprint"></param>
    public void EnterOrExitprintingModel(bool isprint) {
        RecordManager.instance.SaveRecord();
        SendDrawMessage(isprint);
        dramline.instance.OpenOrCloseOperar(isprint);
        TouchCtrl.instance.setRotation(!isprint);

        ShowPulicToolsUIChange(isprint);
    }
    /// <summary>
    /// The sub scene takes priority: when one is active its type decides, otherwise the main
    /// scene's type decides. In either case, the draw-line canvas ends active exactly when isOpen
    /// is true.
    /// </summary>
    private void ShowPulicToolsUIChange(bool isOpen) {
        if (SceneManagement.instance.CurrentSubScene != null)
        {
            switch (SceneManagement.instance.CurrentSubScene.SceneType)
            {
                case SceneTYPE.NULL:
                    break;
                case SceneTYPE.ACU://AR保存按钮受AR界面控制
                    break;
                case SceneTYPE.DrawLine:
                    break;
                case SceneTYPE.CFD:
                    break;
                case SceneTYPE.MODELS:
                    break;
                case SceneTYPE.SPLIT:
                    // While split mode is locked, the camera does not rotate even after leaving
                    // draw mode. Drawing pauses dragging, and closing the brush restores dragging
                    // only if the lock is still on.
                    if (SplitMode.instance.isLock)
                    {
                        TouchCtrl.instance.setRotation(false);
                    }
                    //关闭状态===true是开启画笔绘图开启状态
                    if (isOpen)
                    {
                        Canvas_publicTools.SetActive(false);
                        SplitMode.isSpliteMode = false;
                    }
                    else {
                        Canvas_publicTools.SetActive(true);
                        if (SplitMode.instance.isLock)
                        {
                            SplitMode.isSpliteMode = true;
                        }
                    }
                    break;
                // These sub scenes only hide the public tools while drawing and show them again
                // afterwards.
                case SceneTYPE.START_STOP:
                case SceneTYPE.ISOLATE:
                case SceneTYPE.MUSCLE_ANIMATION:
                case SceneTYPE.BONE_SIGN:
                case SceneTYPE.BONE_STRUCTRURE:
                case SceneTYPE.ARTERY_SUPPORT:
                case SceneTYPE.NERVE_SUPPORT:
                    if (isOpen)
                    {
                        Canvas_publicTools.SetActive(false);
                    }
                    else
                    {
                        Canvas_publicTools.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (SceneManagement.instance.CurrentMainScene.SceneType)
            {
                // With no sub scene, CFD toggles its own UI and the listed model scenes toggle the
                // main canvas; other types leave the canvases as they are.
                case SceneTYPE.CFD:
                    if (isOpen)
                    {
                        CFDControll.instance.CFDui.SetActive(false);
                    }
                    else
                    {
                        CFDControll.instance.CFDui.SetActive(true);
                    }
                    break;
                case SceneTYPE.START_STOP:
                    break;
                case SceneTYPE.MODELS:
                case SceneTYPE.ALL_BONE_SIGN:
                case SceneTYPE.ALL_START_STOP:
                case SceneTYPE.ALL_BONE_STRUCTRURE:
                case SceneTYPE.PSJ:
                    if (isOpen)
                    {
                        canvas_main.SetActive(false);
                    }
                    else
                    {
                        canvas_main.SetActive(true);
                    }
                    break;
                default:
                    break;
            }
        }
        
        canvasDrawLineEntity.gameObject.SetActive(isOpen);
      
    }
    //画笔接口
    private void SendDrawMessage(bool isopen) {
        // ModelClickController is disabled while the brush is open and enabled again when it
        // closes.
        if (isopen)
        {
            ModelClickController.instance.enabled = false;
            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
            {
                name = "openBrush",
                callBack = (data) =>
                {
                    Debug.Log("message : " + data);
                }
            });

        }
        else
        {
            ModelClickController.instance.enabled = true;
            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
            {
                name = "closeBrush",
                callBack = (data) =>
                {
                    Debug.Log("message : " + data);
                }
            });
        }
    }
    #endregion

    #region 多选
    /// <summary>
    /// 开启/关闭多选
    /// </summary>
    /// <param name="active"></param>
    public void OpenMultiChoose(bool active) {
        // Closing multi-selection also clears every selection and sends ClickBlank with an empty
        // payload to the host. The button's look always follows Multi_Selection.
        if (active)
        {
            Debug.Log("MultiSelectionOpen");
            ModelControll.instance.Multi_Selection = true;
        }
        else
        {
            Debug.Log("MultiSelectionClose");
            ModelControll.instance.Multi_Selection = false;
            //清空所有选中
            ModelControll.instance.CancleSelect();
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.ClickBlank, "");
        }
        ChangeBtnState.SetButtonOpenOrClose(multiChooseBtn, ModelControll.instance.Multi_Selection);
    }
    /// <summary>
    /// Parameterless toggle: it saves an undo record and then flips the current Multi_Selection.
    /// </summary>
    public void OpenMultiChoose()
    {
        RecordManager.instance.SaveRecord();
        OpenMultiChoose(!ModelControll.instance.Multi_Selection);
        ChangeBtnState.SetButtonOpenOrClose(multiChooseBtn, ModelControll.instance.Multi_Selection);
    }
    //隐藏选中
    public void hide() {
        RecordManager.instance.SaveRecord();
        ModelControll.instance.Hide();
    }
    //隐藏未选中
    public void hideOther() {
        RecordManager.instance.SaveRecord();
        ModelControll.instance.HideOthers();
    }


    //单模型 ，isolate模式
    public void Iso() {
        // The exit branch restores the main canvas, calls BoomAll(true), restores the saved camera
        // shot, clears the sub scene and leaves draw mode if it is open. The enter branch
        // registers the ISOLATE sub scene and saves the shot before switching canvases.
        // ModelControll.ISO runs last on both paths.
        if (ModelControll.instance.isISO)
        {
            canvas_main.SetActive(true);
            Canvas_publicTools.SetActive(false);
            canvasIsoEntity.gameObject.SetActive(false);
            ModelControll.instance.BoomAll(true);
            ShotManager.instance.RecoveryMainSceneShot();
            SceneManagement.instance.ClearCurrentSubScene();
            if (canvasDrawLineEntity.gameObject.activeSelf) {
                this.EnterOrExitprintingModel(false);
            }
        }
        else
        {
            SceneManagement.instance.SetCurrentSubScene("ioslate", SceneTYPE.ISOLATE);
            ShotManager.instance.SaveMainSceneShot();
            canvas_main.SetActive(false);
            Canvas_publicTools.SetActive(true);
            canvasIsoEntity.gameObject.SetActive(true);
            // The boom button appears only when more than one model is selected; with one or none
            // it is hidden.
            if (ModelControll.instance.get_selection_scene_model_name_count() > 1)
            {
                canvasIsoEntity.buttonBoom.SetActive(true);
            }
            else {
                canvasIsoEntity.buttonBoom.SetActive(false);
            }
        }
        ModelControll.instance.ISO();

    }
    //淡出
    public void fade() {
        RecordManager.instance.SaveRecord();
        ModelControll.instance.Fade();
    }
    //淡出others
    public void fadeOther() {
        RecordManager.instance.SaveRecord();
        ModelControll.instance.FadeOthers();
    }
    #endregion

    #region 拆分模式
    /// <summary>
    /// 开启拆分模式
    /// </summary>
    public void OpenSplitMode() {
        // The undo record and the OpenSplit message go out before SplitMode.OpenSplitMode, which
        // returns early under multi-selection; the tools panel is closed and the little map
        // refreshed either way.
        RecordManager.instance.SaveRecord();
        Debug.Log("打开拆分模式==OpenSplit");
        UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.OpenSplit, "");
        SplitMode.instance.OpenSplitMode();
        ChangeToolsActive(false);
        CameraSynchronization.instance.RefrashLittleMap();
    }
    /// <summary>
    /// 关闭拆分模式
    /// </summary>
    public void CloseSplitMode() {
        SplitMode.instance.CloseSplitMode();
        CameraSynchronization.instance.RefrashLittleMap();
    }
    #endregion

    #region 重置
    /// <summary>
    /// 重置场景
    /// </summary>
    public void ResetModel() {
        // The main-scene view is reset only when no sub scene is active and the main scene is one
        // of the listed model types.
        UnityMessageManager.Instance.SendMessageToRN("reset");
        Debug.Log("reset");
        if (SceneManagement.instance.CurrentSubScene == null)
        {
            switch (SceneManagement.instance.CurrentMainScene.SceneType)
            {
                    
                case SceneTYPE.MODELS:
                case SceneTYPE.ALL_BONE_SIGN:
                case SceneTYPE.ALL_START_STOP:
                case SceneTYPE.ALL_BONE_STRUCTRURE:
                case SceneTYPE.PSJ:
                    ModelControll.instance.ChangeView(PublicData.instance.ydjpNoun.nounNo, true, true, true, true, true);
                    break;
                default:
                    break;
            }
        }
        //一到多选变回单选
        OpenMultiChoose(false);
        //重置选中模型位置
        TouchCtrl.instance.ResetObject();
        //重置后撤回按钮
        RecoverBtn.interactable = false;
        // Button colors are changed only when RightMenuControll.ispublicH is false.
        if (!RightMenuControll.instance.ispublicH) {
            PublicTools.DisableBtnColor(RecoverBtn.gameObject, RecoverBtn.transform.GetChild(1).gameObject, RecoverBtn.transform.GetChild(0).gameObject);
        }
        // Undo history is cleared after the view reset, in step with the disabled RecoverBtn.
        RecordManager.instance.Clear();
        this.GXBJReset();
        
        ChangeToolsActive(false);
        ModelControll.instance.ClearActiveModels();
    }
    /// <summary>
    /// 生物类重置模型
    /// </summary>

    public GameObject[] GXBZCtrl;

    // 0=startstop
    // 1=bonemark
    // 2=bonejiegou
    // 3=gxbzproduct
    private void GXBJReset() {
        // Reloads the model only for the first active GXBZCtrl entry. The break after the switch
        // ends the loop there, even for an index above 3, where nothing reloads.
        for (int i = 0; i < GXBZCtrl.Length; i++)
        {
            if (GXBZCtrl[i].activeSelf)
            {
                switch (i)
                {
                    case 0:
                        StartStopTest.instance.GetModel();
                        break;
                    case 1:
                        BoneMark.instance.GetModel();
                        break;
                    case 2:
                        BoneJieGou.instance.GetModel();
                        break;
                    case 3:
                        GXBZProduct.instance.GetModel();
                        break;
                    default:
                        break;
                }
                break;
            }
        }

    }


    #endregion

    #region 后撤
    /// <summary>
    /// 后撤一步
    /// </summary>
    public void BackLastStep() {
        // RecoverBtn is enabled exactly when RecordManager.Back returns true; the colors follow
        // unless ispublicH is set.
        RecoverBtn.interactable=RecordManager.instance.Back();
        if (!RightMenuControll.instance.ispublicH) {
            if (RecoverBtn.interactable == false)
            {
                PublicTools.DisableBtnColor(RecoverBtn.gameObject, RecoverBtn.transform.GetChild(1).gameObject, RecoverBtn.transform.GetChild(0).gameObject);
            }
            else
            {
                PublicTools.EnableBtnColor(RecoverBtn.gameObject, RecoverBtn.transform.GetChild(1).gameObject, RecoverBtn.transform.GetChild(0).gameObject);
            }
        }
    }
    #endregion

    #region 工具箱
    /// <summary>
    /// Sets the tools panel directly: ToolsUI[0] is shown when it is closed and ToolsUI[1] when it
    /// is open, and isOpenTools is kept in step for ChangeTools.
    /// </summary>
    public void ChangeToolsActive(bool isOpen) {
        if (isOpen)
        {
            ToolsUI[0].SetActive(false);
            ToolsUI[1].SetActive(true);
            ToolsGO.SetActive(true);
            isOpenTools = true;
        }
        else
        {
            ToolsUI[0].SetActive(true);
            ToolsUI[1].SetActive(false);
            ToolsGO.SetActive(false);
            isOpenTools = false;

        }
    }
    /// <summary>
    /// 发送原生判断是否允许点击工具箱，不允许的话不做反应
    /// </summary>
    public void ClickTools() {
        // GetState(1) gates the tools panel. When it is false, the panel is left untouched and the
        // host gets a PermissionDenied message whose JSON carries userState as text.
        if (UserStateS.instance.GetState(1))
        {
            ChangeTools();
        }
        else
        {
            JObject permissionData = new JObject();
            permissionData["PermissionDenied"] = UserStateS.instance.userState.ToString();
            Debug.Log(permissionData.ToString());
            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
            {
                name = "PermissionDenied",
                data = permissionData,
                callBack = (data) =>
                {
                    Debug.Log("message : " + data);
                }
            });
        }
        
    }
    /// <summary>
    /// 工具箱打开关闭
    /// </summary>
    public void ChangeTools() {

        // Toggles on isOpenTools, using the same ToolsUI layout as ChangeToolsActive.
        if (isOpenTools)
        {
            isOpenTools = false;
            ToolsUI[0].SetActive(true);
            ToolsUI[1].SetActive(false);
            ToolsGO.SetActive(false);
        }
        else
        {
            isOpenTools = true;
            ToolsUI[0].SetActive(false);
            ToolsUI[1].SetActive(true);
            ToolsGO.SetActive(true);
        }
    }
    public void InitTools() {
        // Closes the panel only if it is open; an already closed panel is left as it is.
        if (isOpenTools) {
            isOpenTools = false;
            ToolsUI[0].SetActive(true);
            ToolsUI[1].SetActive(false);
            ToolsGO.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Holds the saved activeSelf of each uiList entry, filled by the hide branch of ClearBtnClick.
    /// </summary>
    private bool[] modelsActive;//显示模型状态

    public Sprite[] clearBtnSprites;//清空按钮的贴图

    public UnityEngine.UI.Image clearBtnImage;//被清空图片渲染器

    #region CFD信息
    public GameObject ShareListUI;
    private bool isshowexplane;
    #endregion

    #region 没有模型ui
    public void SetUIShowWithSceneType(SceneTYPE type)
    {
    }
    #endregion

    public static bool isPrintMode;//是否打开绘线

    #region ISO界面
    public GameObject[] isoCloseUI;
    public GameObject[] isoOpenUI;
    public Animation resetBtnAni;
    #endregion

}
