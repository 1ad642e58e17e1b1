/*
 * Drives the PC account screens through text commands to World ("click path", "type path text",
 * "frames n"), reads them back with World.Show, Find and Get, and checks what reached the back-end
 * by scanning the lines it prints into Backend.Output. The helpers build on one another: Sent
 * takes a line count, Code and Requested look only at lines printed after it, and Register and
 * LogIn chain steps that Member uses to give a test a fresh, logged-in member. Every test begins
 * with World.Start, directly or through Member.
 */
using UI.PC.Tool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The account panels as a person drives them from the start, against the back-end stand-in.
public class AccountTests
{
    /// <summary>
    /// Shared by all tests in the class and never reset, so each NewPhone call within one process
    /// yields a new number.
    /// </summary>
    static int members;
    /// <summary>
    /// Eleven digits: 13, the process id modulo 10000 padded to four digits, then the counter
    /// padded to five; a process with id 123456 gets 13345600001 on its first call.
    /// </summary>
    static string NewPhone() => $"13{Environment.ProcessId % 10000:D4}{++members:D5}";

    /// <summary>
    /// Empty when no ToastCanvas object is found, so an Assert.Contains on the result then fails
    /// and World.Show is not called.
    /// </summary>
    static string Toasts() => World.Find("ToastCanvas") == null ? "" : World.Show("ToastCanvas");

    static void ClickToasts(string button, string toast)
    {
        World.Run("click " + button);
        Assert.Contains(toast, Toasts());
    }

    /// <summary>
    /// The number of lines the back-end has printed so far, read under the same lock as the other
    /// readers; Code and Requested skip this many lines to see only what came after.
    /// </summary>
    static int Sent() { lock (Backend.Output) return Backend.Output.Count; }

    /// <summary>The code the back-end printed on a line with the text since the count was taken.</summary>
    static string Code(string text, int since)
    {
        // Polls up to 50 times, 100 ms apart (about five seconds), for a new line containing the
        // text, then hands the lookup to Backend.LastCode; if none arrives it throws, failing the
        // test.
        for (int i = 0; i < 50; i++)
        {
            lock (Backend.Output) if (Backend.Output.Skip(since).Any(l => l.Contains(text))) return Backend.LastCode(text);
            Thread.Sleep(100);
        }
        throw new InvalidOperationException("no code: " + text);
    }

    static bool Requested(string path, int since)
    {
        // Waits 200 ms so a request the last step started has time to show; a false result
        // therefore only means nothing matching was printed within that wait.
        Thread.Sleep(200);
        lock (Backend.Output) return Backend.Output.Skip(since).Any(l => l.Contains(path));
    }

    /// <summary>
    /// Uses activeInHierarchy, so a panel that is active itself but sits under an inactive parent
    /// counts as not shown.
    /// </summary>
    static bool Shown(string panel) => World.Find(panel).activeInHierarchy;

    /// <summary>A step taken after reading its panel (which changes nothing on it).</summary>
    static void Step(string command)
    {
        // Picks the panel out of the target path: for "type RegistPanel_PC/UserName 13..." the
        // second word is RegistPanel_PC/UserName, and its part before the slash is RegistPanel_PC.
        World.Show(command.Split(' ')[1].Split('/')[0]);
        World.Run(command);
    }

    static void Register(string phone, string password)
    {
        Step("click LoginViewPanel_PC/RegistBtn");
        Step("type RegistPanel_PC/UserName " + phone);
        // Counted before GetCodeBtn so that both the captcha answer and the SMS code are looked
        // for only among lines printed after this click.
        int since = Sent();
        Step("click RegistPanel_PC/GetCodeBtn");
        // The captcha text comes from the back-end's log, and the SMS code is read only after the
        // captcha is confirmed, Code waiting until it is printed.
        Step("type CodeImagePanel_PC/CodeInput " + Code("Captcha code", since));
        Step("click CodeImagePanel_PC/Enter");
        Step("type RegistPanel_PC/CheckCodePassword " + Code("SMS code for " + phone, since));
        Step("type RegistPanel_PC/UserPassword " + password);
        Step("type RegistPanel_PC/UserPassword2 " + password);
        Step("click RegistPanel_PC/RegBtn");
        // Picks the identity child named 2 from the list that RegBtn brought up, then confirms it.
        Step("click RegistPanel_PC/IdentityParent/2");
        Step("click RegistPanel_PC/IdentityEnter");
    }

