/*
 * Drives account registration: it checks the phone number, code and password fields, loads a list
 * of selectable identities from the server, and posts the registration with the chosen identity.
 * Pressing register validates the form and builds the identity list, and the confirm button in the
 * identity panel sends the request. Getting a code pushes a separate panel, and when this panel
 * resumes with the "isShowTime" state set to "true" a 60-second countdown locks the code button.
 * The selected identity travels through panel state under "Identity" from the selection handler to
 * the form builder.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using dao.utils;
using Newtonsoft.Json;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RegistPanel_PC : BasePanel
{
    /// <summary>
    /// Identity elements currently shown, keyed by identity id; rebuilt from scratch on each
    /// registration attempt.
    /// </summary>
    Dictionary<string, IdentityElement> infoDic=new Dictionary<string, IdentityElement>();
    public InputField UserName;    //手机号
    public InputField CheckCodePassword;  //验证码
    public InputField UserPassword;       //密码
    public InputField UserPassword2;      //确认密码
    public Button GetCodeBtn;             //获取验证码
    public Button RegBtn;                 //注册按钮
    public Button LoginBtn;               //登录按钮
    public GameObject IdentityPanel;      //身份选择面板
    public Transform IdentityParent;      //资质个性父类
    public GameObject IdentityElement;    //资质个性Prefab面板
    public Button IdentityEnter;           //身份选择确认按钮
    public Button BackBtn;
    private const int TimeData = 60;    // 60秒的倒计时
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Seconds left before the code button is enabled again.
    /// </summary>
    private int count_down;
    private Text Time_text;
    private void Awake()
    {
        // Used to block input while another panel is pushed on top; see OnPause and OnResume.
        canvasGroup = transform.GetComponent<CanvasGroup>();
        GetCodeBtn.onClick.AddListener(GetCheckCode);
        RegBtn.onClick.AddListener(() =>
        {
            if (!CheckMessage()) {
                return;
            }
                CreateRoleList();
        });
        IdentityEnter.onClick.AddListener(() =>
        {
            register();
        });
        BackBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel();
        });
        LoginBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.PopPanel();
        });
    }

    void ShowTimeEverySecond()
    {
        count_down = TimeData;
        GetCodeBtn.interactable = false;
        Time_text = GetCodeBtn.GetComponentInChildren<Text>();
        // The first tick runs immediately, so the label starts at 59 seconds rather than 60.
        InvokeRepeating("Time_count", 0, 1.0f);
    }

    void Time_count()
    {
        // After 60 ticks the count reaches 0, and the 61st tick stops the timer and restores the
        // button.
        if (count_down > 0) {
            count_down--;
            Time_text.text = count_down + "s 后重新获取";
            Time_text.transform.parent.gameObject.SetActive(true);
        } else {
            // CancelInvoke with no arguments stops every pending Invoke on this component, not
            // only Time_count.
            CancelInvoke();
            Time_text.text = "获取验证码";
            GetCodeBtn.interactable = true;
            count_down = TimeData;
        }
    }

    void ToLoginPanel()
    {
        UserName.text = "";
        CheckCodePassword.text = "";
        UserPassword.text = "";
        UserPassword2.text = "";
        UIManager.Instance.PopPanel();
    }

    public override void OnResume()
    {
        canvasGroup.interactable = true;
        // The countdown only starts when the resumed state holds exactly "true".
        if (!StringUtils.isNull(GetState("isShowTime")) && GetState("isShowTime").Equals("true")) {
            ShowTimeEverySecond();
        }

    }

    public override void OnPause()
    {
        canvasGroup.interactable = false;
    }

    public void SeePassword()
    {
        UserPassword.contentType = (UserPassword.contentType == InputField.ContentType.Password
            ? InputField.ContentType.Standard
            : InputField.ContentType.Password);
    }


    public void GetCheckCode()
    {
        // The pattern allows an optional leading 0 followed by one of the listed three-digit
        // prefixes and eight digits, e.g. "13812345678" matches as 138 plus 12345678.
        Regex regex = new Regex("^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
        // Input is rejected only when it both fails the pattern and is not 11 characters long, so
        // any 11-character text passes.
        if (!regex.IsMatch(UserName.text) && UserName.text.Length != 11) {
            Debug.LogError("手机号格式不对，请重新输入！");
            ToastManager.GetInstance().CreatToast("手机号格式不对，请重新输入！");
            return;
        }
        UIManager.Instance.PushPanel("CodeImagePanel_PC",("UserName", UserName.text));
    }


    bool CheckMessage()
    {
        // Checks run in order (empty number, number format, six-character code, password pattern,
        // matching confirmation) and stop at the first failure with a toast.
        if (UserName.text.Length == 0) {
            ToastManager.GetInstance().CreatToast("手机号不能为空");
            return false;
        }
        Regex regex = new Regex("^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
        if (!regex.IsMatch(UserName.text) && UserName.text.Length != 11) {
            Debug.LogError("手机号格式错误，请重新输入！");
            ToastManager.GetInstance().CreatToast("手机号格式错误，请重新输入！");
            return false;
        }
        if (CheckCodePassword.text.Length != 6) {
            ToastManager.GetInstance().CreatToast("验证码错误");
            return false;
        }
        // Allows 6 to 20 characters from digits, ASCII letters and ')'; e.g. "abc12" fails on
        // length, "abc123" passes.
        Regex passwordRegex = new Regex("^[0-9a-zA-Z)]{6,20}$");
        if (!passwordRegex.IsMatch(UserPassword.text)) {
            ToastManager.GetInstance().CreatToast("请输入6-12个字符的密码");
            return false;
        }
        if (!UserPassword2.text.Equals(UserPassword.text)) {
            ToastManager.GetInstance().CreatToast("两次密码不一致");
            return false;
        }
        return true;
    }

    public void CreateRoleList()
    {
        // Destroys elements from a previous attempt so repeated clicks do not duplicate the list.
        foreach (IdentityElement old in infoDic.Values) Destroy(old.gameObject);
        infoDic.Clear();
        // The GET is synchronous and blocks until the response is returned.
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "v1/app/member/getAllIdentity?state=enabled&business=anatomymaster"));
        // When the server answers with a non-zero code the identity panel still opens, but with no
        // entries.
        if (res["code"] == 0)
        {
            foreach (KeyValuePair<string, JSONNode> pair in res["List"])
            {
                var panelTemp = Instantiate(IdentityElement, IdentityParent, false).GetComponent<IdentityElement>();
                panelTemp.Id = (string)pair.Value["identityId"];
                panelTemp.Title = (string)pair.Value["identityTitle"];
                panelTemp.IsChoosed = false;
                panelTemp.GetComponentInChildren<Text>().text = panelTemp.Title;
                panelTemp.name = panelTemp.Id;
                panelTemp.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    RefrashChooseState(panelTemp);
                });
                panelTemp.gameObject.SetActive(true);
                // Add throws if the server returns the same identityId twice.
                infoDic.Add(panelTemp.Id, panelTemp);
            }
        }

        IdentityPanel.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Keeps a single selection: the clicked element's marker is shown, all others are hidden, and
    /// its id is stored for getRegFrom.
    /// </summary>
    void RefrashChooseState(IdentityElement info)
    {
        foreach (KeyValuePair<string, IdentityElement> item in infoDic)
        {
            if (info.Id == item.Key)
            {
                SetState("Identity", info.Id);
                info.obj.SetActive(true);
                Debug.LogError(info.Id);
            }
            else
            {
                item.Value.obj.SetActive(false);
            }
        }

    }

    //注册
    public  void register()
    {
        Dictionary<string, string> reg = getRegFrom();
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou+ "ultimate/app/member/register", JsonConvert.SerializeObject(reg)));
        // The identity panel closes whether registration succeeds or fails.
        IdentityPanel.gameObject.SetActive(false);
        if (res["code"] == 0)
        {
            // On success the panel is popped so the user returns to the previous panel to log in.
            UIManager.Instance.PopPanel();
            ToastManager.GetInstance().CreatToast("注册成功，去登录");
            Debug.LogError("注册成功");
        }
        else
        {
            ToastManager.GetInstance().CreatToast("注册失败，请检查信息");
            Debug.LogError("注册失败");
        }
    }
    
    public void cacheUser(JSONNode res)
    {
        PlayerPrefs.SetString("member", res["member"].ToString());
        PlayerPrefs.SetString("token", (string)res["token"]);
    }

   
    
    /// <summary>
    /// Builds the registration body from the form fields and fixed values; mbIdentity is whatever
    /// id RefrashChooseState last stored.
    /// </summary>
    public Dictionary<string,string> getRegFrom()
    {
        return new Dictionary<string, string>()
        {
            {"tellAndEmail",UserName.text },
            {"password",UserPassword.text },
            {"passwordConfirm",UserPassword.text },
            {"mbRegSource", "pc"},
            {"mbIdentity",StringUtils.ToStr(GetState("Identity"))},
            {"recommendTell", ""},
            {"mobLinkParams",""},
            {"deviceId","uuid"},
            {"appVersion","PC_1.0.0"},
            {"brand", ""},
            {"model", ""},
            {"business",HttpHelper.business},
            {"code", CheckCodePassword.text},
        };
    }
}
