/*
 * Builds and manages the animation menu. CreateListViewMenuItem makes one
 * AnimationButtonMenuItemUI row per data entry, and clicking a row sends an open-animation
 * message. CreateMenuItem receives the JSON reply and inserts a panel of four sub-menus, a
 * description block and element buttons directly under the matching row, all in sibling order.
 * Every inserted object collects in ElementButtonList, which is handed to the row as its related
 * content so the row can collapse and expand them together. CurrentContent is the row that owns
 * the inserted objects; it is cleared before the next animation opens and closed on quit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnimationMenuItemManager : MonoBehaviour
{
    public static AnimationMenuItemManager Instance;
    public Transform MainListViewParent;

    public GameObject ButtonMenuItem;
    public GameObject MenuPanel;
    public Transform MenuContent;
    public GameObject MenuItem;
    public GameObject message;

    public GameObject ElementButton;

    List<Dictionary<string, object>> m_data;

    List<AnimationButtonMenuItemUI> ContentList = new List<AnimationButtonMenuItemUI>();

    List<AnimationMenuItemUI> AnimationMenuItemUIList = new List<AnimationMenuItemUI>();
    List<GameObject> ElementButtonList = new List<GameObject>();

    private AnimationButtonMenuItemUI CurrentContent;
    void Awake()
    {
        Instance = this;
    }

    public void CreateListViewMenuItem(List<Dictionary<string, object>> _data)
    {
        this.gameObject.SetActive(true);
        // Registers QuitAction as the back action while this menu is open.
        UIFunction_PC.instance.SetBackActionImmediate(QuitAction);//打开了退出界面，给返回绑定退出界面事件
        m_data = _data;
        foreach (var item in m_data)
        {
            AnimationButtonMenuItemUI info_menus = Instantiate(ButtonMenuItem, MainListViewParent).GetComponent<AnimationButtonMenuItemUI>();
            info_menus.gameObject.SetActive(true);
            // Each entry must contain title, icon_url and content keys, or the indexer throws.
            ButtonMenuItemData tempData = new ButtonMenuItemData(item["title"].ToString(), item["icon_url"].ToString(), item["content"].ToString());
            info_menus.InitData(tempData);
            info_menus.SetSprite();
            info_menus.InitData(() => {
                UIFunction_PC.instance.SetLoading(true);
                StartCoroutine(CreateAnimationUI(item["content"].ToString()));
            });

            ContentList.Add(info_menus);
        }
    }

    IEnumerator CreateAnimationUI(string content)
    {
        // Waits one frame after the loading flag is set before clearing the previous content and
        // sending the message.
        yield return null;
        if (CurrentContent != null)
            CurrentContent.Clear();
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.OpenMuscleAnimation, content);
        UIFunction_PC.instance.SetLoading(false);
    }
    public void CreateMenuItem(string msg)
    {
        JSONNode json = JSONNode.Parse(msg);
        AnimationMenuItemUIList.Clear();
        ElementButtonList.Clear();
        for (int i = 0; i < ContentList.Count; i++)
        {
            // A JSON string node's ToString includes its quotes, so they are stripped before
            // comparing, e.g. "\"abc\"" becomes abc.
            if (ContentList[i].animLabel.text == json["am_ch_name"].ToString().Replace("\"", ""))
            {
                int index = ContentList[i].transform.GetSiblingIndex();
                Transform content = Instantiate(MenuPanel, MainListViewParent).transform;
                content.gameObject.SetActive(true);
                // The panel goes right after the row; e.g. a row at index 3 puts the panel at 4
                // and the description at 5.
                content.SetSiblingIndex(++index);
                index = content.GetSiblingIndex();

                // The panel's first four AnimationMenuItemUI components, in hierarchy order, are
                // taken as the info, yd, xt and jk sub-menus.
                AnimationMenuItemUI[] menus = content.transform.GetComponentsInChildren<AnimationMenuItemUI>();
                AnimationMenuItemUI info_menus = menus[0];
                AnimationMenuItemUI yd_menus = menus[1];
                AnimationMenuItemUI xt_menus = menus[2];
                AnimationMenuItemUI jk_menus = menus[3];
                info_menus.InitData(
                    () =>
                    {
                        RefrashElementButton(info_menus);
                    }, CreateMessageButton((string)json["description"], MainListViewParent, ++index));

                yd_menus.InitData(
                    () =>
                    {
                        RefrashElementButton(yd_menus);
                    }, CreateElementButton((string)json["yuandong_rn_list"], MainListViewParent, index + ElementButtonList.Count));
                xt_menus.InitData(
                    () =>
                    {
                        RefrashElementButton(xt_menus);
                    }, CreateElementButton((string)json["xietong_rn_list"], MainListViewParent, index + ElementButtonList.Count));
                jk_menus.InitData(
                    () =>
                    {

                        RefrashElementButton(jk_menus);
                    }, CreateElementButton((string)json["jiekang_rn_list"], MainListViewParent, index + ElementButtonList.Count));

                AnimationMenuItemUIList.Add(info_menus);
                AnimationMenuItemUIList.Add(yd_menus);
                AnimationMenuItemUIList.Add(xt_menus);
                AnimationMenuItemUIList.Add(jk_menus);

                // The panel joins the list last, so the row toggles the panel together with every
                // description and button.
                ElementButtonList.Add(content.gameObject);

                ContentList[i].SetRelationContent(ElementButtonList);
                CurrentContent = ContentList[i];
            }
        }
    }

    void RefrashElementButton(AnimationMenuItemUI itemUi)
    {
        for (int j = 0; j < AnimationMenuItemUIList.Count(); j++)
        {
            // Shows only the clicked sub-menu's elements and hides the rest, then records the new
            // states in the row so collapsing and re-expanding keeps this selection.
            AnimationMenuItemUIList[j].SetElementActive(itemUi.Equals(AnimationMenuItemUIList[j]));
        }
        CurrentContent.RefrashRelationStage();
    }

    List<GameObject> CreateElementButton(string splitString, Transform content, int index)
    {
        List<GameObject> temp = new List<GameObject>();
        string[] SplitArray = splitString.Split(',');
        for (int i = 0; i < SplitArray.Length; i++)
        {
            if (SplitArray[i].Trim() == "")
                continue;
            GameObject ele_button = Instantiate(ElementButton, content);
            ele_button.transform.SetSiblingIndex(index++);
            // Each entry needs at least three '#'-separated parts: part 0 is the label and part 2
            // is both the object name and the message payload, e.g. a#b#c shows a and sends c.
            string[] info = SplitArray[i].Split('#');
            ele_button.transform.GetComponentInChildren<Text>().text = info[0];
            ele_button.transform.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        for (int j = 0; j < AnimationMenuItemUIList.Count(); j++)
                        {
                            // Hides every sub-menu's elements, including this button, before
                            // starting the animation.
                            AnimationMenuItemUIList[j].SetElementActive(false);
                        }

                        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.jrAnim, info[2]);

                    }
                );
            ele_button.name = info[2];
            // Buttons start hidden and appear only when their sub-menu is selected.
            ele_button.SetActive(false);
            temp.Add(ele_button);

        }
        ElementButtonList.AddRange(temp);
        return temp;
    }

    List<GameObject> CreateMessageButton(string splitString, Transform content, int index)
    {
        List<GameObject> temp = new List<GameObject>();
        GameObject backImage = GameObject.Instantiate(message, content);

        backImage.gameObject.SetActive(true);
        backImage.transform.SetSiblingIndex(index);
        backImage.GetComponentInChildren<Text>().text = splitString;
        RectTransform rtf = backImage.GetComponent<RectTransform>();
        // Height uses integer division, e.g. 95 characters gives 9*36+50 = 374.
        rtf.sizeDelta = new Vector2(rtf.sizeDelta.x, splitString.Length / 10 * 36 + 50);
        ElementButtonList.Add(backImage);
        temp.Add(backImage);
        return temp;

    }

    void QuitAction()
    {
        // Brings the previous menu back, then destroys the open content and every row.
        MenuItemManager.Instance.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
        if (CurrentContent != null)
            CurrentContent.Close();
        for (int i = 0; i < ContentList.Count; i++)
        {
            Destroy(ContentList[i].gameObject);
        }
        ContentList.Clear();
    }
}