    static void LogIn(string phone, string password)
    {
        World.Run("type LoginViewPanel_PC/UserName " + phone);
        World.Run("type LoginViewPanel_PC/UserPassword " + password);
        World.Run("click LoginViewPanel_PC/LoginBtn");
    }

    /// <summary>A new member, registered and logged in, on the home page.</summary>
    static string Member()
    {
        World.Start();
        string phone = NewPhone();
        Register(phone, "secret1");
        LogIn(phone, "secret1");
        Assert.True(Shown("Home_PC"));
        return phone;
    }

    [Fact]
    public void RegisterThroughCaptchaAndSmsCodeThenLogInWithThePassword()
    {
        World.Start();
        string phone = NewPhone();
        World.Run("click LoginViewPanel_PC/RegistBtn");
        World.Run("type RegistPanel_PC/UserName " + phone);
        World.Run("click RegistPanel_PC/GetCodeBtn");
        Assert.True(Shown("CodeImagePanel_PC"));
        Assert.NotNull(World.Get<Image>("CodeImagePanel_PC/CheckCodeImg").sprite);
        World.Run("type CodeImagePanel_PC/CodeInput XXXX");
        ClickToasts("CodeImagePanel_PC/Enter", "图形验证码错误");
        var captcha = World.Get<CodeImagePanel_PC>("CodeImagePanel_PC");
        World.Run("type CodeImagePanel_PC/CodeInput ABCDEF");
        captcha.OnChangeView(captcha.CodeInput); // cut to five characters
        Assert.Equal("ABCDE", captcha.CodeInput.text);
        World.Run("click CodeImagePanel_PC/CheckCodeBtn"); // a new captcha; the one shown on return is answered
        // Both panels are backed out of so that Register can start again from the login panel with
        // the same phone, which the failed captcha left unregistered.
        World.Run("click CodeImagePanel_PC/BackBtn");
        World.Run("click RegistPanel_PC/BackBtn");
        Register(phone, "secret1");
        Assert.Contains("注册成功，去登录", Toasts());
        Assert.True(Shown("LoginViewPanel_PC"));
        Assert.False(Shown("RegistPanel_PC"));

        // The wrong password is refused before the right one logs in and leaves a token of 32
        // lowercase hex digits in PlayerPrefs.
        LogIn(phone, "secret2");
        Assert.Contains("登录失败,请检查账号和密码", Toasts());
        LogIn(phone, "secret1");
        Assert.True(Shown("Home_PC"));
        Assert.Matches("^[0-9a-f]{32}$", PlayerPrefs.GetString("token"));
    }

    [Fact]
    public void RegisterChecksItsFieldsAndSendsNothingUntilTheyHold()
    {
        World.Start();
        World.Run("click LoginViewPanel_PC/RegistBtn");
        World.Run("type RegistPanel_PC/UserName 123");
        // Counted before the first refused click, so the getAllIdentity check below covers every
        // failed attempt.
        int since = Sent();
        // Each field is refused in turn with its own toast: a three-digit phone at GetCodeBtn,
        // then at RegBtn a five-digit code, a three-letter password and two passwords that differ.
        ClickToasts("RegistPanel_PC/GetCodeBtn", "手机号格式不对，请重新输入！");
        Assert.False(Shown("CodeImagePanel_PC"));
        World.Run("type RegistPanel_PC/UserName " + NewPhone());
        World.Run("type RegistPanel_PC/CheckCodePassword 12345");
        ClickToasts("RegistPanel_PC/RegBtn", "验证码错误");
        World.Run("type RegistPanel_PC/CheckCodePassword 123456");
        World.Run("type RegistPanel_PC/UserPassword abc");
        ClickToasts("RegistPanel_PC/RegBtn", "请输入6-12个字符的密码");
        World.Run("type RegistPanel_PC/UserPassword abcdef");
        World.Run("type RegistPanel_PC/UserPassword2 abcdeg");
        ClickToasts("RegistPanel_PC/RegBtn", "两次密码不一致");
        Assert.False(Requested("getAllIdentity", since));
        // a wrong SMS code: the identity list comes, the server refuses
        World.Run("type RegistPanel_PC/UserPassword2 abcdef");
        World.Run("click RegistPanel_PC/RegBtn");
        World.Run("click RegistPanel_PC/RegBtn"); // a second press rebuilds the list
        Assert.Equal(4, World.Find("RegistPanel_PC/IdentityParent").transform.childCount);
        // The code 123456 was never sent, so the back-end refuses the registration and the panel
        // stays open.
        World.Run("click RegistPanel_PC/IdentityParent/1");
        ClickToasts("RegistPanel_PC/IdentityEnter", "注册失败，请检查信息");
        Assert.True(Shown("RegistPanel_PC"));
    }

