/*
 * Drives one right-side menu entry: an add toggle, a select toggle, a main picture and an expand
 * animation. InitBtn resets both toggles and sets the picture. ClickControllBtn raises the frame
 * setting when it is low, copies sprites from child 1 into bg and fill, hides child 1's inner
 * image and plays the animation. ConsoleBtn shows that image again and hides the animation object.
 * Each sprite array uses index 0 for off and 1 for on, so it needs at least two entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class JLRightMenuUICtrl : MonoBehaviour
{
    private bool isShowAddBtn;

    public GameObject uiAnimationCtrl;
    float timeer=0;

    public Image bg;

    public Image fill;

    /// <summary>
    /// 添加按钮
    /// </summary>
    public Button addBut;

    /// <summary>
    /// 选择按钮
    /// </summary>
    public Button selectBtu;

    /// <summary>
    /// 额外控制按钮的按钮图片
    /// </summary>
    public Sprite[] addButSprite;
    public Sprite[] selectButSprite;

    /// <summary>
    /// 额外的选项按钮的图片
    /// </summary>
    public Image addImage;
    public Image selectImage;

    /// <summary>
    /// 主按钮
    /// </summary>
    public Image picImage;

    bool isAdd=false;//额外按钮的状态
    bool isSelect=false;//选择按钮的状态

    /// <summary>
    /// Holds the frame flag sampled at the last click.
    /// </summary>
    private bool ishigh = true;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 点击添加按钮
    /// </summary>
    public void clickAddBtn()
    {
        isAdd = !isAdd;
        if (isAdd)
        {
            addImage.sprite = addButSprite[1];
        }
        else
        {
            addImage.sprite = addButSprite[0];
        }
    }

    /// <summary>
    /// 点击选择按钮
    /// </summary>
    public void clickSelectBtn()
    {
        isSelect = !isSelect;
          if (isSelect)
        {
            // Turning select on also forces add on, so starting with both off, one select click
            // leaves both on. Turning select off leaves add unchanged.
            if (!isAdd)
            {
                isAdd = !isAdd;
                addImage.sprite = addButSprite[1];
            }
            selectImage.sprite = selectButSprite[1];
        }
        else
        {
            selectImage.sprite = selectButSprite[0];
        }
    }

    /// <summary>
    /// 初始化该操作栏
    /// </summary>
    /// <param name="img">设置的图片</param>
    public void InitBtn(Sprite img)
    {
        // An entry that is re-initialised always starts with both toggles off.
        isAdd = false;
        isSelect = false;
        addImage.sprite = addButSprite[0];
        selectImage.sprite = selectButSprite[0];
        picImage.sprite = img;
    }

    /// <summary>
    /// 点击该模块的内容响应
    /// </summary>
    public void ClickControllBtn()
    {
        ishigh = PublicTools.isHighFrame;
        if (!ishigh)
        {
            PublicTools.SetFrame(true);
            timeer = 0;
        }
        isShowAddBtn = !isShowAddBtn;
        uiAnimationCtrl.SetActive(true);
        uiAnimationCtrl.GetComponent<Animation>().Play();
        // bg is read before the inner image is disabled. Disabling an Image keeps its sprite, so
        // the read repeated below returns the same sprite.
        bg.sprite=transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
        transform.GetChild(1).GetChild(1).GetComponent<Image>().enabled = false;
        fill.sprite = transform.GetChild(1).GetComponent<Image>().sprite;
        uiAnimationCtrl.GetComponent<Animation>().Play();
        bg.sprite=transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite;
    }

    public void ConsoleBtn()
    {
        // Undoes the hide done by ClickControllBtn, and does nothing visible on an entry that is
        // already closed.
        transform.GetChild(1).GetChild(1).GetComponent<Image>().enabled = true;
        isShowAddBtn = false;
        uiAnimationCtrl.SetActive(false);
    }
}
