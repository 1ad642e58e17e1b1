/*
 * Runs the PC scene's shared interface: it opens and closes MessagePanel_PC subject to a forbid
 * flag, shows the loading overlay while switching the EventSystem off, spins a rotation indicator,
 * and routes the back and exit buttons. At start it hides the contents of the old horizontal tool
 * panel and moves its own tool strip and exit button into the existing UIFunction layout. It also
 * sets the main camera to forward rendering with MSAA. The static instance is set in Awake, so
 * other scripts can reach it from Start onward.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI.PC;

public class UIFunction_PC : MonoBehaviour {
    public static UIFunction_PC instance;

    #region 场景功能

    /// <summary>
    /// MessagePanel对应显示的按钮
    /// </summary>
    public GameObject MessagePanel_PC;

    public GameObject BackBtn;
    public GameObject FirstPageBtn;

    public LogoutPanel logoutPanel;

    /// <summary>
    /// Result of the last SetMessagePanelActive_PC call: true only when the panel's state actually
    /// changed.
    /// </summary>
    private bool _isSetCompleted;

    /// <summary>
    /// While true, SetMessagePanelActive_PC refuses to open the panel unless isLimit is false; Back
    /// clears it.
    /// </summary>
    private bool _isForbidChoosePanel;

    private bool _isHided;

    public bool IsHideUI;

    public GameObject mainSystem;
    private Coroutine eventSystemSync;
    public RectTransform ToolsGO;
    GameObject ToolsOld;

    /// <summary>
    /// 旋转展示组件
    /// </summary>
    public GameObject RotateUI;
    
    private bool isPlayRotate;

    private Action BackAction;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        BackBtn.GetComponent<Button>().onClick.AddListener(Back);
        FirstPageBtn.GetComponent<Button>().onClick.AddListener(() => 
        {
            // Asks for confirmation first; only confirming sends the back scene message.
            logoutPanel.InitData("确定退出平台?", ()=> { UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.back, ""); });
        });
        FixToolPanel_PC();
    }
	
    /// <summary>
    /// 展示与隐藏InfoPanel
    /// </summary>
    /// <returns></returns>
    public bool SetMessagePanelActive_PC(bool active, bool isLimit = true)
    {
        _isSetCompleted = false;//默认为失败

        if (MessagePanel_PC == null)
        {
            MessagePanel_PC = GameObject.Find("MessagePanel_PC");
        }
        // With isLimit false the forbid flag is ignored, and closing skips
        // HideFadeController.Close.
        if (!isLimit)
        {
            if (!active && MessagePanel_PC.activeSelf)
            {
                Debug.Log("close message panel");
                MessagePanel_PC.SetActive(false);
                _isSetCompleted = true;
                return _isSetCompleted;
            }

            if (active && !MessagePanel_PC.activeSelf)
            {
                Debug.Log("open message panel");
                MessagePanel_PC.SetActive(true);
                _isSetCompleted = true;
                return _isSetCompleted;
            }
        }

        // Forbidding blocks only opening; closing still goes through below.
        if (active && _isForbidChoosePanel)
        {
            Debug.LogError("信息面板禁止显示,返回");
            _isSetCompleted = false;
            return _isSetCompleted;

        }

        if (!active && MessagePanel_PC.activeSelf)
        {


            Debug.Log("close message panel");
            HideFadeController.Instance.Close();
            MessagePanel_PC.SetActive(false);
            _isSetCompleted = true;
            return _isSetCompleted;
        }

        // A request that matches the current state falls through to return false, for example
        // asking to open a panel that is already open.
        if (active && !MessagePanel_PC.activeSelf)
        {
            Debug.Log("open message panel");
            MessagePanel_PC.SetActive(true);
            _isSetCompleted = true;
            return _isSetCompleted;
        }

        _isSetCompleted = false;
        return _isSetCompleted;
    }

    public bool IsForbidChoosePanel
    {
        get { return _isForbidChoosePanel; }
    }
    /// <summary>
    /// 设置是否能选中的判断条件
    /// </summary>
    /// <param name="active"></param>
    public void IsForbidMessagePanel_PC(bool active)
    {
        _isForbidChoosePanel = active;

    }

    /// <summary>
    /// 隐藏UI面板
    /// </summary>
    /// <param name="ishide"></param>
    public void HideUIMessagePanel_PC(bool ishide)
    {
        IsHideUI = ishide;

        if (MessagePanel_PC == null)
        {
            MessagePanel_PC = GameObject.Find("MessagePanel_PC");
        }

        if (ishide)
        {
            // Only a panel that was open is marked as hidden by this call.
            if (MessagePanel_PC.activeSelf)
            {
                SetMessagePanelActive_PC(false);
                _isHided = true;
            }

        }
        else
        {
            if (_isHided)
            {
                _isHided = false;
            }
            // Showing the UI again still closes the panel and clears the model selection instead
            // of reopening the panel.
            SetMessagePanelActive_PC(false);
            ModelControll.instance.CancleSelect();

        }
    }
    /// <summary>
    /// 加载带转圈效果的loading界面
    /// </summary>
    public void SetLoading(bool active)
    {
        LoadingManager.GetInstance().Loading(active, "加载中...");
        // Input is blocked while loading shows and comes back 0.5 s after it is hidden, so a click
        // made during loading is not handled at once; a later call replaces a pending switch.
        if (eventSystemSync != null) StopCoroutine(eventSystemSync);
        eventSystemSync = StartCoroutine(SetEventSystemSync(!active));
    }

    /// <summary>
    /// 延时切换事件系统的可用状态
    /// </summary>
    private IEnumerator SetEventSystemSync(bool active)
    {
        // Enabling waits half a second; disabling goes ahead without that delay.
        yield return new WaitForSeconds(active ? 0.5f : 0f);
        if (mainSystem == null)
        {
            // Found by name once and cached in mainSystem for later calls.
            mainSystem = GameObject.Find("EventSystem");
        }
        mainSystem.SetActive(active);
    }

    private void FixToolPanel_PC()
    {
        ToolsOld = ScreenChange.instance.ToolsGO_H;

        Transform[] ts = ToolsOld.GetComponentsInChildren<Transform>();
        // Index 0 is ToolsOld itself, because GetComponentsInChildren includes the root, so only
        // its descendants are hidden.
        for (int i = 1; i < ts.Length; i++)
        {
            ts[i].gameObject.SetActive(false);
        }

        ToolsGO.transform.SetParent(ToolsOld.transform);
        ToolsGO.transform.localPosition = new Vector3(0, 86, 0);
        ToolsGO.transform.localScale = Vector3.one;
        ToolsGO.transform.localRotation = Quaternion.identity;
        ToolsGO.sizeDelta = new Vector2(100, ToolsGO.sizeDelta.y);
        ToolsGO.gameObject.SetActive(true);

        // Button order follows the hierarchy under ToolsGO: the first button opens split mode and
        // the second resets the model.
        ToolsGO.GetComponentsInChildren<Button>()[0].onClick.AddListener(() => { UIFunction.instance.OpenSplitMode(); });
        ToolsGO.GetComponentsInChildren<Button>()[1].onClick.AddListener(() => { UIFunction.instance.ResetModel(); });

        //退出场景按钮
        FirstPageBtn.transform.SetParent(UIFunction.instance.uiList[6].transform);
        FirstPageBtn.SetActive(true);
        Transform temp = FirstPageBtn.transform;
        temp.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y, 0);
        temp.localScale = Vector3.one;
        temp.localRotation = Quaternion.identity;
        // Made the first sibling so it is drawn beneath the other items of uiList[6].
        temp.SetAsFirstSibling();

        // Registers the menu object in UIFunction's uiList with the other managed UI.
        UIFunction.instance.uiList.Add(MenuItemManager.Instance.gameObject);

        GameObject.Find("Main Camera").GetComponent<Camera>().allowMSAA = true;
        GameObject.Find("Main Camera").GetComponent<Camera>().renderingPath = RenderingPath.Forward;
    }

    public void SetRightmenuActive(bool active)
    {
        UIFunction.instance.uiList[6].SetActive(active);
    }

    public void SetSubSceneBack()
    {
        SetMessagePanelActive_PC(false);
        BackBtn.SetActive(true);
    }

    public void SetRotateUI(bool active)
    {
        isPlayRotate = active;
        RotateUI.SetActive(active);
    }

    private void Update()
    {
        if (isPlayRotate)
        {
            // Turns 0.3 degrees about local Z every frame, so the spin speed follows the frame
            // rate.
            RotateUI.transform.Rotate(new Vector3(0, 0, 0.3f), Space.Self);
        }
    }

    public void SetBackActionImmediate(Action action)
    {
        // Also shows the back button, whereas SetBackAction stores the action without touching the
        // button.
        BackAction = action;
        BackBtn.SetActive(true);
    }

    public void SetBackAction(Action action)
    {
        BackAction = action;
    }

    #endregion

    #region 返回欢迎界面

    /// <summary>
    ///场景的返回事件
    /// </summary>
    void Back()
    {
        // Clears the forbid flag so the message panel can open again after leaving.
        instance.IsForbidMessagePanel_PC(false);
        // The button hides and BackAction runs only when the back message's callback fires;
        // BackAction stays set, so a later Back runs it again.
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.back, "", () =>
        {
            BackBtn.SetActive(false);
            BackAction?.Invoke();
        });
    }
    #endregion
}