    [Fact]
    public void PasswordLoginRefusesEmptyFieldsWithoutSending()
    {
        World.Start();
        int since = Sent();
        World.Run("type LoginViewPanel_PC/UserName " + NewPhone());
        ClickToasts("LoginViewPanel_PC/LoginBtn", "用户名或密码不能为空");
        Assert.False(Requested("loginForUltimate", since));
        Assert.False(Shown("Home_PC"));
    }

    [Fact]
    public void SmsCodeLoginChecksThePhoneCountsDownAndLogsIn()
    {
        string phone = Member();
        World.Run("click Home_PC/MyInfo");
        World.Run("click My_PC/logoutIcon");
        World.Run("click My_PC/tuichuBtn");
        World.Run("click LoginViewPanel_PC/OtherLoginBtn");
        Assert.Equal("请输入手机号", World.Get<LoginViewPanel_PC>("LoginViewPanel_PC").UsernamePreTile.text); // the hint of a field that holds the last phone
        int since = Sent();
        World.Run("type LoginViewPanel_PC/UserName 12345");
        ClickToasts("LoginViewPanel_PC/GetCodeBtn", "手机号格式错误，请重新输入！");
        Assert.False(Requested("getMessageCode", since));
        World.Run("type LoginViewPanel_PC/UserName " + phone);
        // A valid phone sends the code and disables the button while it shows a countdown in
        // seconds.
        World.Run("click LoginViewPanel_PC/GetCodeBtn");
        var button = World.Get<Button>("LoginViewPanel_PC/GetCodeBtn");
        Assert.False(button.interactable);
        Assert.Contains("s 后重新获取", World.Show("LoginViewPanel_PC/GetCodeBtn"));
        World.Run("type LoginViewPanel_PC/CheckCodePassword 000000");
        ClickToasts("LoginViewPanel_PC/LoginBtn", "登录失败,请检查账号和验证码");
        World.Run("click LoginViewPanel_PC/GetCodeBtn"); // still counting down: no new code
        // Runs enough frames for the countdown to finish, after which the button is interactable
        // again and shows its first label.
        World.Run("frames 1800");
        Assert.True(button.interactable);
        Assert.Contains("获取验证码", World.Show("LoginViewPanel_PC/GetCodeBtn"));
        // A new count, so the code read next is the one this click sends, not the earlier one.
        since = Sent();
        World.Run("click LoginViewPanel_PC/GetCodeBtn");
        World.Run("type LoginViewPanel_PC/CheckCodePassword " + Code("SMS code for " + phone, since));
        World.Run("click LoginViewPanel_PC/LoginBtn");
        Assert.True(Shown("Home_PC"));
    }

    [Fact]
    public void ForgottenPasswordIsChangedWithAnSmsCode()
    {
        World.Start();
        string phone = NewPhone();
        Register(phone, "secret1");
        Step("click LoginViewPanel_PC/ForgetPasswordBtn");
        Assert.True(Shown("ChangePasswordPanel_PC"));
        Step("type ChangePasswordPanel_PC/UserName " + phone);
        int since = Sent();
        Step("click ChangePasswordPanel_PC/GetCodeBtn");
        string code = Code("SMS code for " + phone, since);
        since = Sent();
        Step("click ChangePasswordPanel_PC/GetCodeBtn"); // not interactable while it counts down
        Assert.False(Requested("SMS code for", since));
        Step("type ChangePasswordPanel_PC/CheckCodePassword " + code);
        // Thirteen characters, one over the limit of 12 that the toast names.
        Step("type ChangePasswordPanel_PC/UserPassword abcdefghijklm");
        // This count covers both EnterBtn presses, so the check for secret2 below covers the
        // refused one too.
        since = Sent();
        Step("click ChangePasswordPanel_PC/EnterBtn");
        Assert.Contains("密码不能超过12位", Toasts()); // the length check tests the password
        Assert.False(Requested("updateTellPassword", since));
        Step("type ChangePasswordPanel_PC/UserPassword secret2");
        Step("click ChangePasswordPanel_PC/EnterBtn");
        Assert.Contains("密码修改成功!", Toasts());
        Assert.False(Requested("secret2", since)); // the new password goes in the body, not the address
        World.Run("frames 1"); // the panel closes a second after the toast
        Assert.False(Shown("ChangePasswordPanel_PC"));
        LogIn(phone, "secret1");
        Assert.False(Shown("Home_PC"));
        LogIn(phone, "secret2");
        Assert.True(Shown("Home_PC"));
    }

