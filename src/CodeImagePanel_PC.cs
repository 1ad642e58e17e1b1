/*
 * Shows a captcha image and, once the user types its answer, asks the server to text a
 * registration code to the phone number held in the panel's state. The image URL and the check
 * request share one uuid, which the refresh button replaces before reloading the image. On success
 * the panel pops and passes ("isShowTime", "true") to the panel beneath.
 */
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;

public class CodeImagePanel_PC : BasePanel
{
    #region Parameters
    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button BackBtn;
    public Image CheckCodeImg;
    public Button CheckCodeBtn;
    public InputField CodeInput;
    public Button Enter;

    private string ImgUrl;

    string uuid;
    #endregion

    private void Awake()
    {
        // Created once here; OnEnter reloads whatever ImgUrl the last refresh left, so reopening
        // the panel keeps the same uuid.
        uuid = System.Guid.NewGuid().ToString("N");
        ImgUrl = HttpHelper.base_url_jiepou + "appCaptcha?uuid=" + uuid;
        CheckCodeBtn.onClick.AddListener(() => {
            uuid = System.Guid.NewGuid().ToString("N");
            ChangeImage(ImgUrl = HttpHelper.base_url_jiepou + "appCaptcha?uuid=" + uuid);

        });
        Enter.onClick.AddListener(OnEnterClick);
        BackBtn.onClick.AddListener(BackRegistPanel);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        //将验证码输入框清空
        CodeInput.text = "";
        ChangeImage(ImgUrl);
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    /// <param name="url"></param>
    public void ChangeImage(string url)
    {
        Debug.LogError("img url :" + url);
        StartCoroutine(Zalmelio_DirFiles.DownloadImage(url, (tex) =>
        {
            // The pivot Vector2.zero puts the sprite's origin at its bottom-left corner.
            CheckCodeImg.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }));

    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <param name="tell"></param>
    private void sendCode(string tell, string uuid, string code)
    {
        JSONNode vJSONNode = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "v1/app/member/getCodeAndCheckCapt?" + "tellAndEmail=" + System.Uri.EscapeDataString(tell) + "&uuid=" + System.Uri.EscapeDataString(uuid) + "&captchaCode=" + System.Uri.EscapeDataString(code) + "&option=register"));
        if (vJSONNode["code"] == 0)
        {
            ToastManager.GetInstance().CreatToast("验证码发送成功");
            UIManager.Instance.PopPanel(("isShowTime", "true"));
        }
        else
        {
            Debug.LogError(vJSONNode.ToString());
            ToastManager.GetInstance().CreatToast(vJSONNode["msg"].ToString());
        }

    }
    /// <summary>
    /// 截取验证码
    /// </summary>
    public void OnChangeView(InputField input)
    {
        // Any text of six or more characters is cut to its first five, so "123456" becomes
        // "12345".
        if (input.text.Length >= 6)
        {
            input.text = input.text.Substring(0, 5);
        }

    }

    private void OnEnterClick()
    {
        // Sends the stored UserName state value, the uuid behind the image currently shown, and
        // the typed answer.
        sendCode(GetState("UserName").ToString(), uuid, CodeInput.text);
    }

    /// <summary>
    /// 修改图形验证码后退到上一面板
    /// </summary>
    private void BackRegistPanel()
    {
        UIManager.Instance.PopPanel();
    }
}
