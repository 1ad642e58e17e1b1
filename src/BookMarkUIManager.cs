/*
 * Builds and keeps the bookmark list panel: one group per entry of nodeNames, each with a matching
 * index item, filled with bookmarks sorted by the letter GetFirstPY gives for their names.
 * BookMarkManager feeds it on sync (InitNodeManager), after a save (Create_T) and on rename
 * (ChangeNodel), and elements call DeleteItem. Each of these ends in RefrashNode. Edit mode is
 * shared state spread over three buttons plus the delete widget on each non-fixed element.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Repository;
using UnityEngine.UI;
using System.Linq;
using ZalmelioCommon;
using Newtonsoft.Json;

public class BookMarkUIManager : MonoBehaviour
{
    public static BookMarkUIManager instance;
    public GameObject MainUICanvas;
    public GameObject MainBookMarkUI;
    public Transform MainMarkParent;
    public GameObject Bookmarks;
    public GameObject Bookmark;
    public Transform RightItemParent;
    public GameObject RightItem;
    public RectTransform gridFrame;
    public RectTransform contentFrame;
    public GameObject EditorComplieSprite;
    public GameObject EditorSprite;
    public GameObject AddBookmarkSprite;
    public Transform BookmarkParent;

    /// <summary>
    /// ex first:A  List<ydjp_bookmark> 
    /// </summary>
    List<BookMarksNode> nodeMarkGroup=new List<BookMarksNode>();
    /// <summary>
    /// Parallel to nodeMarkGroup: index i of both lists belongs to nodeNames[i], which RefrashNode
    /// relies on.
    /// </summary>
    List<RightItem> rightItemList = new List<RightItem>();
    /// <summary>
    /// "#" comes first and collects names whose letter is not A to Z; at index 0 it also sits at
    /// the top of the scroll view.
    /// </summary>
    string[] nodeNames = { "#", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};
    public List<string> BookmarkEditorProtect = new List<string>();

    private void Awake()
    {
        instance = this;
        InitBookmarkUI();
    }

    /// <summary>
    /// 打开书签面板
    /// </summary>
    public void OpenBookmarkUI()
    {
        MainBookMarkUI.SetActive(true);
        CameraSynchronization.instance.SetLittleMapState(false);
    }
    /// <summary>
    /// 关闭书签面板
    /// </summary>
    public void Back()
    {
        MainBookMarkUI.SetActive(false);
        // Passing true leaves edit mode, so delete widgets are not left open when the panel
        // returns.
        ExitEditorModel(true);
        CameraSynchronization.instance.SetLittleMapState(true);
    }
    /// <summary>
    /// 打开关闭截图面板
    /// </summary>
    /// <param name="active"></param>
    public void SetShotScreenActic(bool active)
    {
        // Hidden while AddOneBookmarkToDb captures the screen so the capture holds no panel; its
        // callback shows it again.
        MainUICanvas.SetActive(active);
        if (active)
        {
            OpenBookmarkUI();
        }
        else
        {
            Back();
        }
    }
    /// <summary>
    /// 添加书签
    /// </summary>
    public void Add()
    {
        StartCoroutine(BookMarkManager.instance.AddOneBookmarkToDb());
    }

    /// <summary>
    /// 删除书签
    /// </summary>
    public void Delete()
    {
        // Enters edit mode: the complete button replaces add and edit, and non-fixed elements show
        // their delete widget.
        AddBookmarkSprite.SetActive(false);
        EditorSprite.SetActive(false);
        EditorComplieSprite.SetActive(true);
        OperaEditorBookmark(true);
    }

    public void InitBookmarkUI()
    {
        for (int i = 0; i < nodeNames.Length; i++)
        {
            BookMarksNode node = Instantiate(Bookmarks, MainMarkParent).GetComponent<BookMarksNode>();
            node.Label.text = "\r\n    " +nodeNames[i];
            node.First = nodeNames[i];
            nodeMarkGroup.Add(node);

            RightItem rightitem = Instantiate(RightItem, RightItemParent).GetComponent<RightItem>();
            rightitem.label.text = nodeNames[i];
            rightItemList.Add(rightitem);
        }
    }

    public void InitNodeManager(ydjp_bookmark[] t_list)
    {
        print("书签初始化分类");
        for (int i = 0; i < nodeMarkGroup.Count; i++)
        {
            nodeMarkGroup[i].Clear();
        }
        for (int i = 0; i < t_list.Length; i++)
        {
            // Example: if GetFirstPY yields "b", first is "B"; a result such as "3" is not in
            // nodeNames and falls back to "#".
            string first = ("" + Zalmelio_DirFiles.GetFirstPY(t_list[i].name)).ToUpper();

            if (nodeNames.Contains(first))
            {
                t_list[i].first = ("" + Zalmelio_DirFiles.GetFirstPY(t_list[i].name)).ToUpper();
            }
            else
            {
                t_list[i].first = "#";
            }
        }

        for (int i = 0; i < t_list.Length; i++)
        {
            for (int j = 0; j < nodeMarkGroup.Count; j++)
            {
                if (nodeMarkGroup[j].First == t_list[i].first)
                {
                    nodeMarkGroup[j].CreateNodeChild(t_list[i]);
                    print("cretate " + JsonConvert.SerializeObject(t_list[i]));
                    break;
                }
            }
        }

        RefrashNode();
        print("load mark ui down");

    }

    public void RefrashNode()
    {
        print("refash");
        for (int i = 0; i < nodeMarkGroup.Count; i++)
        {
            nodeMarkGroup[i].gameObject.SetActive(nodeMarkGroup[i].bookmarks.Count != 0);
            rightItemList[i].gameObject.SetActive(nodeMarkGroup[i].bookmarks.Count != 0);
        }
    }

    public void DeleteItem(ydjp_bookmark t)
    {
        // A null bookmark removes nothing but still refreshes. The match uses t.first, so t must
        // still carry the letter it was filed under.
        if (t != null)
        {
            for (int i = 0; i < nodeMarkGroup.Count; i++)
            {
                if (nodeMarkGroup[i].First == t.first)
                {
                    nodeMarkGroup[i].RemoveChild(t);
                }
            }
        }
        RefrashNode();
    }

    public void Create_T(ydjp_bookmark t)
    {
        // "#" is group 0, so SetScrollViewPosition sums nothing and the list scrolls to the top.
        SetScrollViewPosition("#");
        t.first = ("" + Zalmelio_DirFiles.GetFirstPY(t.name)).ToUpper();
        if (!nodeNames.Contains(t.first))
        {
            t.first = "#";
        }

        for (int i = 0; i < nodeMarkGroup.Count; i++)
        {
            if (nodeMarkGroup[i].First == t.first)
            {
                nodeMarkGroup[i].CreateNodeChild(t);
            }
        }

        RefrashNode();
    }

    public void ChangeNodel(ydjp_bookmark oldData, ydjp_bookmark newData)
    {
        DeleteItem(oldData);
        Create_T(newData);
        // Scrolls to the group the renamed bookmark now sits in, after Create_T has scrolled to
        // the top.
        SetScrollViewPosition(newData.first);
    }

    public void SetScrollViewPosition(string first)
    {
        // The offset is the summed height of each non-empty group above the target; hidden groups
        // add nothing. Example: "#" empty, "A" 300 high, "B" 200 high, target "C" gives 500, and
        // with a 900 grid and a 600 frame the clamp cuts it to 300. A letter that is not found
        // sums all groups, so the list goes to its end.
        float pos_y = 0;
        for (int i = 0; i < nodeMarkGroup.Count; i++)
        {
            if (nodeMarkGroup[i].First == first)
            {
                break;
            }

            if (nodeMarkGroup[i].bookmarks.Count != 0)
            {
                pos_y += nodeMarkGroup[i].GetNodelItemHeight();
            }
        }

        // Max(0, ...) keeps the range valid when the grid is shorter than the frame, pinning the
        // offset at 0.
        pos_y = Mathf.Clamp(pos_y, 0, Mathf.Max(0, gridFrame.rect.height - contentFrame.rect.height));

        gridFrame.anchoredPosition = new Vector2(gridFrame.anchoredPosition.x, pos_y);
    }

    void OperaEditorBookmark(bool isOpen)
    {
        // GetComponentsInChildren without includeInactive returns only active elements, so tiles
        // in hidden groups are not touched.
        BookMarkUIElement[] books = BookmarkParent.GetComponentsInChildren<BookMarkUIElement>();
        print(books.Length);
        for (int i = 0; i < books.Length; i++)
        {
            if (!books[i].is_fix)
            {
                books[i].OpenDeleteUI(isOpen);
            }
        }
        Debug.Log("进入编辑模式，可删除图片");
    }


    public void EditorBookmarkList()
    {
        // Toggles edit mode: a visible complete button means edit mode is on, so this call turns
        // it off, and the other way round.
        bool is_open = EditorComplieSprite.activeSelf;
        PublicTools.ShowOneObject(EditorSprite, EditorComplieSprite, is_open);
        AddBookmarkSprite.SetActive(is_open);

        BookMarkUIElement[] books = BookmarkParent.GetComponentsInChildren<BookMarkUIElement>();
        for (int i = 0; i < books.Length; i++)
        {
            if (!books[i].is_fix)
            {
                books[i].OpenDeleteUI(!is_open);
            }
            Debug.Log("进入编辑模式，可删除图片");
        }
    }

    public void ExitEditorModel(bool isDone)
    {
        // true restores the add and edit buttons and hides delete widgets; false gives the
        // edit-mode state.
        PublicTools.ShowOneObject(EditorSprite, EditorComplieSprite, isDone);
        AddBookmarkSprite.SetActive(isDone);
        BookMarkUIElement[] books = BookmarkParent.GetComponentsInChildren<BookMarkUIElement>();
        for (int i = 0; i < books.Length; i++)
        {
            if (!books[i].is_fix)
            {
                books[i].OpenDeleteUI(!isDone);
            }
        }
    }

    public void CompleteDeleteBookmarkList()
    {
        AddBookmarkSprite.SetActive(true);
        EditorSprite.SetActive(true);
        EditorComplieSprite.SetActive(false);
        OperaEditorBookmark(false);
    }

    struct NodeMarkGroup
    {
        public string first;
        public List<ydjp_bookmark> bookmarks;
    }
}
