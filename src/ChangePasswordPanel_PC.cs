/*
 * Lets a user reset the password of a phone-number account in two steps. GetCheckCode asks the
 * server to text a verification code and starts a 60-second cooldown on its button. The Enter
 * button then validates the three fields and posts the new password together with that code.
 * Replies are JSON whose "code" field is 0 on success, and failures are reported through toasts.
 * OnEnter and OnExit show and hide the panel through its CanvasGroup, and a successful change pops
 * the panel one second later.
 */
using Newtonsoft.Json;
using Unity.UIWidgets.external.simplejson;
using UnityEngine;
using UnityEngine.UI;

public class ChangePasswordPanel_PC : BasePanel
{
    #region Parameters
   
    /// <summary>
    /// Cached in Awake; OnEnter and OnExit set visibility, interactivity and raycast blocking
    /// through it instead of activating the GameObject.
    /// </summary>
    private CanvasGroup canvasGroup;
    public Button BackBtn;        //返回上一级
    public Button GetCodeBtn;     //获取验证码
    public Button EnterBtn;       //输入
    public InputField UserName;          //输入用户名
    public InputField UserPassword;      //输入密码
    public InputField CheckCodePassword; //输入验证码




    /// <summary>
    /// Cooldown length in seconds before another code may be requested; count_down counts down from
    /// it once per second.
    /// </summary>
    private const int TimeData = 60;
    private int count_down;
    /// <summary>
    /// Label inside GetCodeBtn, looked up when a cooldown starts and rewritten on each tick.
    /// </summary>
    Text Time_text;
    #endregion

    private void Awake()
    {
        canvasGroup = transform.GetComponent<CanvasGroup>();
        BackBtn.onClick.AddListener(BackLastPanel);
        GetCodeBtn.onClick.AddListener(GetCheckCode);
        EnterBtn.onClick.AddListener(() =>
        {
            // CheckMessage validates the raw field texts, and submit runs CheckFrom on them again
            // before anything is sent.
            if (!CheckMessage())
            {
                return;
            }
            submit(UserName.text.ToString(), UserPassword.text.ToString(), CheckCodePassword.text.ToString());
        });

    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    public void GetCheckCode()
    {
        string tell = UserName.text.ToString();

        bool isPhoneNumber = System.Text.RegularExpressions.Regex.IsMatch(tell, @"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
        bool wrongLength = tell.Length != 11;
        if (!isPhoneNumber && wrongLength)
        {
            ToastManager.GetInstance().CreatToast("手机号格式错误，请重新输入！");
            Debug.LogError("手机号格式错误，请重新输入！");
            return;
        }
        else
        {
            getCode(tell);

        }
    }

    /// <summary>
    /// 查看密码
    /// </summary>
    public void SeePassword()
    {
        if (UserPassword.contentType == InputField.ContentType.Password)
            UserPassword.contentType = InputField.ContentType.Standard;
        else
            UserPassword.contentType = InputField.ContentType.Password;
    }

    //进入该面板时
    public override void OnEnter()
    {
        base.OnEnter();

        canvasGroup.interactable = true;
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    //返回上一级
    public void BackLastPanel()
    {
        UIManager.Instance.PopPanel();
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <param name="tell"></param>
    public void getCode(string tell)
    {
        // The phone number is escaped into the query string; a cooldown starts only when the
        // reply's code is 0, so a failed send leaves the button usable.
        JSONNode vJSONNode = JSON.Parse(HttpHelper.HTTPJsonGet(HttpHelper.base_url_jiepou + "v1/app/sms/getMessageCode?tellAndEmail=" + System.Uri.EscapeDataString(tell)));
        if (vJSONNode["code"] == 0)
        {
            Debug.LogError("验证码发送成功");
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
        count_down = TimeData;
        GetCodeBtn.interactable = false;
        Time_text = GetCodeBtn.GetComponentInChildren<Text>();
        // Time_count runs at once and then every second until it cancels itself.
        InvokeRepeating("Time_count", 0, 1);
    }
    private void Time_count()
    {
        // Starting from 60, the first tick shows 59 and the sixtieth shows 0; the tick after that
        // stops the repeat, restores the label and re-enables the button.
        if (count_down > 0)
        {
            count_down--;
            Time_text.text = count_down + "s 后重新获取";
            Time_text.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            CancelInvoke("Time_count");
            Time_text.text = "获取验证码";
            GetCodeBtn.interactable = true;
            count_down = TimeData;
        }
    }

    /// <summary>
    /// 提交修改信息
    /// </summary>
    /// <returns></returns>
    public void submit(string tell, string password, string code)
    {
        if (!CheckFrom(tell, password, code)) return;
        // Phone number and code go in the escaped query string, and the password is sent as a JSON
        // body of the form {"password": ...}.
        JSONNode vJSONNode = JSON.Parse(HttpHelper.HTTPJsonPost(HttpHelper.base_url_jiepou + "v1/app/member/updateTellPassword?tell=" + System.Uri.EscapeDataString(tell) + "&code=" + System.Uri.EscapeDataString(code), JsonConvert.SerializeObject(new { password })));
        if (vJSONNode["code"] == 0)
        {
            Debug.LogError("密码修改成功");
            ToastManager.GetInstance().CreatToast("密码修改成功!");
            // Invoke by method name pops the panel after a one-second delay.
            Invoke("BackLastPanel", 1);
        }
        else
        {
            // On failure the server's msg field is both logged and shown to the user.
            Debug.LogError(vJSONNode["msg"]);
            ToastManager.GetInstance().CreatToast(vJSONNode["msg"]);
        }
    }

    private bool CheckFrom(string tell, string password, string code)
    {
        // Trimming affects only these local copies used for the length checks.
        tell = tell.Trim();
        password = password.Trim();
        // The phone number must be 11 to 20 characters after trimming, and the password at most
        // 12.
        if (tell.Length < 11 || tell == "" || tell.Length>20)
        {
            ToastManager.GetInstance().CreatToast("手机号验证失败!");
            return false;
        }
        if (password.Length > 12)
        {
            ToastManager.GetInstance().CreatToast("密码不能超过12位");
            return false;
        }

        return true;
    }

    private bool CheckMessage()
    {
        if (UserName.text.Length == 0)
        {
            ToastManager.GetInstance().CreatToast("手机号不能为空");
            return false;
        }

        bool isPhoneNumber = System.Text.RegularExpressions.Regex.IsMatch(UserName.text.ToString(), @"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
        bool wrongLength = UserName.text.ToString().Length != 11;
        if (!isPhoneNumber && wrongLength)
        {
            Debug.LogError("手机号格式错误，请重新输入！");
            ToastManager.GetInstance().CreatToast("手机号格式错误，请重新输入！");
            return false;
        }

        // The SMS code must be exactly six characters; its content is not checked here.
        if (CheckCodePassword.text.Length != 6)
        {
            ToastManager.GetInstance().CreatToast("验证码错误");
            return false;
        }

        bool isPasswordCorrect = System.Text.RegularExpressions.Regex.IsMatch(UserPassword.text.ToString(), @"^[0-9a-zA-Z)]{6,20}$");
        if (!isPasswordCorrect)
        {
            ToastManager.GetInstance().CreatToast("请输入6-12个字符的密码");
            return false;
        }
        return true;
    }

    //离开该面板时
    public override void OnExit()
    {
        base.OnExit();
        canvasGroup.interactable = false;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
}
