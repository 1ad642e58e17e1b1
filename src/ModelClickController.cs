/*
 * Turns mouse and single-touch input into single- and double-click actions on scene models, then
 * reports the chosen model to the host app through UnityMessageManager. Update drives it all. A
 * press outside UI casts a small fan of rays to pick rayTarget, and a quick release raises
 * ClickNumber. The first counted release fires singleClick at once, while a second press inside
 * the window fires singleClick and doubleClick. Both actions go through ModelControll's selection
 * state and SetModelInfo, which sends a message built from the model's infoDic entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using ZalmelioCommon;

public class ModelClickController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so with several instances it refers to whichever woke last.
    /// </summary>
    public static ModelClickController instance;
    bool isStartTimer = false;
    bool IsStartTimerSecond = false;
    float dateTime = 0;
    float dateTimeSecond = 0;
    /// <summary>
    /// Written by every raycast in the target search, so afterwards it holds the hit that picked
    /// the target, or whatever the last of the seven rays returned when none qualified.
    /// </summary>
    public RaycastHit RayInfo;

    public FingerState CurrentFingerState = FingerState.Null;

    //一次单击那时的时间
    private float lastClickTime;
    //点击双击区分
    [SerializeField]
    private bool isFirstClick = true;

    //单击的次数
    private int ClickNumber = 0;

    //ClickTimer
    float timerSum = 0;
    //点击阈值
    float MousetimeThrouhold = 0.25f;
    /// <summary>
    /// Seconds after the first counted release in which a second press still counts as a double
    /// click; touch uses this 0.3, mouse uses MousetimeThrouhold's 0.25, chosen by TouchFlag.
    /// </summary>
    float TouchtimeThrouhold = 0.3f;

    //找到点击的目标
    private GameObject rayTarget;

    public enum FingerState
    {
        Null = 0, //手指未点击
        SingleFingerDown,  //单指按下
        SingleFingerSinglePress,//单指单击
        SingleFingerDoublePress,//单指双击
        SingleFingerUp,  //单指抬起
        SingleFingerRotate, //单指旋转
        DoubleFingerDown, //双指按下
        DoubleFingerMove,  //双指平动
        DoubleFingerZoom  //双指变焦
    }
    /// <summary>
    /// Turned off on each counted press before the raycasts, so colliders on it cannot catch the
    /// rays, and turned back on at the top of the next Update.
    /// </summary>
    public GameObject plane;

    /// <summary>
    /// True when the last press came from exactly one touch; it selects the touch threshold and the
    /// MovedCount drag check instead of the mouse path.
    /// </summary>
    bool TouchFlag = true;
    //第一次点击的坐标
    int MovedCount = 0;
    Vector2 FirstTouchLocation;
    Vector2 SecondTouchLocation;

    /// <summary>
    /// Set once the gesture's single click has run; only a press that starts a fresh gesture clears
    /// it.
    /// </summary>
    bool firstClicked = false;

    /// <summary>
    /// Seeds lastClickTime so the first release's 0.8 s hold test has a defined starting point.
    /// </summary>
    private void Awake()
    {
        instance = this;
        lastClickTime = Time.time;
    }

    /// <summary>
    /// Adds Time.deltaTime, so it needs one call per frame: while isStartTimer is set dateTime
    /// counts up, the flag clears once past 0.6 s, and the next call resets dateTime to 0.
    /// </summary>
    public void Timer() // 定时器
    {
        if (isStartTimer == true)
        {
            dateTime += Time.deltaTime;
        }
        else
        {
            dateTime = 0;
        }
        if (dateTime>0.6f)
        {
            isStartTimer = false;
        }
    }

    public void TimerSecond() // 定时器
    {
        if (IsStartTimerSecond == true)
        {
            dateTimeSecond += Time.deltaTime;
        }
        else
        {
            dateTimeSecond = 0;
        }
        if (dateTimeSecond > 10f)
        {
            IsStartTimerSecond = false;
        }
    }

    private bool active_click = true;

    /// <summary>
    /// While false, Update still restores plane but handles no input, so a half-finished gesture
    /// keeps its counters until clicks are enabled again.
    /// </summary>
    public void SetClickActive(bool active)
    {
        active_click = active;
    }

    bool _rayResult = false;

    private void Update()
    {
        if (!plane.activeSelf)
        {
            plane.SetActive(true);
        }
        if (!active_click)
        {
            return;
        }
        // The UI checks below dereference EventSystem.current, so without one no input is handled.
        if (EventSystem.current == null)
        {
            return;
        }
        // A left-button press or the start of exactly one touch counts only when not over a UI
        // element; the touch test passes that touch's fingerId.
        if ((Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            plane.SetActive(false);
            // A press inside the window keeps the flag, so its release's single-click action does
            // not run a second time.
            if (ClickNumber <= 0)
            {
                firstClicked = false;
            }
            if (Input.touchCount == 1)
            {
                TouchFlag = true;
            }
            else
            {
                TouchFlag = false;
            }

            lastClickTime = Time.time;


            // 0 (or -1 left by a right-menu press released over UI) means a fresh gesture, so the
            // target is picked now. Otherwise this press follows a counted release inside the window
            // and reuses the first press's target without a new raycast.
            if (ClickNumber <= 0)
            {
                ClickNumber = 0;
                FirstTouchLocation = Input.mousePosition;
                MovedCount = 0;
                // Seven rays: the press point, 3 px above, below, left and right, and 6 px left
                // and right, so a press just beside a thin model can still find it; the first ray
                // hitting something not tagged BG wins.
                List<Ray> _rays = new List<Ray>();
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0, 3f, 0)));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(0, -3f, 0)));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(3f, 0, 0)));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(-3f, 0, 0)));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(6f, 0, 0)));
                _rays.Add(Camera.main.ScreenPointToRay(Input.mousePosition + new Vector3(-6f, 0, 0)));
                _rayResult = false;
                for (int i = 0; i < _rays.Count; i++)
                {
                    if (Physics.Raycast(_rays[i], out RayInfo))
                    {
                        if (RayInfo.transform.tag != "BG")
                        {
                            _rayResult = true;
                            break;
                        }
                    }
                }
                // A right-menu hit leaves ClickNumber at -1 and no new target; a quick release
                // only brings it back to 0, so neither click action fires.
                if (_rayResult && RayInfo.transform.tag == "RightMenu")
                {
                    Debug.Log("click to right menu,not model!");
                    ClickNumber = -1;
                    return;
                }
                else if (_rayResult && RayInfo.transform.tag == "BG")
                {
                    _rayResult = false;
                }
                try
                {
                    // A null rayTarget means the press hit nothing but BG, which singleClick turns
                    // into a deselect and a ClickBlank message.
                    if (_rayResult)
                    {
                        rayTarget = RayInfo.transform.gameObject;
                        Debug.Log("click to object name:" + rayTarget.name);
                    }
                    else
                    {
                        rayTarget = null;
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.Message);
                    ClickNumber = ClickNumber + 1;
                    return;
                }
            }
            else
            {
                // A second press inside the window: both actions run here, on the press, not on
                // its release.
                Debug.Log("internal time:" + timerSum);
                singleClick();
                doubleClick();
            }
        }
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    // Counts frames, not pixels, of single-touch movement outside UI; more than 3
                    // such frames cancels the touch single click.
                    MovedCount++;
                }
            }
        }
        
        if ((Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject()) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            // Held longer than 0.8 s since the press, so it is not a click and the gesture is
            // dropped.
            if ((Time.time - lastClickTime) > 0.8f)
            {
                ClickNumber = 0;
                timerSum = 0;
                return;
            }
            else
            {
                SecondTouchLocation = Input.mousePosition;
                // The first quick release makes 1 and opens the double-click window; the release
                // after a double-click press makes 2, which closes it again.
                ClickNumber++;
                if (ClickNumber > 1)
                {
                    ClickNumber = 0;
                    timerSum = 0;
                }
            }
        }

        //判断是否双击数是否大于等于1，是则开始计时
        //上升沿检测，当上个循环为非1而这个循环为1的时候。认为双击结束
        if (ClickNumber >= 1)
        {
            
            // Runs from the same frame as the first release. On touch, a release at 1.00 s has
            // timerSum reach 0.3 at about 1.30 s; ClickNumber then drops to 0 and the next press
            // starts a fresh gesture.
            timerSum = timerSum + Time.deltaTime;
            if (TouchFlag)
            {
                if (timerSum >= TouchtimeThrouhold)
                {
                    ClickNumber = 0;
                    timerSum = 0;
                }
                // Cleared on each press that starts a gesture, so the single-click action fires once
                // per gesture's first release, right away, without waiting to rule out a double click.
                if (firstClicked == false)
                {
                    firstClicked = true;
                    Vector2 deltaLocation = SecondTouchLocation - FirstTouchLocation;
                    Debug.Log(" MovedCount: " + MovedCount + "   deltaLocation:" + deltaLocation.sqrMagnitude);
                    // Three or fewer Moved frames still count as a tap; a longer drag fires
                    // nothing.
                    if (MovedCount <= 3)
                    {
                        singleClick();
                    }
                    else
                    {
                        Debug.Log("moved ,not a click!!! ");
                    }
                }
            }
            else
            {
                if (timerSum >= MousetimeThrouhold)
                {
                    ClickNumber = 0;
                    timerSum = 0;
                }
                if (firstClicked == false)
                {
                    firstClicked = true;
                    singleClick();
                }
            }
        }
    }

    /// <summary>
    /// With a target, ModelControll updates selection and SetModelInfo reports the model; without
    /// one, selection is cleared unless multi-selection is on, and the host gets ClickBlank. The
    /// little map refreshes in both cases.
    /// </summary>
    void singleClick()
    {
        Debug.Log("single click event and time.time==");
        if (null != rayTarget)
        {
            ModelControll.instance.CheckSelection();
            ModelControll.instance.ChooseModel(rayTarget);
            SetModelInfo(rayTarget.GetComponent<Model>());
        }
        else
        {
            //之前的版本点击空白处之后，物体都不高亮
            if (!ModelControll.instance.Multi_Selection)
            {
                ModelControll.instance.CancleSelect();
            }
            UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.ClickBlank, "");
        }
        CameraSynchronization.instance.RefrashLittleMap();
    }

    /// <summary>
    /// In split mode it moves the target back to the local position stored under its name, if any;
    /// otherwise it only reports the model's info again.
    /// </summary>
    void doubleClick()
    {
        Debug.Log("double click event");
        if (rayTarget == null) return;

        if (SplitMode.isSpliteMode)
        {
            if (ModelControll.instance.allModelPosition.ContainsKey(rayTarget.name))
            {
                rayTarget.transform.localPosition = ModelControll.instance.allModelPosition[rayTarget.name];
            }
        }
        else
        {
            //AR 端不需要双击选中模型，因为模型跟随的触摸是双指的。
            //切换到r端时候，需要单双指状态切换，对模型的控制才是完整的
            SetModelInfo(rayTarget.GetComponent<Model>());
        }
    }

    /// <summary>
    /// Does nothing unless infoDic has an entry under the model's name; null or empty text fields
    /// are sent as empty strings. In multi-selection isSeleted picks addMutiChooseElements or
    /// removeMutiChooseElements; otherwise a selected model sends its info and an unselected one
    /// sends ClickBlank.
    /// </summary>
    public void SetModelInfo(Model model)
    {
        Debug.LogError(model.name);
        if (ModelControll.instance.infoDic.ContainsKey(model.name))
        {
     
            Debug.Log("=================================" + model.name + " " + model.transform.position + "  " + model.transform.localPosition);
            Debug.Log("=" + model.name);
            ModelInfo mModelInfo = new ModelInfo();
            ModelControll.instance.infoDic.TryGetValue(model.name, out mModelInfo);
            JObject jsonResult = new JObject();
            jsonResult["littleMap"] = mModelInfo.littleMap;
            jsonResult["model_Id"] = mModelInfo.model_Id;
            jsonResult["ModelName"] = model.name;
            if (string.IsNullOrEmpty(mModelInfo.English))
            {
                jsonResult["English"] = "";
            }
            else
            {
                jsonResult["English"] = mModelInfo.English;
            }
            if (string.IsNullOrEmpty(mModelInfo.Note))
            {
                jsonResult["Note"] = "";
            }
            else
            {
                jsonResult["Note"] = mModelInfo.Note;
            }
            if (string.IsNullOrEmpty(mModelInfo.Chinese))
            {
                jsonResult["Chinese"] = "";
            }
            else
            {
                jsonResult["Chinese"] = mModelInfo.Chinese;
            }
            if (ModelControll.instance.Multi_Selection)
            {
                if (!model.isSeleted)
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.removeMutiChooseElements, jsonResult);
                }
                else
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.addMutiChooseElements, jsonResult);
                }
            }
            else
            {
                if (!model.isSeleted)
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.ClickBlank, "");
                }
                else
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.model, jsonResult);
                }
            }
        }
    }

    /// <summary>
    /// Same fields as SetModelInfo, but Chinese and Note pass through Zalmelio_DirFiles.ToSixteen;
    /// a selected model in single selection goes out as a UnityMessage named sspModel whose
    /// callback logs the data it receives.
    /// </summary>
    public void SetModelInfoSSP(Model model)
    {
        Debug.Log("=================================" + model.name + " " + model.transform.position + "  " + model.transform.localPosition);
        if (ModelControll.instance.infoDic.ContainsKey(model.name))
        {
            Debug.Log("=" + model.name);
            ModelInfo mModelInfo = new ModelInfo();
            ModelControll.instance.infoDic.TryGetValue(model.name, out mModelInfo);
            JObject jsonResult = new JObject();
            jsonResult["littleMap"] = mModelInfo.littleMap;
            jsonResult["model_Id"] = mModelInfo.model_Id;
            jsonResult["ModelName"] = model.name;
            if (string.IsNullOrEmpty(mModelInfo.Chinese))
            {
                jsonResult["Chinese"] = "";
            }
            else
            {
                jsonResult["Chinese"] = Zalmelio_DirFiles.ToSixteen(mModelInfo.Chinese);
            }
            if (string.IsNullOrEmpty(mModelInfo.English))
            {
                jsonResult["English"] = "";
            }
            else
            {
                jsonResult["English"] = mModelInfo.English;
            }
            if (string.IsNullOrEmpty(mModelInfo.Note))
            {
                jsonResult["Note"] = "";
            }
            else
            {
                jsonResult["Note"] = Zalmelio_DirFiles.ToSixteen(mModelInfo.Note);
            }
            if (ModelControll.instance.Multi_Selection)
            {
                if (!model.isSeleted)
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.removeMutiChooseElements, jsonResult);
                }
                else
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.addMutiChooseElements, jsonResult);
                }
            }
            else
            {
                if (!model.isSeleted)
                {
                    UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.ClickBlank, "");
                }
                else
                {
                    Debug.Log("send message : type:sspModel; data:" + jsonResult);
                    UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
                    {
                        name = "sspModel", data = jsonResult, callBack = (data) =>
                        {
                            Debug.Log("message : " + data);
                        },
                    });
                }
            }
        }
    }

}
