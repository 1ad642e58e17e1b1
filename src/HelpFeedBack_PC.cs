/*
 * Shows a help-and-feedback panel. On entry it downloads a list of help categories and builds one
 * entry per category, with a button per child topic. Each topic button opens its content either as
 * a web page in the embedded browser or as a video in the player. The feedback form checks its
 * text and phone number, posts them to the server, and clears the fields only when the server
 * answers with code 0. ChangePanel hides all four content areas before showing one, and OnExit
 * closes both the browser and the video UI.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using dao.utils;
using Newtonsoft.Json;
using UI.PC.Tool;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using ZalmelioCommon;
using Button = UnityEngine.UI.Button;
using JSON = Unity.UIWidgets.external.simplejson.JSON;

public class HelpFeedBack_PC : BasePanel
{
    public Button BackBtn;
    public Button FeedBtn;
    public Button AboutUsBtn;
    //反馈画面
    public GameObject FeedbackGameObject;
    //关于我们界面
    public GameObject AboutUsGameObject;
    //网页显示界面

    public BrowserController browserController;
    //视频显示界面
    public AVProVideoPlayerController VideoPlayerController;
    //反馈界面描述
    public InputField DescriptionField;
    //反馈界面电话号码
    public InputField PhoneNumField;
    //反馈界面询按钮
    public Button ConfirmButton;

    /// <summary>
    /// Template for top-level help entries: its Item is cloned under its Parent once per category,
    /// and each clone's own CreateItemData then supplies the template and parent for that
    /// category's child buttons.
    /// </summary>
    public CreateItemData MainHelpData;
    private void Awake()
    {
        BackBtn.onClick.AddListener(BackLastPanel);

        FeedBtn.onClick.AddListener(() => { ChangePanel(FeedbackGameObject); });
        ConfirmButton.onClick.AddListener(() =>
        {
            // The clearing callback runs only after a successful submit, so rejected or failed
            // input stays in the fields for correction.
            addMsg(DescriptionField.text, PhoneNumField.text, () =>
            {
                DescriptionField.text = "";
                PhoneNumField.text = "";
            });
        });
        AboutUsBtn.onClick.AddListener(() => { ChangePanel(AboutUsGameObject); });
    }

    private void ChangePanel(GameObject panel)
    {

        // Hides the feedback, about, browser and video areas, then shows the requested one;
        // passing null leaves all four hidden.
        var objs = new List<GameObject>();
        objs.Add(FeedbackGameObject);
        objs.Add(AboutUsGameObject);
        objs.Add(browserController.gameObject);
        objs.Add(VideoPlayerController.gameObject);
        objs.ForEach(item => { item.SetActive(false); });
        if (panel == null) {
        
            return;
        }

        panel.SetActive(true);
    }

    public void addMsg(string content, string tell, Action callback)
    {
        // Text shorter than 10 characters is rejected before any request is sent.
        if (StringUtils.isNull(content) || content.Length < 10)
        {
            ToastManager.GetInstance().CreatToast("请输入您的意见!(不少于10个字)");
            return;
        }

        string pattern = @"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$";
        var isMatch = new Regex(pattern).IsMatch(tell);
        // Input is refused only when it both fails the pattern and is not 11 characters long. So
        // "13812345678" passes on the pattern, any other 11-character text passes on its length,
        // and "12345" is refused.
        if (!isMatch && tell.Length != 11)
        {
            Debug.LogError("手机号格式错误，请重新输入！");
            ToastManager.GetInstance().CreatToast("手机号格式错误，请重新输入！");
            return;
        }

        // The form is sent as a JSON object with fixed platform and type fields and the device's
        // unique identifier from Unity's SystemInfo.
        Dictionary<string, string> postData = new Dictionary<string, string>
        {
            {"content", content},
            {"contact", tell},
            {"plat", "PC"},
            {"msgType", "public"},
            {"questionType", "PC问题反馈"},
            {"deviceInfo", SystemInfo.deviceUniqueIdentifier},
            {"model", ""},
            { "business",HttpHelper.business}

        };
        // HTTPJsonPost returns the response text directly, and SimpleJSON parses it before its
        // code is checked.
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "/ultimate/app/personalCenter/pushMsg",
            JsonConvert.SerializeObject(postData)));
        if (res["code"] == 0)
        {
            ToastManager.GetInstance().CreatToast("反馈提交成功!");
            callback?.Invoke();
        }
        else
        {
            ToastManager.GetInstance().CreatToast("反馈提交失败!");
            Debug.LogError("服务器开小差了");
        }
    }


    /// <summary>
    /// Entries created by CreateHelpItem, kept so the next rebuild can destroy them.
    /// </summary>
    private List<CreateItemData> HelpDatas = new List<CreateItemData>();

    public override void OnEnter()
    {
        base.OnEnter();
        // The list is fetched and rebuilt on every entry, and the browser is pointed at a default
        // help page.
        GetHelpItemList();
        browserController.SetWebUrl("http://docs.example/pcAnatomymaster/help/rdwt.html");
    }

    public void GetHelpItemList()
    {
        string url = HttpHelper.base_url_jiepou + "/ultimate/app/personalCenter/getHelpList?business=" + HttpHelper.business;
        Debug.LogError("url:" + url);
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(url));
        if (res["code"] == 0)
        {
            // The "list" node is turned back into JSON text and read by Newtonsoft, so each
            // category's values arrive as objects, with nested arrays such as "children" as JSON
            // tokens.
            List<Dictionary<string, object>> helpList =
                JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(res["list"].ToString());
            CreateHelpItemList(helpList);
        }
        else
        {
            Debug.LogError("GetHelpItemList error");
        }
    }


    //创建HelpItem
    public void CreateHelpItemList(List<Dictionary<string, object>> helpList)
    {
        // Clearing first keeps repeated entries to the panel from stacking duplicate rows.
        ClearHelpItem();
        for (int i = 0; i < helpList.Count; i++)
        {
            CreateHelpItem(helpList[i], i);
        }
    }

    //清空HelpItem
    private void ClearHelpItem()
    {
        for (int i = 0; i < HelpDatas.Count; i++)
        {
            Destroy(HelpDatas[i].gameObject);
        }
        HelpDatas.Clear();
    }

    private void CreateHelpItem(Dictionary<string, object> item, int index)
    {
        var tmpgo = Instantiate(MainHelpData.Item, MainHelpData.Parent);
        // The clone's CreateItemData holds its background, icon image and child template; the next
        // line alternates row backgrounds by index, with even rows getting the first colour.
        var itemData = tmpgo.GetComponent<CreateItemData>();
        //背景颜色
        itemData.ItemBg.color = index % 2 == 0 ? PublicTools.Color322Color("#081D2B") : PublicTools.Color322Color("#0F2C3F");

        // The icon loads in a coroutine, so the sprite is set after the row is already shown;
        // Vector2.zero puts the sprite pivot at its lower-left corner.
        StartCoroutine(Zalmelio_DirFiles.DownloadImage(item["icon"].ToString(), (tex2) => 
            {
                itemData.pic.sprite = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
            }));

        //解析content中的内容
       
        Debug.LogError(item["children"].ToString());
        // The children token is serialized back to text and deserialized into a list of
        // dictionaries, one per topic button.
        List<Dictionary<string, object>> contentData =JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(item["children"].ToString());
        if (contentData != null)
        {
            foreach (var child in contentData)
            {
                // Child buttons are activated explicitly after cloning; each listener captures its
                // own child, since a C# foreach variable is fresh per iteration.
                var itemMain = Instantiate(itemData.Item, itemData.Parent).GetComponent<Button>();

                itemMain.gameObject.SetActive(true);
                // After the label is set from title, the branch below sends "TEXT" items to the
                // browser and every other type to the video player, both using the content field.
                itemMain.GetComponentInChildren<Text>().text = child["title"].ToString();

                //判断类型
                if (child["type"].ToString() == "TEXT")
                {
                    //文本类型
                    //展示web页面
                    itemMain.GetComponent<Button>().onClick.AddListener((() =>
                    {
                        //显示网页
                        ChangePanel(browserController.gameObject);
                        Debug.LogError("show web page :" + child["content"]);
                        browserController.SetWebUrl(child["content"].ToString());
                    }));
                }
                else
                {
                    //视频类型
                    itemMain.GetComponent<Button>().onClick.AddListener((() =>
                    {
                        ChangePanel(VideoPlayerController.gameObject);
                        //显示视频
                        Debug.LogError("show web video :" + child["content"]);
                        VideoPlayerController.LoadVideo(child["content"].ToString(), true);
                    }));
                }
            }

            int itemCount = contentData.Count;
            var rect = itemData.transform.GetComponent<RectTransform>();
            // Height is 30 plus 30 per child plus 15 between children: 3 children give 30 + 30 +
            // 90 = 150, while 0 children give 15; unreadable children leave the height unchanged.
            int sizeY =30 + (15 * (itemCount - 1)) + itemCount * 30;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, sizeY);
        }
        else {
            Debug.LogError("error");
        }

        // The entry is activated and tracked even when its children could not be read.
        itemData.gameObject.SetActive(true);
        HelpDatas.Add(itemData);
    }

    public void BackLastPanel()
    {
        UIManager.Instance.PopPanel();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Both the video UI and the browser are closed whenever the panel is left, whichever one
        // was in use.
        VideoPlayerController.playui.Close();
        browserController.Close();
    }
}
