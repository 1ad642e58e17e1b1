/*
 * One letter group: holds the bookmarks filed under First and one element per bookmark, created as
 * children of the group's transform. BookMarkUIManager adds, removes and empties them, and reads
 * the group's height to compute scroll offsets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookMarksNode : MonoBehaviour
{
    public Text Label;
    public string First;
    public List<ydjp_bookmark> bookmarks = new List<ydjp_bookmark>();
    public List<BookMarkUIElement> ChildList = new List<BookMarkUIElement>();
    public GameObject T_instance;
    public void CreateNodeChild(ydjp_bookmark t)
    {
        // Contains compares references, as ydjp_bookmark does not override Equals, so only the
        // same object is refused; an equal copy is added.
        if (bookmarks.Contains(t))
        {
            UnityEngine.Debug.LogError("重复创建: " + JsonUtility.ToJson(t));
            return;
        }
        UnityEngine.Debug.Log("创建: " + Newtonsoft.Json.JsonConvert.SerializeObject(t));
        print(t.appid);

        bookmarks.Add(t);
        BookMarkUIElement bookMark = Instantiate(T_instance, transform).GetComponent<BookMarkUIElement>();
        // The newest element is placed before the group's other children.
        bookMark.transform.SetAsFirstSibling();
        bookMark.InitBookMark(t);
        ChildList.Add(bookMark);
    }
    /// <summary>
    /// bookmarks and ChildList both remove by reference. The GameObject is not
    /// destroyed here; BookMarkUIElement destroys itself.
    /// </summary>
    public void RemoveChild(ydjp_bookmark t)
    {
        bookmarks.Remove(t);
        for (int i = 0; i < ChildList.Count; i++)
        {
            if (ChildList[i].bookmark == t)
            {
                ChildList.Remove(ChildList[i]);
            }
        }
    }

    /// <summary>
    /// Empties the group, so a new sync does not add its bookmarks twice.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < ChildList.Count; i++)
        {
            // An element that has already destroyed itself compares equal to null through Unity's
            // overloaded ==, so it is skipped.
            if (ChildList[i] != null)
            {
                Destroy(ChildList[i].gameObject);
            }
        }
        ChildList.Clear();
        bookmarks.Clear();
    }

    public float GetNodelItemHeight()
    {
        return GetComponent<RectTransform>().rect.height;
    }
}
