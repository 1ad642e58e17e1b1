using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One menu button that shows a label, downloads its image once, and runs a stored action when
/// clicked.
/// </summary>
public class ButtonMenuItemUI : MonoBehaviour
{
    public Text show_label;
    public Image this_image;
    public Image play_image;
    public Button ClickBtn;

    ButtonMenuItemData m_Data;

    System.Action ClickAction;

    public string Url;

    public void InitData(ButtonMenuItemData _data, System.Action fun)
    {
        this.m_Data = _data;
        show_label.text = m_Data.text_str;
        this.ClickAction = fun;
    }


    public void InitData(ButtonMenuItemData _data, System.Action fun, bool video_play)
    {
        this.m_Data = _data;
        show_label.text = m_Data.text_str;
        this.ClickAction = fun;
        // Shows or hides the play icon.
        play_image.gameObject.SetActive(video_play);
    }

    public void SetSprite()
    {
        // An alpha below 1 means the image is not loaded yet; the download callback sets alpha to
        // 1, so later calls skip the download.
        if (this_image.color.a != 1)
        {
            this.Url = this.m_Data.iamge_url;
            StartCoroutine(ZalmelioCommon.Zalmelio_DirFiles.DownloadImage(this.m_Data.iamge_url, tex2 =>
            {
                this.this_image.sprite = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
                this.this_image.color = new Color(1, 1, 1, 1);
            }));
        }

    }

    public void OnClick()
    {
        // ClickAction must have been set by InitData, or this call throws.
        ClickAction();
        Debug.LogError("name");
    }


    public delegate void BindingButtonEvent();
}
