/*
 * Central controller for the row of right-side menu buttons, reached through a static instance. It
 * enables entries from outside commands passed as strings and opens one entry's menu while closing
 * the others. It also steps an entry's layer up or down, forwards that change to
 * RightMenuControll, and closes every menu when a press lands off the UI and off RightMenu-tagged
 * objects. Entry 1 differs from the others: its state lives in GugeViewChange rather than in layer
 * counts. The layers of all entries can be exported and restored as a comma-separated string.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using DB_Classes;
using dao;
using dao.impl;
using Newtonsoft.Json.Linq;


public class RightMenuUIcontroll : MonoBehaviour
{
    public Button[] rightButtonList;
    public Image[] rightButtonImgList;
    public RightMenuUIAnimation[] rightButtonParentList;
    public RightMenuControll rightMenuControll;

    public Sprite[] zeroScene;
    public Sprite[] oneScene;
    public Sprite[] twoScene;
    public Sprite[] threeScene;
    public Sprite[] fourScene;
    public Sprite[] fiveScene;

    public static RightMenuUIcontroll instance;

    public Sprite[] blackGround;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every button is made non-interactable and greyed out through PublicTools.
    /// </summary>
    public void DisabelALLButton()
    {
        for (int i = 0; i < rightButtonList.Length; i++)
        {
            rightButtonList[i].interactable = false;
            PublicTools.DisableBtnColor(rightButtonParentList[i].circleBg.gameObject, rightButtonParentList[i].icon.gameObject, rightButtonParentList[i].border.gameObject);
        }
    }

    public void InitRMUI(string buttonIndex, bool isshow)
    {

        // buttonIndex arrives as a string and is parsed on each use; it indexes rightButtonList
        // and rightButtonParentList alike, so the two arrays must line up.
        rightButtonList[int.Parse(buttonIndex)].interactable = isshow;
        if (isshow)
        {
            PublicTools.EnableBtnColor(rightButtonParentList[int.Parse(buttonIndex)].circleBg.gameObject, rightButtonParentList[int.Parse(buttonIndex)].icon.gameObject, rightButtonParentList[int.Parse(buttonIndex)].border.gameObject);
        }
        //根据是否为权限显示内容，按钮恢复初始点击状态
        if(int.Parse(buttonIndex)!=1){
            // Resetting to layer 0 also refreshes that entry's sprite through initLayerNum.
            rightButtonParentList[int.Parse(buttonIndex)].initLayerNum(0);
        }
    }

    public void InitRMUI(string buttonIndex, string layerNum, string layerLevel)
    {
        // Brackets are stripped so that "(3,7,9)" becomes "3,7,9" for initLayerLevel.
        layerLevel = layerLevel.Replace("(", "");
        layerLevel = layerLevel.Replace(")", "");
        rightButtonParentList[int.Parse(buttonIndex)].initLayerLevel(layerLevel);

        rightButtonList[int.Parse(buttonIndex)].interactable = true;
        PublicTools.EnableBtnColor(rightButtonParentList[int.Parse(buttonIndex)].circleBg.gameObject, rightButtonParentList[int.Parse(buttonIndex)].icon.gameObject, rightButtonParentList[int.Parse(buttonIndex)].border.gameObject);

        if (int.Parse(buttonIndex) != 1)
        {
            // layerNum is a layer id, not a position; initLayerNum turns it into one before the
            // buttons are refreshed.
            rightButtonParentList[int.Parse(buttonIndex)].initLayerNum(int.Parse(layerNum));
            rightButtonParentList[int.Parse(buttonIndex)].ChangeChildrenBtnState();
        }
        else
        {
            //恒轴网和右侧菜单都是1 ，这里传给网格文件参数1
            GugeViewChange.instance.ChangeState(1);
        }
    }

    //右侧大菜单按钮点击展开功能
    public void ClickControllBtn(RightMenuUIAnimation entry)
    {
        // Without permission 1 nothing opens; the user state is sent out through SendMessageToRN
        // as a PermissionDenied message instead.
        if(!(UserStateS.instance.GetState(1)))
        {
            JObject data = new JObject();
            data["PermissionDenied"] =  UserStateS.instance.userState.ToString();
            Debug.Log(data.ToString());
            UnityMessageManager.Instance.SendMessageToRN(new UnityMessage()
            {
                name = "PermissionDenied",
                data = data,
                callBack = msg => {
                    Debug.Log("message : " + msg);
                }
            });
            return;
        }


        // The active state of the first child of the entry's second child decides between opening
        // and closing, and it is read before the other entries are closed.
        bool isShow = entry.transform.GetChild(1).GetChild(0).gameObject.activeSelf;
        foreach (var item in rightButtonParentList)
        {
            if (item != entry)
            {
                // The Button on each other entry's second child is re-enabled before that entry is
                // closed.
                item.transform.GetChild(1).GetComponent<Button>().enabled = true;
                item.ConsoleBtn();
            }
        }

        if (!isShow)
        {
            entry.ClickControllBtn();
        }
        else
        {
            entry.ConsoleBtn();
        }
    }

    //点击其他按钮关闭所有右侧菜单
    public void CloseALLRightMenuChildren()
    {
        foreach (var item in rightButtonParentList)
        {
            item.ConsoleBtn();
            item.transform.GetChild(1).GetComponent<Button>().enabled = true;
        }
    }

    void Update()
    {
        // A press over the UI is left to its buttons, so an open menu's own button can close it.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1))//检测鼠标左键是否按下
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // A press on a RightMenu-tagged object keeps the menus open; any other hit, or no
                // hit at all, closes them all.
                if (hit.transform.tag == "RightMenu")
                {
                    return;
                }
                else
                {
                    CloseALLRightMenuChildren();
                }
            }
            else
            {
                CloseALLRightMenuChildren();
            }
        }
    }

    public void InitControllBtn()
    {
        // Entries 0 and 1 are skipped here and in the state strings below.
        for (int i = 2; i < rightButtonParentList.Length; i++)
        {
            rightButtonParentList[i].InitBtnChildren();
        }
    }

    private int index;

    //右侧菜单增加减少，点击
    public void ClickAddBtn(RightMenuUIAnimation entry)
    {
        index = 0;
        if(UIFunction.instance.ImageNoModel)
        {
            UIFunction.instance.ImageNoModel.SetActive(false);
        }
        
        // The record is saved before the layer changes, so it holds the state from before this
        // step.
        RecordManager.instance.SaveRecord();
        entry.RightMenuData.nowLayerNo++;
        entry.ChangeChildrenBtnState();
        rightMenuControll.ModelAdd(entry.RightMenuData);
    }

    public void ClickReduceBtn(RightMenuUIAnimation entry)
    {
        RecordManager.instance.SaveRecord();
        entry.RightMenuData.nowLayerNo--;
        // Unlike add, the models are reduced before the buttons refresh.
        rightMenuControll.ModelReduce(entry.RightMenuData);
        entry.ChangeChildrenBtnState();
        index = 0;
        //判断是否都减少到父级
        foreach (var item in rightButtonParentList)
        {
            // index counts the entries back at layer 0; when every entry is there and no orphans
            // remain, the no-model image is shown.
            if (item.GetComponent<RightMenuData>().nowLayerNo == 0)
            {
                index++;
            }
        }
        if (index == rightButtonList.Length && ModelControll.instance.orphanList.Count == 0)
        {
            UIFunction.instance.ImageNoModel.SetActive(true);
        }
    }


    public string GetInitRMState()
    {
        // Format: the grid state twice, then the layer of each entry from index 2 on; for example,
        // grid 1 with layers 2 and 0 gives "1,1,2,0".
        string resultStr = GugeViewChange.instance.num.ToString();
        resultStr += ",";
        resultStr += GugeViewChange.instance.num.ToString();
        for (int i = 2; i < rightButtonParentList.Length; i++)
        {
            resultStr += ",";
            resultStr += rightButtonParentList[i].RightMenuData.nowLayerNo.ToString();
        }
        Debug.Log(resultStr);
        return resultStr;
    }

    public string GetRMState()
    {
        string resultStr = GugeViewChange.instance.num.ToString();
        resultStr += ",";
        resultStr += GugeViewChange.instance.num.ToString();
        for (int i = 2; i < rightButtonParentList.Length; i++)
        {
            resultStr += ",";
            resultStr += rightButtonParentList[i].RightMenuData.nowLayerNo.ToString();
        }
        Debug.Log(resultStr);
        return resultStr;
    }

    public void ReciveRMState(string listState)
    {
        string[] tempState = listState.Split(',');
        // Only as many entries as both the string and the list hold are restored. The first field
        // is skipped, and the second sets the grid state.
        int length = Mathf.Min(tempState.Length, rightButtonParentList.Length);

        GugeViewChange.instance.ChangeState(int.Parse(tempState[1]));
        for (int i = 2; i < length; i++)
        {
            rightButtonParentList[i].RightMenuData.nowLayerNo = int.Parse(tempState[i]);
            rightButtonParentList[i].ChangeChildrenBtnState();
        }
    }
}
