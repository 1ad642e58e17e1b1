/*
 * Drives one menu tab. It loads two sprites, selected at index 0 and unselected at index 1, and
 * shows the label. A click runs the manager's callback and then marks the tab chosen.
 */
using System;
using ZalmelioCommon;
using UnityEngine;
using UnityEngine.UI;


public class MenuItemUI : MonoBehaviour
{
    public Button menuBtn;
    public Image menuSprite;
    public Sprite[] SP_array = new Sprite[2];
    public MenuItemData m_data;
    public GameObject ContentPanel;
    public string type;
    private Action<MenuItemUI> CallBack;
    public bool isChoosed;
    public void InitData(MenuItemData _data,Action<MenuItemUI> _CallBack)
    {
        m_data = _data;
        // Text tabs are selected as soon as they are set up.
        SetSprites(_data.select_icon_url,_data.res_fy_icon_url,"text" == m_data.type);
        type = m_data.type;
        SetText(_data.res_fy_name);
        CallBack = _CallBack;
    }

    public void SetSprites(string url_y, string url_n, bool isScelet)
    {
        // The two images load one after the other. If either fails, the rest is skipped and the
        // image keeps its current look. The final sprite follows isChoosed at the moment both have
        // loaded.
        StartCoroutine(Zalmelio_DirFiles.DownloadImage(url_y, (Texture2D tex) =>
        {
            if (tex == null)
            {
                return;
            }

            SP_array[0] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

            StartCoroutine(Zalmelio_DirFiles.DownloadImage(url_n, (Texture2D tex2) =>
            {
                if (tex2 == null)
                {
                    return;
                }

                SP_array[1] = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
                menuSprite.color = new Color(1, 1, 1, 1);
                menuSprite.sprite = SP_array[isChoosed ? 0 : 1];
            }));
        }));
        
        // Runs before the downloads finish, so the selected sprite slot may still be empty here.
        // The manager call shows this tab's panel and deselects the tabs already listed.
        if (isScelet)
        {
            EnableSprite();
            MenuItemManager.Instance.RefashMenuItemList(this);
        }
        else
        {
            ResetSprite();
        }
    }

    public void SetText(string text)
    {
        // The label must be a Text on the first child.
        transform.GetChild(0).GetComponent<Text>().text = text;
    }

    public void OnClick()
    {
        // The callback runs before EnableSprite; the manager's `RefashMenuItemList` has already
        // marked this tab chosen by then.
        CallBack(this);
        EnableSprite();
    }

    public void EnableSprite()
    {
        menuSprite.sprite = SP_array[0];
        isChoosed = true;
    }

    public void ResetSprite()
    {
        menuSprite.sprite = SP_array[1];
        isChoosed = false;
    }
}