    [Fact]
    public void HomeAppliesTheSavedSettingsAndTheSettingsPanelSavesAndResetsThem()
    {
        string phone = Member();
        var scene = SceneEvenrimentSetting.instance;
        // The default background is 26/255, about 0.102 in red, compared to three decimal places.
        Assert.Equal(26f / 255, scene.MainCamera.backgroundColor.r, 3);
        Assert.Equal(UserStateS.UserState.UserStatusNormal, UserStateS.instance.userState);
        World.Run("click Home_PC/Setting");
        Assert.True(Shown("Set_PC"));
        // WhiteBtn and the slider value 10 are saved; the white background and light are checked
        // only after BackBtn.
        World.Run("click Set_PC/WhiteBtn");
        World.Run("type Set_PC/Slider 10");
        ClickToasts("Set_PC/saveBtn", "设置成功!");
        World.Run("click Set_PC/BackBtn");
        Assert.Equal(1f, scene.MainCamera.backgroundColor.r, 3);
        Assert.Equal(1f, scene.SceneLight.color.r, 3);

        World.Start(); // a new start, a new data folder: the settings come from the back-end
        LogIn(phone, "secret1");
        scene = SceneEvenrimentSetting.instance;
        Assert.Equal(1f, scene.MainCamera.backgroundColor.r, 3);
        Assert.Equal("10", PlayerPrefs.GetString("UnityLight"));
        World.Run("click Home_PC/Setting");
        Assert.Equal(10, World.Get<Slider>("Set_PC/Slider").value);
        // Reset puts the slider back to 5 and, after BackBtn, the background back to the default.
        World.Run("click Set_PC/resetBtn");
        Assert.Equal(5, World.Get<Slider>("Set_PC/Slider").value);
        World.Run("click Set_PC/BackBtn");
        Assert.Equal(26f / 255, scene.MainCamera.backgroundColor.r, 3);
    }

    [Fact]
    public void PersonalCentreShowsTheMemberAndLogsOut()
    {
        string phone = Member();
        World.Run("click Home_PC/MyInfo");
        string screen = World.Show("My_PC");
        // The name is 用户 followed by the last four of the phone's eleven digits, taken with
        // Substring(7).
        Assert.Contains("用户" + phone.Substring(7), screen);
        Assert.Contains(phone, screen);
        Assert.Contains("未开通会员 立即开通", screen);
        Assert.NotNull(World.Get<Image>("My_PC/head").sprite);
        World.Run("click My_PC/logoutIcon");
        World.Run("click My_PC/tuichuBtn");
        Assert.True(Shown("LoginViewPanel_PC"));
        Assert.False(Shown("Home_PC"));
        Assert.Equal("", PlayerPrefs.GetString("token"));
        string second = NewPhone(); // a second member in the same run, once the code button's countdown is over
        World.Run("frames 1800");
        Register(second, "secret1");
        LogIn(second, "secret1");
        World.Run("click Home_PC/MyInfo");
        Assert.Contains(second, World.Show("My_PC"));
    }

