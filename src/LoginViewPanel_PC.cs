/*
 * Runs the login panel with password, SMS-code, WeChat QR and tourist login. On entry it first
 * tries the stored token and, if the server still accepts it, finishes login at once; otherwise it
 * shows itself, in password mode either way. Switching modes swaps the visible input and rewires
 * the two action buttons. Every successful non-tourist login stores the member JSON and token in
 * PlayerPrefs and calls MainRoot.Instance.LoginCompleted. QR login shows the server's page in the
 * embedded browser and polls the server from Update about every two seconds until it succeeds,
 * fails or times out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using dao.utils;
using Newtonsoft.Json;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalmelioCommon;
using Button = UnityEngine.UI.Button;
using JSON = Unity.UIWidgets.external.simplejson.JSON;
using Text = UnityEngine.UI.Text;


public class LoginViewPanel_PC : BasePanel
{
    /// <summary>
    /// Each constant is both the title of its mode and the label of the button that switches to it.
    /// </summary>
    public const string PassString = "账号密码登录";
    public const string CheckCodeString = "验证码登录";
    //抬头
    public Text PanelLabel;
    //账户前缀引导事项
    public Text UsernamePreTile;
    //用户名称 或手机号
    public InputField UserName;
    //用户密码
    public InputField UserPassword;
    //验证码密码
    public InputField CheckCodePassword;
    public Button GetCodeBtn;
    public Button OtherLoginBtn;
    public Button LoginBtn;
    public Button CloseWxWebPageBtn;
    public BrowserController browserController;

    private CanvasGroup m_group;
    protected object[] _sceneArgs;
    public object[] Args
    {
        get { return _sceneArgs; }
    }
    private void Awake()
    {
        m_group = GetComponent<CanvasGroup>();
        GetCodeBtn.onClick.AddListener(GetCheckCode);
        CloseWxWebPageBtn.onClick.AddListener(CancelWxLogin);
    }
    public override void OnEnter()
    {
        // The password is cleared on every entry, before the token check.
        UserPassword.text = "";
        base.OnEnter();
        if (CheckLogining())
        {
            MainRoot.Instance.LoginCompleted();
        }
        else
        {
            // CanvasGroup is looked up again if Awake has not cached it yet.
            if (m_group == null)
            {
                m_group = GetComponent<CanvasGroup>();
            }

            m_group.alpha = 1;
            m_group.blocksRaycasts = true;
            Debug.LogError("LoginViewPanel_PC panel enter");
        }

        // Runs even after auto-login, so the panel is always reset to password mode.
        PasswordLogin();
    }

    //密码登录
    public void PasswordLogin() {
        Debug.LogError(PassString);
        PanelLabel.text = PassString;
        UsernamePreTile.text = "请输入账号";
        UserPassword.gameObject.SetActive(true);
        UserPassword.text = "";
        CheckCodePassword.gameObject.SetActive(false);
        //更改登录方式按钮
        OtherLoginBtn.transform.GetComponentInChildren<Text>().text = CheckCodeString;
       
        // Listeners are removed before adding, so switching modes back and forth leaves exactly
        // one runtime handler per button; RemoveAllListeners does not touch listeners set in the
        // inspector.
        OtherLoginBtn.onClick.RemoveAllListeners();
        OtherLoginBtn.onClick.AddListener((() =>
        {
            CheckcodeLogin();
        }));

        LoginBtn.onClick.RemoveAllListeners();
        LoginBtn.onClick.AddListener((() =>
        {
            clickLogin(true);
        }));
    }

    //验证码登录
    public void CheckcodeLogin()
    {
        Debug.LogError(CheckCodeString);

        PanelLabel.text = CheckCodeString;
        UsernamePreTile.text = "请输入手机号";
        // Code mode hides the password field, but getFrom still sends its text along with the
        // code.
        UserPassword.gameObject.SetActive(false);
        CheckCodePassword.gameObject.SetActive(true);
        CheckCodePassword.text = "";
        //更改登录方式按钮
        OtherLoginBtn.transform.GetComponentInChildren<Text>().text = PassString;
        OtherLoginBtn.onClick.RemoveAllListeners();
        OtherLoginBtn.onClick.AddListener((() =>
        {
            PasswordLogin();
        }));

        LoginBtn.onClick.RemoveAllListeners();
        LoginBtn.onClick.AddListener((() =>
        {
            clickLogin(false);
        }));
    }

    public void Regist()
    {
        // The typed account and password are passed on to the registration panel as named
        // arguments.
        UIManager.Instance.PushPanel("RegistPanel_PC", ("userName", UserName.text), ("userPassword", UserPassword.text));
    }

    public void ForgetPassword()
    {
        UIManager.Instance.PushPanel("ChangePasswordPanel_PC");
    }

    public void GetCheckCode()
    {
        string pattern = @"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$";
        var isMatch = new Regex(pattern).IsMatch(UserName.text);
        // Same rule as the feedback form: the number is refused only when the pattern fails and
        // the length is not 11.
        if (!isMatch && UserName.text.Length != 11)
        {
            Debug.LogError("手机号格式错误，请重新输入！");
            ToastManager.GetInstance().CreatToast("手机号格式错误，请重新输入！");
            return;
        }
        getCode(UserName.text);
    }


    public void getCode(string tell)
    {
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "v1/app/sms/getMessageCode?tellAndEmail=" + tell));
        if (res["code"] == 0)
        {
            Debug.LogError("验证码发送成功");
            // The countdown starts only after the server confirms the code was sent.
            ShowTimeEverySecond();
        }
        else
        {
            Debug.LogError("验证码发送失败");
            ToastManager.GetInstance().CreatToast("验证码发送失败,请检查账号");
        }
    }
    private void ShowTimeEverySecond()
    {
        // Disables the button and calls Time_count immediately and then every second;
        // InvokeRepeating finds it by name, so renaming Time_count stops the countdown.
        count_down = TimeData;
        GetCodeBtn.interactable = false;
        Time_text = GetCodeBtn.GetComponentInChildren<Text>();
        InvokeRepeating("Time_count", 0, 1f);
    }

    const int TimeData = 60;
    int count_down;
    UnityEngine.UI.Text Time_text;
    private void Time_count()
    {
        // The first call shows 59, so the text counts 59 down to 0, and on the next tick, about 60
        // seconds in, restores the button and resets the counter. CancelInvoke without arguments
        // stops every Invoke on this component.
        if (count_down > 0)
        {
            count_down--;
            Time_text.text = count_down + "s 后重新获取";
            Time_text.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            CancelInvoke();
            Time_text.text = "获取验证码";
            GetCodeBtn.interactable = true;
            count_down = TimeData;
        }
    }

    public void clickLogin(bool isPwd)
    {
        // getFrom always holds both password and code; isPwd only decides which one must be
        // non-empty, with the account required in both modes. Whitespace-only text counts as
        // filled.
        Dictionary<string, string> from = getFrom();
        if (isPwd)
        {
            if (from["tellAndEmail"] == "" || from["password"] == "")
            {
                Debug.LogError("用户名或密码不能为空");
                ToastManager.GetInstance().CreatToast("用户名或密码不能为空");
            }
            else
            {
                pwdLogin(from);
            }
        }
        else
        {
            if (from["tellAndEmail"] == "" || from["code"] == "")
            {
                Debug.LogError("用户名或验证码不能为空");
                ToastManager.GetInstance().CreatToast("用户名或验证码不能为空");
            }
            else
            {
                codeLogin(from);
            }
        }
    }


    //发送验证码
    private void sendCode(string tell, string uuid, string code)
    {
        // Requests a registration code checked against a captcha uuid and code; on success it pops
        // the top panel, and on failure it shows the server's msg.
        string url = HttpHelper.base_url_jiepou + "v1/app/member/getCodeAndCheckCapt?tellAndEmail=" + tell + "&uuid=" + uuid + "&captchaCode=" + code + "&option=register";
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(url));
        if (res["code"] == 0)
        {
            Debug.LogError("验证码发送成功");
            UIManager.Instance.PopPanel();
            ToastManager.GetInstance().CreatToast("验证码发送成功");
        }
        else
        {
            Debug.LogError(res.ToString());
            Debug.LogError("验证码发送失败");
            // ToString on a SimpleJSON string node keeps the surrounding quotes, hence the
            // Replace.
            ToastManager.GetInstance().CreatToast(res["msg"].ToString().Replace("\"", ""));
        }
    }

    //登录
    public void pwdLogin(Dictionary<string, string> from)
    {
        string url = HttpHelper.base_url_jiepou + "/ultimate/app/member/loginForUltimate";
        // Any exception inside the try, including one from cacheUser or LoginCompleted, ends in
        // the same no-network toast.
        try
        {
            JSONNode res = JSON.Parse(HttpHelper.HTTPJsonPost(url, JsonConvert.SerializeObject(from)));
            Debug.LogError("登录结果==" + res["code"]);
            if (res["code"] == 0)
            {
                cacheUser(res);
                MainRoot.Instance.LoginCompleted();
                Debug.LogError("登录成功");
            }
            else
            {
                Debug.LogError("登录失败");
                ToastManager.GetInstance().CreatToast("登录失败,请检查账号和密码");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("无网络错误");
            ToastManager.GetInstance().CreatToast("无网络错误");
        }
    }

    //验证码登录
    public void codeLogin(Dictionary<string, string> from)
    {
        // The same form goes out as query parameters of a GET built by parseParams.
        string url = HttpHelper.base_url_jiepou + "v1/app/member/codeLogin?" + dao.utils.StringUtils.parseParams(from);
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(url));
        Debug.LogError("验证码结果==" + res["code"]);
        if (res["code"] == 0)
        {
            cacheUser(res);
            MainRoot.Instance.LoginCompleted();
            Debug.LogError("登录成功");
        }
        else
        {
            Debug.LogError("登录失败");
            ToastManager.GetInstance().CreatToast("登录失败,请检查账号和验证码");
        }
    }

    public void cacheUser(JSONNode res)
    {
        // member is stored as JSON text via ToString, while the string cast on token stores the
        // bare value without quotes.
        PlayerPrefs.SetString("member",res["member"].ToString());
        PlayerPrefs.SetString("token", (string)res["token"]);
    }


    //获取登陆框参数
    private Dictionary<string, string> getFrom()
    {
        // Both device_id and deviceId carry the same identifier; the version string is fixed.
        return new Dictionary<string, string>
        {
            {"tellAndEmail", UserName.text},
            {"password", UserPassword.text},
            {"device_id", GetDeviceUniqueIdentifier()},
            {"deviceId", GetDeviceUniqueIdentifier()},
            {"appVersion", "PC_1.0.0"},
            {"brand", ""},
            {"model", ""},
            {"business",HttpHelper.business},
            {"code",CheckCodePassword.text}
        };
    }

    private void StartCheckResult()
    {
        // Resets the poll: a little over 2 seconds between checks and up to 30 waiting answers
        // before timeout.
        IsStartCheck = true;
        timeLength = 2.0f;
        CheckCount = 0;
        CheckLength = 30;
        timeCount = 0;
    }

    private float timeLength = 2.0f;
    private float timeCount = 0;
    private int CheckCount;
    private int CheckLength = 30;
    private bool IsStartCheck = false;

    void Update()
    {
        if (IsStartCheck)
        {
            // Time accumulates until it passes timeLength, then resets and polls once, so checks
            // run a little over 2 seconds apart.
            if (timeCount > timeLength)
            {
                timeCount = 0;
                CheckLogin();
            }
            else
            {
                timeCount += Time.deltaTime;
            }
        }
    }

    //检查是否扫描成功
    private void CheckLogin()
    {
        // The key is the uuid stored by WxLoginSync through SetState.
        string url = HttpHelper.base_url_jiepou + "ultimate/pc/login/loginRotationTraining" + "?key=" + GetState("uuid");
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(url));
        if (res["code"] == 0)
        {
            // Code 0 means the QR login finished: polling stops, the user is cached, the browser
            // closes and login completes.
            IsStartCheck = false;
            Debug.LogError("-----------------------" + res["code"]);
            Dictionary<string, object> from = JsonConvert.DeserializeObject<Dictionary<string, object>>(res["member"].ToString());
            cacheUser(res);
            Debug.LogError("微信登录成功");
            browserController.Close();
            MainRoot.Instance.LoginCompleted();
        }
        else if (res["code"] == 1000) // 正在等待扫描/登录
        {
            Debug.LogError("wait login");
            // Code 1000 means still waiting: with CheckLength 30, the 31st waiting answer, roughly
            // a minute in, times out and hides the browser.
            if (CheckCount < CheckLength)
            {
                CheckCount += 1;
                IsStartCheck = true;
            }
            else
            {
                IsStartCheck = false;
                ToastManager.GetInstance().CreatToast("微信登录超时");
                CancelWxLogin();
            }
        }
        else
        {
            // Any other code stops polling without a toast.
            IsStartCheck = false;
            Debug.LogError("服务器开小差了" + (string)res);
        }
    }

    //微信登录
    public void WxLogin()
    {
        LoadingManager.GetInstance().Loading(true, "加载中...");
        StartCoroutine(WxLoginSync());
    }

    private IEnumerator WxLoginSync() {
        // Waiting one frame lets the loading overlay draw before the request, whose result is
        // needed on the next line, runs.
        yield return null;

        browserController.gameObject.SetActive(true);
        JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "ultimate/pc/login/qrLogin"));
        if (res["code"] == 0)
        {
            // Quotes are stripped from uuid and url since ToString keeps them.
            SetState("uuid", res["uuid"].ToString().Replace("\"", ""));
            browserController.SetWebUrl(res["url"].ToString().Replace("\"", ""));
            StartCheckResult();
        }
        else
        {
            Debug.LogError("获取微信登录界面失败");
        }

        // The overlay is hidden whether or not the QR page loaded.
        LoadingManager.GetInstance().Loading(false, "加载中...");

        Debug.LogError("DeviceUniqueIdentifier : " + GetDeviceUniqueIdentifier());
    }

    public void CancelWxLogin()
    {
        // Used by the close button and by the poll timeout; stops polling and hides the browser.
        IsStartCheck = false;
        browserController.gameObject.SetActive(false);
    }

    public void YkLogin()
    {

        // Tourist login only sets the user state; no token is stored.
        UserStateS.instance.userState = UserStateS.UserState.UserStatusTourist;
        MainRoot.Instance.LoginCompleted();
    }






    /// <summary>
    /// ------修改自动登录------------------------------
    /// </summary>
    public bool CheckLogining()
    {
        // Without a saved token there is nothing to check, so auto-login fails without a request.
        if (StringUtils.isNull(PlayerPrefs.GetString("token")))
        {
            return false;
        }
        try
        {
            JSONNode res = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "ultimate/app/personalCenter/getActiveComboList?business="
                + HttpHelper.business));
            // A 500 whose message contains "token失效" wipes every PlayerPrefs key, including the
            // background settings saved by the home panel, and forces a new login.
            if (res["code"] == 500 && res["msg"].ToString().Contains("token失效"))
            {
                PlayerPrefs.DeleteAll();
                ToastManager.GetInstance().CreatToast("用户token过期! 请重新登录!");
                return false;
            }
            if (res["code"] == 0)
            {
                // Code 0 caches the active combo list as JSON text and accepts the token; any
                // other code or an exception returns false.
                PlayerPrefs.SetString("memberComboList", res["list"].ToString());
                string list = PlayerPrefs.GetString("memberComboList");
                return true;
            }

        }
        catch (Exception e)
        {
            return false;
        }
        return false;
    }


    public string GetDeviceUniqueIdentifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

}
