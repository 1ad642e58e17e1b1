/*
 * Runs the AR placement flow around VoidAR markerless tracking. Start finds Location, Refresh and
 * ARModel and hides the model and the reset button. While isTouchStart is true, the first press
 * over any UI element calls OnStartMarkless. That call shows the model and reset button, hides
 * Location and queues tracking. Update then works through marklessState: state 1 calls
 * startMarkerlessTracking and moves to 2, and state 2 calls it again and returns to 0. OnReset
 * counts refresh presses, and three within 10 seconds go back to the locate prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Void3DUIScript : MonoBehaviour
{
    public static Void3DUIScript instance;
    private GameObject Location;
    private GameObject Btn_reset;
    public GameObject Model;
    private GameObject LogoVoid;
    private GameObject Arrows;
    private GameObject Node;
    /// <summary>
    /// 首次点击之后的状态
    /// </summary>
    public bool isTouchStart = true;
    /// <summary>
    /// true为点击UI
    /// </summary>
    public bool isTouchUI;

    public bool isTouchReset;

    /// <summary>
    /// Counts refresh presses since the last clear and equals the id of the newest record.
    /// </summary>
    public int refreshCount = 0;

    /// <summary>
    /// 点击Logo
    /// </summary>
    private bool isShowLogo = true;
    private float logoTimer = 0;

    /// <summary>
    /// 0 is idle, 1 means two tracking calls are pending on consecutive frames, and 2 means one is
    /// pending.
    /// </summary>
    private int marklessState = 0;//更新平面

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        timeCountArr = new List<timeCount>();
        Location = GameObject.Find("Location");
        Btn_reset = GameObject.Find("Refresh");
        this.Model = GameObject.Find("ARModel");
        Btn_reset.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnReset();
        });
        Model.SetActive(false);
        Btn_reset.SetActive(false);

    }


    /// <summary>
    /// Needs Start to have run first, because timeCountArr and Location are only set there.
    /// </summary>
    public void ResetInit()
    {
        refreshCount = 0;
        timeCountArr.Clear();
        Location.SetActive(true);
        Btn_reset.SetActive(false);
        isTouchStart = true;
    }

    private void OnReset()
    {
        isTouchReset = true;
        refreshCount += 1;
        timeCount record = new timeCount();
        record.id = refreshCount;
        record.time = DateTime.Now;
        timeCountArr.Add(record);
        if (refreshCount >= 3)
        {
            // Compares the newest press with the one two before it. Presses at 0, 4 and 8 s give 8
            // s, which is under 10, so the view resets. Presses at 0, 6 and 12 s give 12 s, so
            // tracking restarts and the count keeps growing.
            if ((timeCountArr[timeCountArr.Count - 1].time - timeCountArr[timeCountArr.Count - 3].time).TotalSeconds < 10)
            {
                refreshCount = 0;
                timeCountArr.Clear();
                Location.SetActive(true);
                Btn_reset.SetActive(false);
                Model.SetActive(false);
                isTouchStart = true;
            }
            else
            {
                marklessState = 1;
            }
        }
        else
        {
            marklessState = 1;
        }



    }

    private void OnStartMarkless()
    {
        Btn_reset.SetActive(true);
        Location.SetActive(false);
        Model.SetActive(true);
        // The very first start queues one tracking call, and later starts queue two.
        if (isFirstTouch)
        {
            isFirstTouch = false;
            marklessState = 2;
        }
        else
        {
            marklessState = 1;
        }

    }

    List<timeCount> timeCountArr;



    bool isFirstTouch = true;
    private bool IsPointerOverUIObject()
    {
        //使用这个方式来判断当前触摸是否在UI上  
        PointerEventData eventDataCurrentPosition = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);

        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // Any UI element hit by any raycaster counts, not only buttons.
        return  results.Count > 0;

    }
    void Update()
    {
        if (marklessState != 0)
        {
            if (marklessState == 1)
            {
                VoidAR.GetInstance().startMarkerlessTracking();
                marklessState = 2;
            }
            else if (marklessState == 2)
            {
                VoidAR.GetInstance().startMarkerlessTracking();
                marklessState = 0;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The start is triggered by a press that lands on UI, not by a press on the scene.
            if (IsPointerOverUIObject())
            {
                isTouchUI = true;
                if (isTouchStart)
                {
                    isTouchStart = false;
                    OnStartMarkless();
                }
            }
            else
            {
                isTouchUI = false;
            }
        }
    }
}

/// <summary>
/// Record of one refresh press: id is refreshCount after the press, and time is local DateTime.Now.
/// </summary>
[Serializable]
public class timeCount
{
    public int id;
    public DateTime time;
}
