using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class JLSXUICtrl : MonoBehaviour
{
    /// <summary>
    /// 右侧菜单的图片列表
    /// </summary>
    public Sprite[] rightMenuPicList;

    /// <summary>
    /// 右侧菜单的预制体
    /// </summary>
    public GameObject rightMenuPrefab;

    /// <summary>
    /// 右侧菜单的父级物体
    /// </summary>
    public Transform rightMenuParent;

    public List<JLRightMenuUICtrl> jlRightMenuList =new List<JLRightMenuUICtrl>(); 

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Physics.Raycast only sees 3D colliders, so a press over the UI is left to its buttons. Any other
        // press that hits nothing, or hits an object not tagged RightMenu, closes every entry.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
             RaycastHit hit;
             if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag != "RightMenu")
                {
                    CloseALLRightMenuChildren();
                }
            }
             else{
                    CloseALLRightMenuChildren();
             }
            
        }
    }


    /// <summary>
    /// 初始右侧菜单列表
    /// </summary>
    public void InitRMPic(int picIndex)
    {
        // picIndex must be a valid index into rightMenuPicList. Each call appends a new entry, so
        // repeated calls with the same picIndex give duplicates.
        GameObject rmpic = Instantiate(rightMenuPrefab, rightMenuParent);
        JLRightMenuUICtrl jLRightMenu= rmpic.GetComponent<JLRightMenuUICtrl>();
        jlRightMenuList.Add(jLRightMenu);
        jLRightMenu.InitBtn(rightMenuPicList[picIndex]);
        // The lambda captures this entry, so each button toggles only its own menu.
        rmpic.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickControllBtn(jLRightMenu);
        }); 
    }

    /// <summary>
    /// 点击控制按钮的事件
    /// </summary>
    public void ClickControllBtn(JLRightMenuUICtrl entry)
    {
        // Without permission state 1 nothing opens. The current user state is sent to the host as
        // PermissionDenied instead.
        if(UserStateS.instance.GetState(1) == false)
        {
            JObject PermissionDenied = new JObject();
            PermissionDenied["PermissionDenied"] = UserStateS.instance.userState.ToString();
            Debug.Log(PermissionDenied.ToString());
                UnityMessageManager.Instance.SendMessageToRN(new UnityMessage
                {
                     name = "PermissionDenied",
                    data = PermissionDenied,
                    callBack = (data) =>
                    {
                        Debug.Log("message : " + data);
                    }
                });
            return;
        }


        // The open state is read before the others are closed. An active child 1/child 0 means the
        // entry is open.
        bool isActive = entry.transform.GetChild(1).GetChild(0).gameObject.activeSelf;
        foreach (var item in jlRightMenuList)
        {
            if (item != entry)
            {
                
                // Every other entry is closed and its button re-enabled, so at most one stays
                // open.
                item.transform.GetChild(1).GetComponent<Button>().enabled = true;
                item.ConsoleBtn();
            }
        }
        if(isActive==false)
        {
            entry.ClickControllBtn();
            
        }
        else{
            entry.ConsoleBtn();
        }
    }

    public void CloseALLRightMenuChildren()
    {
        foreach (var item in jlRightMenuList )
        {
            item.ConsoleBtn();
            item.transform.GetChild(1).GetComponent<Button>().enabled = true;
        }
    }
}