    [Fact]
    public void BuyingVipLeavesAnUnpaidOrderAndTheMemberNotVip()
    {
        Member();
        World.Run("click Home_PC/VipCenter");
        Assert.True(Shown("My_PC/BuyVip"));
        string prices = World.Show("My_PC/BuyVip/PriceList");
        Assert.Contains("月卡", prices);
        Assert.Contains("¥ 268", prices);
        World.Run("click My_PC/BuyVip/PriceList/\"13\"");
        int since = Sent();
        // Counted before KaitongBtn so that the order-state polling it starts can be seen.
        World.Run("click My_PC/BuyVip/KaitongBtn");
        Assert.True(World.Find("My_PC/BuyVip/PayOrder").activeSelf);
        Assert.Contains("实际支付RMB 268", World.Show("My_PC/BuyVip/SellPriceValue"));
        Assert.Contains("1年", World.Show("My_PC/BuyVip/TimeValue"));
        // 300 frames let the order-state polling run and the QR code image load; nothing pays, so
        // the success panel stays hidden and the member has no PC VIP.
        World.Run("frames 300");
        Assert.True(Requested("getOrderState", since));
        Assert.NotNull(World.Get<Image>("My_PC/BuyVip/ERCode").sprite);
        Assert.False(World.Find("My_PC/BuyVip/PaySuccess").activeSelf);
        Assert.False(UserCombo.checkPCVIP());
        World.Run("click My_PC/BuyVip/BackBtn");
        since = Sent();
        World.Run("frames 150");
        Assert.False(Requested("getOrderState", since)); // the polling stops with the pay panel

        // The unpaid order appears in the list first shown, while the finished tab shows the empty
        // state without it.
        World.Run("click My_PC/OrderBtn");
        string orders = World.Show("My_PC/MyOrder/listView");
        Assert.Contains("解剖大师PC会员", orders);
        Assert.Contains("待支付", orders);
        World.Run("click My_PC/MyOrder/finished");
        Assert.True(World.Find("My_PC/MyOrder/NotData").activeSelf);
        Assert.DoesNotContain("待支付", World.Show("My_PC/MyOrder/listView"));
        World.Run("click My_PC/BackBtn");
        Assert.Equal(UserStateS.UserState.UserStatusNormal, UserStateS.instance.userState);
    }

    [Fact]
    public void ANewMemberHasNoOrdersAndAnActivationCodeIsRefused()
    {
        Member();
        World.Run("click Home_PC/MyInfo");
        World.Run("click My_PC/OrderBtn");
        Assert.True(World.Find("My_PC/MyOrder/NotData").activeSelf);
        Assert.Contains("暂无订单数据!", Toasts());

        World.Run("click My_PC/JihuoBtn");
        int since = Sent();
        ClickToasts("My_PC/ActiveCode/activeBtn", "请输入激活码!");
        Assert.False(Requested("useActiveCode", since));
        World.Run("type My_PC/ActiveCode/CodeInput ABCD-1234");
        ClickToasts("My_PC/ActiveCode/activeBtn", "激活码无效");
        Assert.False(World.Find("My_PC/ActiveCode/ActiveSuccess").activeSelf);
        Assert.False(UserCombo.checkPCVIP());
    }

    [Fact]
    public void HelpListOpensItsPagesAndFeedbackChecksLengthAndPhone()
    {
        Member();
        World.Run("click Home_PC/Help");
        Assert.Contains("如何旋转和缩放模型", World.Show("HelpFeedBack_PC/HelpList"));
        // Clicks a clone of the help entry, which opens the in-app browser on the help page.
        World.Run("click HelpEntry(Clone)");
        var browser = World.Get<BrowserController>("HelpFeedBack_PC/BrowserController");
        Assert.True(browser.gameObject.activeSelf);
        Assert.EndsWith("files/help-view.html", browser.url);

        World.Run("click HelpFeedBack_PC/FeedBtn");
        int since = Sent();
        // Two characters is under the ten that the toast asks for; the valid phone shows the
        // length is checked on its own.
        World.Run("type HelpFeedBack_PC/DescriptionField 太短");
        World.Run("type HelpFeedBack_PC/PhoneNumField 13800000000");
        ClickToasts("HelpFeedBack_PC/ConfirmButton", "请输入您的意见!(不少于10个字)");
        World.Run("type HelpFeedBack_PC/DescriptionField 模型旋转时偶尔会卡顿一下，希望改进");
        World.Run("type HelpFeedBack_PC/PhoneNumField 1380");
        ClickToasts("HelpFeedBack_PC/ConfirmButton", "手机号格式错误，请重新输入！");
        Assert.False(Requested("pushMsg", since));
        World.Run("type HelpFeedBack_PC/PhoneNumField 13800000000");
        ClickToasts("HelpFeedBack_PC/ConfirmButton", "反馈提交成功!");
        Assert.True(Requested("Feedback", since));
        Assert.Equal("", World.Get<InputField>("HelpFeedBack_PC/DescriptionField").text);
        World.Run("click HelpFeedBack_PC/BackBtn");
        Assert.True(Shown("Home_PC"));
    }

