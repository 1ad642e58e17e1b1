/*
 * Shows the signed-in user's profile and PC membership status on a panel, and switches between its
 * sub-panels for buying membership, activation codes, orders, partnership and about information.
 * OnEnter refreshes the membership data and then fills the profile and membership labels each time
 * the panel is entered. Start wires the buttons once, and every navigation button hides all
 * sub-panels through clear before showing its own. Logging out wipes all PlayerPrefs and sends the
 * UI back to the login panel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UI.PC.Tool;
using UnityEngine;
using UnityEngine.UI;
using ZalmelioCommon;
using dao.utils;

public class My_PC : BasePanel
{
    public BuyVip buyVip;
    public ActiveCode activeCode;
    public AboutUs aboutUs;
    public HeZuo heZuo;
    public MyOrder myOrder;
    public GameObject logoutIcon;
    public GameObject tuichuBtn;
    public GameObject cancelBtn;
    public GameObject logoutPanel;
    public GameObject VipPanel;
    public GameObject OrderBtn;
    public GameObject JihuoBtn;
    public GameObject HehuoBtn;
    public GameObject AboutBtn;

    public GameObject head;
    public GameObject nickname;
    public GameObject tell;
    public GameObject ExpireTime;
    public GameObject KaiTongBtnText;
    
    public void BackLastPage()
    {
        UIManager.Instance.PopPanel();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Runs before initVipInfo, so the membership lookup there reads data after this refresh.
        UserCombo.updateMemberCombo();
        Debug.Log("检测权限:------"+UserCombo.checkPCVIP()+";;;");
        initUserInfo();
        initVipInfo();
        // When the panel was opened with state "win" set to "vip", it jumps straight to the
        // purchase sub-panel.
        if ("vip".Equals(GetState("win"))) {
            clear();
            buyVip.BuyVipPanel.SetActive(true);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added here, not in OnEnter, so re-entering the panel does not stack
        // duplicate handlers.
        initBtn();
    }
    
    void initUserInfo()
    {
        // The member record is a JSON object stored in PlayerPrefs; an empty value means no saved
        // login, so only the nickname is replaced and the phone and avatar keep their previous
        // contents.
        string member = PlayerPrefs.GetString("member");
        Debug.Log("用户信息:---"+member);
        if (StringUtils.isNull(member)) {
            ToastManager.GetInstance().CreatToast("用户token过期! 请重新登录!");
            nickname.GetComponent<Text>().text = "请先登录账户";
            return;
        }
        // The Dictionary indexer below throws KeyNotFoundException if the stored JSON lacks
        // mbName, mbTell or mbHeadUrl.
        Dictionary<string, object> info = JsonConvert.DeserializeObject<Dictionary<string, object>>(member);
        nickname.GetComponent<Text>().text = info["mbName"].ToStr();
        tell.GetComponent<Text>().text = info["mbTell"].ToStr();
        StartCoroutine(Zalmelio_DirFiles.DownloadImage(info["mbHeadUrl"].ToStr(), (Texture2D tex2) => { 
            // The sprite covers the whole downloaded texture, with its pivot at the bottom-left
            // corner.
            head.GetComponent<Image>().sprite = Sprite.Create(tex2,
                new Rect(0, 0, tex2.width, tex2.height),
                Vector2.zero); }));
    }

    void initVipInfo()
    {
        Dictionary<string, object> pcVip = UserCombo.getComboItem(UserCombo.PC_VIP);
        // A null entry means no PC membership, so the button offers to open one instead of to
        // renew.
        if (pcVip != null) {
            Debug.Log("会员权限:-----"+pcVip);
            ExpireTime.GetComponent<Text>().text = "会员到期 "+pcVip["endTime"].ToStr();
            KaiTongBtnText.GetComponent<Text>().text = "立即续费";
        } else {
            KaiTongBtnText.GetComponent<Text>().text = "立即开通";
            ExpireTime.GetComponent<Text>().text = "未开通会员 立即开通";
        }
    }
    
    void initBtn()
    {
        VipPanel.GetComponent<Button>().onClick.AddListener(() =>
        {
            clear();
            buyVip.BuyVipPanel.SetActive(true);
        });
        JihuoBtn.GetComponent<Button>().onClick.AddListener((() =>
        {
            clear();
            activeCode.ActiveCodePanel.SetActive(true);
        }));
        AboutBtn.GetComponent<Button>().onClick.AddListener((() =>
        {
            clear();
            aboutUs.AboutUsPanel.SetActive(true);
        }));
        HehuoBtn.GetComponent<Button>().onClick.AddListener((() =>
        {
            clear();
            heZuo.HeZuoPanel.SetActive(true);
        }));
        OrderBtn.GetComponent<Button>().onClick.AddListener((() =>
        {
            clear();
            myOrder.MyOrderPanel.SetActive(true);
        }));
        logoutIcon.GetComponent<Button>().onClick.AddListener(() =>
        {
            logoutPanel.SetActive(true);
        });
        tuichuBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            logoutPanel.SetActive(false);
            // DeleteAll removes every stored preference, not only the member and token entries.
            PlayerPrefs.DeleteAll();
            UIManager.Instance.DisableAllPanel();
            UIManager.Instance.PushPanel("LoginViewPanel_PC");
        });
        cancelBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            logoutPanel.SetActive(false);
        });
    }

    public void clear()
    {
        // Hides all five sub-panels, which is why each navigation button shows exactly one at a
        // time.
        buyVip.BuyVipPanel.SetActive(false);
        activeCode.ActiveCodePanel.SetActive(false);
        aboutUs.AboutUsPanel.SetActive(false);
        heZuo.HeZuoPanel.SetActive(false);
        myOrder.MyOrderPanel.SetActive(false);
    }
    
}
