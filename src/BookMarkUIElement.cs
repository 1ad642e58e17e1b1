/*
 * Drives one bookmark tile: InitBookMark fills it from a ydjp_bookmark, ReadBookMark restores the
 * saved shot, and Delete or a rename hands the record to BookMarkManager and then destroys the
 * tile. A rename is requested with an OpenInputField message through UnityMessageManager, and the
 * new name comes back through GetNameEvent. BookMarkManager then builds a replacement tile under
 * the group for the new name, which is why this one destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using ZalmelioCommon;

public class BookMarkUIElement : MonoBehaviour
{
    public ydjp_bookmark bookmark;
    public bool is_fix;
    public Image Pre_image;
    public InputField nameText;
    public Button renameBtn;
    public Text rename_txt;
    public GameObject WriteIcon;
    public RawImage rawimage;
    public string time_key;
    public GameObject delete;
    public Button thisBtn;
    // The handler of the element whose name input was opened last; a cancelled input sends no name.
    static UnityMessageManager.MessageDelegate waitingName;
    public void InitBookMark(ydjp_bookmark bookmark)
    {
        this.bookmark = bookmark;
        // Type "0" marks a fixed bookmark: it shows the preview badge, cannot be renamed, and gets
        // no delete widget in edit mode.
        is_fix = bookmark.type == "0";
        Pre_image.gameObject.SetActive(is_fix);
        nameText.gameObject.SetActive(false);
        renameBtn.gameObject.SetActive(true);
        renameBtn.interactable = !is_fix;
        rename_txt.text = bookmark.name;
        WriteIcon.SetActive(!is_fix);

        // Type "1" carries its icon inline as the string CompressPNG made. Any other type loads a
        // jpg named by its id from disk, and LoadImage replaces the 270x480 placeholder size with
        // the image's own.
        if (bookmark.type=="1")
        {
            rawimage.texture = Zalmelio_DirFiles.Base64ToImg(bookmark.icon);
        }
        else
        {
            Texture2D texture = new Texture2D(270, 480);
            texture.LoadImage(System.IO.File.ReadAllBytes(PublicData.instance.filePath + "fix_bookmark_img/"+bookmark.id+".jpg"));
            rawimage.texture = texture;
        }

        time_key = bookmark.add_time;
    }

    public void ReadBookMark()
    {
        // mark holds the JSON from SaveShot, or the text downloaded during a sync.
        allMark getMark = JsonConvert.DeserializeObject<allMark>(bookmark.mark);
        ShotManager.instance.RevertShot(getMark);
        BookMarkUIManager.instance.MainBookMarkUI.SetActive(false);
    }
    public void Delete()
    {
        BookMarkManager.instance.DeleteDbMark(bookmark);
        BookMarkUIManager.instance.DeleteItem(bookmark);
        // Unsubscribed so that a pending rename cannot reach this destroyed tile.
        UnityMessageManager.Instance.GetNameEvent -= ChangeName;
        DestroyObject(gameObject);
    }
    public void ChangeName(string new_name)
    {
        rename_txt.text = new_name;
        BookMarkManager.instance.UpdateLocalBookmark(bookmark, new_name);
        // UpdateLocalBookmark has already built a replacement tile through ChangeNodel, so this
        // one goes.
        DestroyObject(gameObject);
        UnityMessageManager.Instance.GetNameEvent -= ChangeName;
    }
    //打开输入法改名
    public void OpenInputInReact()
    {
        // This is paired with the -= in ChangeName. The handler of an input opened before and
        // cancelled is taken off first, so only this element gets the name, once.
        UnityMessageManager.Instance.GetNameEvent -= waitingName;
        waitingName = ChangeName;
        UnityMessageManager.Instance.GetNameEvent += waitingName;
        UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.OpenInputField, "");
    }
    
    public void ChangeName(InputField input)
    {
        BookMarkManager.instance.UpdateLocalBookmark(bookmark, input.text);
        DestroyObject(gameObject);
    }

    public void OpenDeleteUI(bool isopen)
    {
        delete.gameObject.SetActive(isopen);
        thisBtn.interactable = !isopen;
    }
}