    [Fact]
    public void SavedTokenLogsInAtStartAndAnExpiredOneIsCleared()
    {
        Member();
        string token = PlayerPrefs.GetString("token");
        // World.Build rather than World.Start, with the token written before the engine runs; the
        // test expects start-up to log in with it within five seconds of engine time.
        World.Build();
        PlayerPrefs.SetString("token", token);
        Engine.RunSeconds(5);
        Assert.True(Shown("Home_PC"));

        World.Build();
        // A token of 32 hex digits that the back-end refuses as expired; stepping stops as soon as
        // the login panel shows, or after 300 steps.
        PlayerPrefs.SetString("token", "0123456789abcdef0123456789abcdef");
        for (int i = 0; i < 300 && !Shown("LoginViewPanel_PC"); i++) Engine.Step();
        Assert.True(Shown("LoginViewPanel_PC"));
        Assert.False(Shown("Home_PC"));
        Assert.Equal("", PlayerPrefs.GetString("token"));
        Assert.Contains("用户token过期! 请重新登录!", Toasts());
    }

    [Fact]
    public void VipNeedsAnUnexpiredPcVipCombo()
    {
        Member();
        World.Run("click Home_PC/MyInfo");
        // GetState(2) is false for a new member and is expected true once the state becomes VIP
        // below.
        Assert.False(UserStateS.instance.GetState(2));
        // Builds a one-item JSON array, the doubled braces in the interpolated string giving
        // literal braces, with the end time written as yyyy-MM-dd HH:mm:ss.
        string Combo(DateTime end) => $"[{{\"comboCode\":\"ULTIMATE_ANATOMY_VIP\",\"endTime\":\"{end:yyyy-MM-dd HH:mm:ss}\"}}]";
        // A combo that ended yesterday leaves the state normal on leaving My_PC; one ending in 30
        // days makes it VIP on leaving Set_PC.
        PlayerPrefs.SetString("memberComboList", Combo(DateTime.Now.AddDays(-1)));
        World.Run("click My_PC/BackBtn");
        Assert.Equal(UserStateS.UserState.UserStatusNormal, UserStateS.instance.userState);
        PlayerPrefs.SetString("memberComboList", Combo(DateTime.Now.AddDays(30)));
        World.Run("click Home_PC/Setting");
        World.Run("click Set_PC/BackBtn");
        Assert.Equal(UserStateS.UserState.UserStatusVip, UserStateS.instance.userState);
        Assert.True(UserStateS.instance.GetState(2));
    }

    [Fact]
    public void LoadingShownAgainSoonAfterHidingKeepsInputOff()
    {
        World.Start();
        var ui = UIFunction_PC.instance;
        // Shown, hidden five frames later, then shown again five frames after that; 30 frames on,
        // mainSystem must still be inactive, whatever the hiding started.
        ui.SetLoading(true);
        World.Run("frames 5");
        ui.SetLoading(false);
        World.Run("frames 5");
        ui.SetLoading(true);
        World.Run("frames 30");
        Assert.False(ui.mainSystem.activeSelf);
    }

    [Fact]
    public void QrLoginHandsTheBrowserItsPageAndTimesOut()
    {
        World.Start();
        World.Run("click LoginViewPanel_PC/WxLoginBtn");
        var browser = World.Get<BrowserController>("LoginViewPanel_PC/BrowserController");
        Assert.True(browser.gameObject.activeSelf);
        // The browser gets the back-end's QR page with a key in its address.
        Assert.Contains("ultimate/pc/login/qrPage?key=", browser.url);
        for (int i = 0; i < 70 && browser.gameObject.activeSelf; i++) World.Run("frames 30"); // polls every 2 s, 30 times
        Assert.Contains("微信登录超时", Toasts());
        Assert.False(browser.gameObject.activeSelf);
        Assert.True(Shown("LoginViewPanel_PC"));
    }
}
