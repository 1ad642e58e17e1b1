/*
 * Controls one expandable right-menu entry: its add and reduce buttons, its open animation and the
 * sprite showing how many layers are revealed. State lives in RightMenuData. initLayerLevel fills
 * the list of layer ids from a comma-separated string, and initLayerNum maps a layer id to a
 * position in that list. The state helpers then pick the sprite and enable add or reduce at the
 * list's ends. Opening the menu raises the frame rate through PublicTools, and Update lowers it
 * again after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightMenuUIAnimation : MonoBehaviour
{
    public GameObject addBtnGameobject;
    public GameObject reduceBtnGameobject;

    public Button addBtn;
    public Button reduceBtn;

    public Image circleBg;
    public Image icon;
    public Image border;
    public Image bg;
    public Image fill;


    //当前右侧菜单的等级
    public RightMenuData RightMenuData;

    public bool isShowAddBtn = false;

    public GameObject uiAnimationCtrl;

    private bool ishigh= true;
    private float timeer ;

    public void ClickControllBtn()
    {
       // The frame rate is raised and the 1.5 second timer started only when the rate was not
       // already high; otherwise Update leaves the rate alone.
       ishigh = PublicTools.isHighFrame;
       if(!ishigh)
       {
           PublicTools.SetFrame(true);
           timeer = 0;
       }

        isShowAddBtn = !isShowAddBtn;
        uiAnimationCtrl.SetActive(true);
        uiAnimationCtrl.GetComponent<Animation>().Play();
        // bg copies the sprite of the second child's second child, and that image is then hidden
        // while the menu is open; ConsoleBtn shows it again.
        bg.sprite = this.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
        this.transform.GetChild(1).GetChild(1).GetComponent<Image>().enabled = false;
        fill.sprite = this.transform.GetChild(1).GetComponent<Image>().sprite;
        uiAnimationCtrl.GetComponent<Animation>().Play();
        bg.sprite = this.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
    }


    void Update()
    {
       if(!ishigh)
       {
           timeer += Time.deltaTime;
           if(timeer>=1.5f)
           {
            ishigh = true;
            timeer = 0;
           PublicTools.SetFrame(false);
           }
       }

    }

    public void resetrate()
    {
         PublicTools.SetFrame(false);
    }

    //消失按钮菜单
    public void ConsoleBtn()
    {
        this.transform.GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
        isShowAddBtn = false;
        uiAnimationCtrl.SetActive(false);
    }

    public void initLayerNum(int layerNo)
    {
        if (layerNo == 0)
        {
            RightMenuData.nowLayerNo = 0;
        }
        else
        {
            // The position is one-based: with the list 3,7,9 and layerNo 7, nowLayerNo becomes 2.
            // An id that is not in the list leaves nowLayerNo unchanged.
            for (int i = 0; i < RightMenuData.nowLayerDataList.Count; i++)
            {
                if (layerNo == RightMenuData.nowLayerDataList[i])
                {
                    RightMenuData.nowLayerNo = i + 1;
                }
            }
        }
        ChangeBtnState();
    }

    public void initLayerLevel(string level)
    {
        RightMenuData.nowLayerDataList.Clear();
        // A string such as "3,7,9" gives layerNO 3 and the list 3, 7, 9. A part that is not an
        // integer makes int.Parse throw after the list has already been cleared.
        string[] tempLevel = level.Split(',');
        RightMenuData.layerNO = tempLevel.Length;
        for (int i = 0; i < tempLevel.Length; i++)
        {
            RightMenuData.nowLayerDataList.Add(int.Parse(tempLevel[i]));
        }
    }


    //初始化菜单栏
    public void InitBtnChildren()
    {
        ChangeBtnState();

        // A fresh entry offers only add, and only when it has layers at all.
        if (RightMenuData.layerNO != 0)
        {
            addBtn.interactable = true;
        }
        else
        {
            addBtn.interactable = false;
        }

        reduceBtn.interactable = false;
    }

    public void ChangeChildrenBtnState()
    {
        ChangeBtnState();


        // Add is offered until every layer is shown and reduce while at least one is, so the
        // buttons keep nowLayerNo between 0 and layerNO.
        if (RightMenuData.nowLayerNo < RightMenuData.layerNO)
        {
            addBtn.interactable = true;
        }
        else
        {
            addBtn.interactable = false;
        }


        if (RightMenuData.nowLayerNo > 0)
        {
            reduceBtn.interactable = true;
        }
        else
        {
            reduceBtn.interactable = false;
        }
    }

    private void ChangeBtnState()
    {
        // layerNO picks the sprite array and nowLayerNo indexes into it, so each array needs
        // layerNO + 1 entries. A layerNO above 5 leaves the sprite as it was.
        switch (RightMenuData.layerNO)
        {
            case 0:
                this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.zeroScene[RightMenuData.nowLayerNo];
                break;
            case 1:
                this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.oneScene[RightMenuData.nowLayerNo];
                break;
            case 2:
                this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.twoScene[RightMenuData.nowLayerNo];
                break;
            case 3:
                this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.threeScene[RightMenuData.nowLayerNo];
                break;

            case 4:
                 this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fourScene[RightMenuData.nowLayerNo];
                break;

            case 5:
                 this.transform.GetChild(1).GetComponent<Image>().sprite = RightMenuUIcontroll.instance.fiveScene[RightMenuData.nowLayerNo];
                break;
        }

      bg.sprite = this.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
      fill.sprite =this.transform.GetChild(1).GetComponent<Image>().sprite; 
    }
}
