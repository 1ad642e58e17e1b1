/*
 * Switches the main interface to its horizontal layout by activating the horizontal canvas and
 * pointing the shared controllers at the horizontal copies of their UI objects. The paired arrays
 * hold a vertical element at index 0 and a horizontal one at index 1, and SetHorzontal always
 * reads index 1, so each array needs at least two entries. After the canvases and controller
 * fields are reassigned, the right menu, tools and function references are rebound and the
 * little-map camera is switched to horizontal.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 横竖版UI切换管理
/// </summary>
public class ScreenChange : MonoBehaviour {

    public static ScreenChange instance;
    //右菜单按钮集合
    public Button[] rightButtonList_H;
    //右菜单的父节点
    public RightMenuUIAnimation[] rightButtonParentList_H;
    public RightMenuData[] RightMenuData_H;
//右菜单脚本
    public RightMenuUIcontroll rightMenuUIcontroll;
    public RightMenuControll rightMenuControll;
    public UIFunction uIFunction;
    public ModelSearch modelSearch;
    //主界面的UI菜单
    public GameObject[] button_brush_main;
    public GameObject[] rightMenuButton;
    public GameObject[] leftMenuButton;
    public GameObject[] mainUICanvers;
    public GameObject[] Canvas_publicTools;
    public GameObject[] canvas_Iso;
    public GameObject[] ImageNoModel;
    public CanvasAnimEntity[] CanvasAnimEntities ;
    public CanvasDrawLineEntity[] CanvasDrawLineEntities;
    public CanvasSplitEntity[] CanvasSplitEntities;
    public CanvasIsoEntity[] CanvasIsoEntities;
    public CanvasQzdEntity[] CanvasQzdEntities;
    public Image clearButtonImage_H;
    public Sprite[] clearBtnSprites_H;
    public Button RecoverBtn_H;
    public GameObject[] clearBtn_H;

    public GameObject cfdui_h;
    public CFDControll cFD;

    public GameObject messageUI;
    public GameObject[] ToolsUI_H;
    public GameObject ToolsGO_H;

    public UIFunction uiFunction;
    public GugeViewChange gugeViewChange;
    public GameObject[] isoCloseUI_H;
    public GameObject[] isoOpenUI_H;
    public GameObject[] modelSearchUI_H;
    public GameObject uileft_H;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// 把横屏UI设置为主界面
    /// </summary>
    public void SetHorzontal()
    {
        // Index 0 is the vertical main canvas and is hidden; index 1 becomes the active main UI.
        mainUICanvers[0].SetActive(false);
        mainUICanvers[1].SetActive(true);
        uIFunction.canvas_main = mainUICanvers[1];
        uIFunction.Canvas_publicTools = Canvas_publicTools[1];
        uIFunction.canvasAnimEntity = CanvasAnimEntities[1];
        // Assignments go to both uIFunction and uiFunction, which are separate inspector fields;
        // both must be assigned or a NullReferenceException is thrown.
        uiFunction.canvasDrawLineEntity = CanvasDrawLineEntities[1];
        uiFunction.canvasSplitEntity = CanvasSplitEntities[1];
        uiFunction.canvasIsoEntity = CanvasIsoEntities[1];
        uiFunction.CanvasQzdEntity = CanvasQzdEntities[1];
        uIFunction.button_brush_main = button_brush_main[1];
        uiFunction.ImageNoModel = ImageNoModel[1];
        uIFunction.rightMenuButton = rightMenuButton[1];
        uIFunction.leftMenuButton = leftMenuButton[1];
        uIFunction.clearBtnImage = clearButtonImage_H;
        uIFunction.clearBtnSprites = clearBtnSprites_H;
        uIFunction.RecoverBtn = RecoverBtn_H;
        ModelControll.instance.MainCanvas = mainUICanvers[1];
        cFD.mainUI = mainUICanvers[1];
        cFD.CFDui = cfdui_h;
        // These helpers run after the canvases are switched, so everything they rebind refers to
        // the horizontal UI.
        SetRM();
        SetToolS();
        SetFundtion();
        CameraSynchronization.instance.SetLittleMapHorzontal();
    }
    
    void SetRM()
    {
        // Replaces the right menu's button and parent arrays wholesale with the horizontal sets.
        rightMenuUIcontroll.rightButtonList = rightButtonList_H;
        rightMenuUIcontroll.rightButtonParentList = rightButtonParentList_H;
        rightMenuControll.RightMenuData = RightMenuData_H;
    }

    void SetToolS()
    {
        uiFunction.ToolsGO = ToolsGO_H;
        uiFunction.ToolsUI = ToolsUI_H;
        ARControll.instance.mainUI = mainUICanvers[1];
    }
    void SetFundtion()
    {
        uIFunction.isoCloseUI = isoCloseUI_H;
        uIFunction.isoOpenUI = isoOpenUI_H;
        gugeViewChange.uiLeft = uileft_H;
    }
}
