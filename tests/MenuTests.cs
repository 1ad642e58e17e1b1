// The part info menu, the teaching video, the right layer menu, the ACU group menu and the theme.
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The muscle that WithTabs writes tab rows for and that the tests tap.
    /// </summary>
    const string Part = "QianXieJiaoJi_R";
    /// <summary>
    /// One landmark row as JSON; tests swap its type from BZ to JG for a structure, or put quotes
    /// and a line break into its fields.
    /// </summary>
    const string Bone = "{\"id\":\"1\",\"sm_name\":\"HuanZhuiC1_QianJieJie\",\"sm_ch_name\":\"寰椎前结节\",\"sm_en_name\":\"A\",\"model_no\":\"HuanZhuiC1\",\"r\":\"51\",\"g\":\"102\",\"b\":\"153\",\"description\":\"d\",\"camera_params\":\"{camera_pos:{x:0,y:0,z:-4}}\",\"high_r\":\"1\",\"high_g\":\"0\",\"high_b\":\"0\",\"type\":\"BZ\",\"img_url\":\"\"}";

    static void Click(Component c)
    {
        // Invokes the listener directly, then runs a second so the result can show.
        c.GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(1);
    }

    static MenuItemUI[] Tabs() => MenuItemManager.Instance.MenuContentTrans.GetComponentsInChildren<MenuItemUI>();

    /// <summary>
    /// Single throws unless exactly one tab has the name.
    /// </summary>
    static MenuItemUI Tab(string name) => Tabs().Single(tab => tab.m_data.res_fy_name == name);

    /// <summary>
    /// Null when no sub-scene is open, as after "rn back".
    /// </summary>
    static ZalmelioScene SubScene => SceneManagement.instance.CurrentSubScene;

    /// <summary>
    /// Empty when no toast canvas exists, so callers can search the text without a null check.
    /// </summary>
    static string Toasts() => World.Find("ToastCanvas") == null ? "" : World.Show("ToastCanvas");

    /// <summary>Runs frames (in real time while a download is under way) until the condition holds.</summary>
    static void Until(Func<bool> done)
    {
        // Up to 300 steps; the final Assert fails the test if the condition never held.
        for (int i = 0; i < 300 && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    /// <summary>The view YD0101047 on PC with the info tabs of the part made for the try (rows removed after).</summary>
    static void WithTabs(Action test, params string[][] tabs) => DataTests.OnShippedDatabase(() =>
    {
        World.Start(MainConfig.WebInterface);
        int id = 900;
        foreach (var tab in tabs)
            DBUtils._DBInstance().InsertValues("ydjp_res_relation", new[] { (++id).ToString(), Part }.Concat(tab.Select(v => v.Replace("{server}", Backend.Url))).ToArray());
        DBUtils._DBInstance().CloseDB();
        try
        {
            // The view is opened after the rows are written, so its menu reads them.
            World.Run("rn changeSubmodel YD0101047");
            test();
        }
        finally
        {
            // Removes every relation row of Part, including those the test inserted.
            DBUtils._DBInstance().DeleteValues("ydjp_res_relation", new[] { "sm_name", Part });
            DBUtils._DBInstance().CloseDB();
        }
    });

    [Fact]
    public void APartsTabsShowTextStartStopAndOpenTheBoneViewers() => WithTabs(() =>
    {
        // The tab rows are type, name, two icon URLs on the back-end, title, image and content;
        // the SSP content gives a start description and an empty stop one.
        World.Run("tap " + Part);
        Assert.Equal(new[] { "释义", "起止点", "骨性标志", "骨性结构" }, Tabs().Select(tab => tab.GetComponentInChildren<Text>().text));
        // The text tab is chosen first; its icons come once both have loaded, without a click.
        Assert.True(Tab("释义").isChoosed);
        Assert.Equal("前斜角肌的释义", World.Show("MessageContent").Trim());
        Assert.NotNull(Tab("释义").menuSprite.sprite);
        Assert.Same(Tab("释义").SP_array[0], Tab("释义").menuSprite.sprite);
        Assert.Same(Tab("起止点").SP_array[1], Tab("起止点").menuSprite.sprite);
        World.Run("click MenuItem(Clone)#2"); // 起止点
        // The empty stop_desc is shown with a fixed text, not left blank.
        Assert.Contains("起点</color></size>：锁骨", World.Show("SimpleContent"));
        Assert.Contains("止点</color></size>：无", World.Show("SimpleContent"));
        Assert.Equal(SceneTYPE.START_STOP, SubScene.SceneType);
        World.Run("rn back x");
        // "rn back" closes the sub-scene, so none is current.
        Assert.Null(SubScene);
        Click(Tab("骨性标志").menuBtn);
        var button = Tab("骨性标志").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>();
        Assert.Equal("寰椎前结节", button.show_label.text);
        Click(button.ClickBtn);
        Assert.Equal(SceneTYPE.BONE_SIGN, SubScene.SceneType);
        World.Run("rn back x");
        Click(Tab("骨性结构").menuBtn);
        Click(Tab("骨性结构").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
        Assert.Equal(SceneTYPE.BONE_STRUCTRURE, SubScene.SceneType);
    },
        new[] { "text", "释义", "{server}files/help-icon.png", "{server}files/avatar.png", "", "", "前斜角肌的释义" },
        new[] { "SSP", "起止点", "{server}files/help-icon.png", "{server}files/avatar.png", "", "", "{\"load_model_list\":\"QianXieJiaoJi_R\",\"start_model\":\"HuanZhuiC1\",\"stop_model\":\"\",\"camera_params\":\"\",\"mod_name\":\"QianXieJiaoJi_R\",\"start_desc\":\"锁骨\",\"stop_desc\":\"\"}" },
        new[] { "NBZ", "骨性标志", "", "", "", "", "[" + Bone + "]" },
        new[] { "NJG", "骨性结构", "", "", "", "", "[" + Bone.Replace("\"BZ\"", "\"JG\"") + "]" });

    [Fact]
    public void EachTextTabShowsItsOwnText_AndLandmarksWithQuotesAndLineBreaksOpen() => WithTabs(() =>
    {
        World.Run("tap " + Part);
        Assert.Equal("功能的文字", World.Show("MessageContent").Trim()); // the last text tab is the one chosen
        Click(Tab("释义").menuBtn);
        Assert.Equal("前斜角肌的释义", World.Show("MessageContent").Trim());
        // a landmark whose description or name holds quotes and a line break still reaches its viewer, which shows it
        Click(Tab("骨性标志").menuBtn);
        Click(Tab("骨性标志").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
        // The landmark viewer loads a single model named from GXBZ_ and the landmark's sm_name;
        // structures use GXJG_.
        Assert.Equal(new[] { "GXBZ_HuanZhuiC1_QianJieJie" }, ModelControll.instance.currentModelData.Keys);
        World.Run("rn back x");
        Click(Tab("骨性结构").menuBtn);
        Click(Tab("骨性结构").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
        Assert.Equal(new[] { "GXJG_HuanZhuiC1_QianJieJie" }, ModelControll.instance.currentModelData.Keys);
    },
        new[] { "text", "释义", "", "", "", "", "前斜角肌的释义" },
        new[] { "text", "功能", "", "", "", "", "功能的文字" },
        new[] { "NBZ", "骨性标志", "", "", "", "", "[" + Bone.Replace("\"d\"", "\"\\\"前\\\"结节\\n在前弓\"") + "]" },
        new[] { "NJG", "骨性结构", "", "", "", "", "[" + Bone.Replace("\"BZ\"", "\"JG\"").Replace("\"A\"", "\"Atlas \\\"C1\\\"\"") + "]" });

    [Fact]
    public void SupplyTabsOpenTheirSubScenesAndTheAnimationListOpensTheAnimation() => WithTabs(() =>
    {
        World.Run("tap " + Part);
        Click(Tab("动脉供血").menuBtn);
        Assert.Equal(SceneTYPE.ARTERY_SUPPORT, SubScene.SceneType);
        World.Run("rn back x");
        Click(Tab("神经支配").menuBtn);
        Assert.Equal(SceneTYPE.NERVE_SUPPORT, SubScene.SceneType);
        World.Run("rn back x");
        Click(Tab("肌肉动画").menuBtn);
        Click(Tab("肌肉动画").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
        var entry = AnimationMenuItemManager.Instance.MainListViewParent.GetComponentInChildren<AnimationButtonMenuItemUI>();
        Assert.Equal("肩关节前屈", entry.animLabel.text);
        Click(entry);
        Assert.Equal(SceneTYPE.MUSCLE_ANIMATION, SubScene.SceneType);
        // The animation row's content is the noun that opens, here DA0100001.
        Assert.Equal("DA0100001", PublicData.instance.ydjpNoun.nounNo);
    },
        new[] { "gongxue", "动脉供血", "", "", "", "", "QianXieJiaoJi_R,Di5JingShenJing_L" },
        new[] { "zhipei", "神经支配", "", "", "", "", "QianXieJiaoJi_R,Di5JingShenJing_L" },
        new[] { "animation", "肌肉动画", "", "", "肩关节前屈", "", "DA0100001" });

    [Fact]
    public void TheMenuNeedsAMemberAndIsRebuiltOnlyForAnotherPart() => WithTabs(() =>
    {
        // A normal member tapping the part gets no tabs, only the VIP prompt.
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        World.Run("tap " + Part);
        Assert.Empty(Tabs());
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        // HuanZhuiC1 takes its tabs from shipped rows, not from the one row inserted here.
        World.Run("tap HuanZhuiC1");
        var first = Tabs();
        Assert.Equal(new[] { "释义", "骨性标志" }, first.Select(tab => tab.m_data.res_fy_name));
        Assert.False(Tab("骨性标志").ContentPanel.activeSelf); // the text tab is the one chosen
        World.Run("tap HuanZhuiC1");
        World.Run("tap HuanZhuiC1");
        // Tapping the same part again keeps the same tab objects, since Assert.Equal compares the
        // components themselves.
        Assert.Equal(first, Tabs());
        World.Run("tap " + Part);
        Assert.Equal(new[] { "释义" }, Tabs().Select(tab => tab.m_data.res_fy_name));
        // The button list from the previous part is cleared when a part with only a text tab is
        // tapped.
        Assert.Empty(MenuItemManager.Instance.ButtonMenuListTrans.GetComponentsInChildren<ButtonMenuItemUI>());
        World.Run("tap JingZhuiC3"); // no text row
        Assert.False(MenuItemManager.Instance.MessageContentPrefab.activeSelf);
    },
        new[] { "text", "释义", "", "", "", "", "前斜角肌的释义" });

    /// <summary>A video made for the try, served by a listener: an MP4 header of 10 s, then padding; the second half
    /// is held back until Release is set.</summary>
    sealed class VideoServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly ManualResetEventSlim Release = new ManualResetEventSlim();
        public readonly string Url;

        public VideoServer()
        {
            // Binding to port 0 lets the system pick a free port, which is read and released
            // before HttpListener takes it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // The prefix is the server root; the URL handed out names the file under it.
            Url += "videos/lesson1.mp4";
            Task.Run(async () =>
            {
                // Accepts requests while listening and serves each on its own task, so a held
                // request does not block the next one.
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        void Serve(HttpListenerContext context)
        {
                    // The full length is announced first, so the client knows the size while only
                    // half has arrived.
                    byte[] video = Video(10000, 100000);
                    context.Response.ContentLength64 = video.Length;
                    context.Response.OutputStream.Write(video, 0, video.Length / 2);
                    context.Response.OutputStream.Flush();
                    // Blocks until Release is set; Dispose sets it, so a held response always
                    // finishes.
                    Release.Wait();
                    context.Response.OutputStream.Write(video, video.Length / 2, video.Length - video.Length / 2);
                    context.Response.Close();
        }

        /// <summary>
        /// An MP4 box: a 4-byte big-endian size counting its 8-byte header, the 4-letter type, then
        /// the content.
        /// </summary>
        static byte[] Box(string type, byte[] content) =>
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(8 + content.Length)).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(content).ToArray();

        static byte[] Video(int durationMs, int padding)
        {
            byte[] Int(int v) => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v));
            // mvhd content is 12 zero bytes for version, flags and the two times, then timescale
            // 1000 and the duration in milliseconds.
            var mvhd = Box("mvhd", new byte[12].Concat(Int(1000)).Concat(Int(durationMs)).ToArray());
            // Sizes: ftyp 16, moov 8 + 28 = 36, free 100008, 100060 bytes in all; half is 50030
            // bytes, shown as 0.05M of 0.10M and 50%.
            return Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", mvhd)).Concat(Box("free", new byte[padding])).ToArray();
        }

        public void Dispose()
        {
            // Release comes before Close so a response waiting on it can end first.
            Release.Set();
            listener.Close();
        }
    }

    [Fact]
    public void TheShippedVideoDownloadsFromTheBackEndAndPlaysAtOnceWithItsControls()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("tap SanJiaoJi_R_01");
        // download and open keep to real time, so the video plays within the click's second and Play pauses it
        Click(Tab("教学视频").menuBtn);
        var player = MenuItemManager.Instance.AvProVideoPlayerController._mediaPlayer;
        var controls = World.Get<AVProVideoUIManager>("VideoPanel");
        // The downloaded video is kept in the persistent data folder under the lesson name.
        string file = Application.persistentDataPath + "/zalmelio_vsl/lesson";
        World.Run("click PlayPanel/Play");
        Assert.False(player.Control.IsPlaying() || MenuItemManager.Instance.VideoPanelProgress.gameObject.activeSelf);
        Assert.True(File.Exists(file));
        // The slider's range is the video's length in seconds.
        Assert.Equal(10f, controls.mSlider.maxValue);
        World.Run("type PlayPanel/Seek 9.5");
        World.Run("click PlayPanel/Play");
        // Seeking to 9.5 s and playing reaches the end, shown as 10 of 10 seconds.
        Assert.Equal("0:0:10/0:0:10", World.Show("PlayPanel/Time").Trim());
        Assert.True(player.Control.IsFinished());
        World.Run("click PlayPanel/Close");
        Assert.False(controls.playPanel.activeSelf);
        Assert.Equal(0f, player.Info.GetDurationMs()); // the finished video is closed too
        var kept = File.GetLastWriteTimeUtc(file);
        Click(Tab("教学视频").menuBtn); // the kept file plays at once, with no new download
        Assert.True(player.Control.IsPlaying());
        // An unchanged write time shows the kept file was played, not downloaded again.
        Assert.Equal(kept, File.GetLastWriteTimeUtc(file));
    }

    [Fact]
    public void AStalledDownloadFailsAndACancelledOneNeverPlays()
    {
        // The server is disposed at the end, which releases any request still held.
        using var server = new VideoServer();
        WithTabs(() =>
        {
            World.Run("tap " + Part);
            var progress = MenuItemManager.Instance.VideoPanelProgress;
            Click(Tab("视频").menuBtn);
            var lesson = Tab("视频").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn;
            Click(lesson);
            // Waits until the first half has arrived and the server is holding the rest.
            Until(() => progress.progress.text == "50%");
            Assert.Equal(("0.05M/0.10M", 0.5f), (progress.sizeText.text, progress.progressSlider.value));
            Until(() => Toasts().Contains("下载失败，请检查网络链接")); // the stall check, while the toast is up
            Until(() => !progress.gameObject.activeSelf);
            // A failed download leaves no file, so the next click starts over.
            Assert.False(File.Exists(Application.persistentDataPath + "/zalmelio_vsl/lesson1"));
            Click(lesson);
            Until(() => progress.progress.text == "50%");
            World.Run("click VideoPanelProgress/Cancel");
            Until(() => Toasts().Contains("取消下载"));
            Assert.False(progress.gameObject.activeSelf);
            Assert.False(World.Find("PlayPanel").activeSelf);
        },
            new[] { "videoList", "视频", "", "", "第一课", "", server.Url });
    }

    /// <summary>
    /// Returns the given names whose models are active, keeping their order.
    /// </summary>
    static string[] Shown(params string[] names) => names.Where(name => ModelControll.instance.allModelData[name].isActive).ToArray();

    [Fact]
    public void TheRightMenuAddsAndRemovesALayersModelsWithUndoBehindItsVipCheck()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn IsLandSpace x");
        World.Run("rn IsLandSpace x"); // the layers are loaded once
        World.Run("rn changeSubmodel YD0101047");
        var menu = RightMenuUIcontroll.instance;
        // Index 2 is the muscle menu that RightMenuButton2 opens.
        var muscles = menu.rightButtonParentList[2];
        string[] layer2 = { "SanJiaoJi_R_01", "XiongDaJi_R_01", "XieFangJi_R_01" }, layer3 = { "SanJiaoJi_R_02", "XiongDaJi_R_02", "XieFangJi_R_02" };
        Assert.Equal(layer2, Shown(layer2));
        Assert.Empty(Shown(layer3));
        // The state string ends with the muscle layer, 2, followed by three zeros.
        Assert.EndsWith(",2,0,0,0", menu.GetRMState());
        World.Run("tap SanJiaoJi_R_02"); // hidden: the tap misses it
        Assert.Empty(ModelControll.instance.get_selection_list());
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        World.Run("click RightMenuButton2");
        Assert.False(muscles.uiAnimationCtrl.activeSelf);
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        World.Run("click RightMenuButton2");
        Assert.True(muscles.uiAnimationCtrl.activeSelf);
        World.Run("click RightMenuButton2/Add");
        Assert.Equal(layer3, Shown(layer3));
        // Add turns off at the top layer.
        Assert.False(muscles.addBtn.interactable);
        World.Run("click RightMenuButton2/Reduce");
        World.Run("click RightMenuButton2/Reduce");
        Assert.Empty(Shown(layer2.Concat(layer3).ToArray()));
        // Reducing twice hides both layers, while Part stays shown.
        Assert.Equal(new[] { Part }, Shown(Part));
        Assert.EndsWith(",1,0,0,0", menu.GetRMState());
        World.Run("click ToolBar/RecoverBtn"); // undo: one step back
        Assert.Equal(layer2, Shown(layer2));
        Assert.EndsWith(",2,0,0,0", menu.GetRMState());
        // the open menu's own button closes it: the press on it (the UI, missed by the raycast), then its click
        Assert.True(muscles.uiAnimationCtrl.activeSelf);
        World.Run("tap RightMenuButton2");
        World.Run("click RightMenuButton2");
        Assert.False(muscles.uiAnimationCtrl.activeSelf);
    }

    [Fact]
    public void AnAcuViewListsItsGroupsInOrderOnceAndOpensThemForMembersOnly()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn changeSubmodel JLSX0001");
        World.Run("rn changeSubmodel JLSX0001");
        var ui = JLSXCtrl.instance.JLSXUI;
        Assert.Equal(new[] { ui.rightMenuPicList[0], ui.rightMenuPicList[1] }, ui.jlRightMenuList.Select(entry => entry.picImage.sprite));
        // Counting inactive children too confirms that opening the view twice built two entries,
        // not four.
        Assert.Equal(2, ui.rightMenuParent.GetComponentsInChildren<JLRightMenuUICtrl>(true).Length);
        var first = ui.jlRightMenuList[0];
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        // Child 1 of an entry is its button.
        Click(first.transform.GetChild(1));
        Assert.False(first.uiAnimationCtrl.activeSelf);
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        Click(first.transform.GetChild(1));
        Assert.True(first.uiAnimationCtrl.activeSelf);
        // its open options: select switches add on too; add again switches only add off
        Click(first.selectBtu);
        Assert.Equal((first.addButSprite[1], first.selectButSprite[1]), (first.addImage.sprite, first.selectImage.sprite));
        Click(first.addBut);
        Assert.Equal((first.addButSprite[0], first.selectButSprite[1]), (first.addImage.sprite, first.selectImage.sprite));
        Click(ui.jlRightMenuList[1].transform.GetChild(1));
        // Opening another entry closes the first.
        Assert.False(first.uiAnimationCtrl.activeSelf);
        // the open entry's own button closes it: the press on it (the UI, missed by the raycast), then its click
        Assert.True(ui.jlRightMenuList[1].uiAnimationCtrl.activeSelf);
        // Tapping the second entry's child presses on the UI, which the raycast misses, before the
        // click.
        World.Run("tap ACUMenuEntry(Clone)#2/Child1");
        Click(ui.jlRightMenuList[1].transform.GetChild(1));
        Assert.False(ui.jlRightMenuList[1].uiAnimationCtrl.activeSelf);
    }

    [Fact]
    public void TheBackgroundChoosesTheThemeThatRecoloursItsTargets()
    {
        World.Start(MainConfig.WebInterface);
        var theme = ThemeController.instance;
        var panel = World.Get<Image>("RightMenuManager");
        World.Run("rn SetBgWhite x");
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        Assert.Equal(ThemeType.WhiteV, theme.runTimeThemeConfig.themeType);
        var white = panel.color;
        World.Run("rn SetBgBlack x");
        var black = panel.color;
        World.Run("rn SetBgGray x");
        Assert.Equal(new Color(50f / 255, 50f / 255, 50f / 255), Camera.main.backgroundColor);
        // Each background gives the right-menu panel a different colour.
        Assert.Equal(3, new[] { white, black, panel.color }.Distinct().Count());
        var element = Engine.Find("CanvasAnim").GetComponent<CanvasAnimEntity>().jrAnimBtnElements[1];
        // After the gray background the theme picks the grey-black set; after white, the white
        // set.
        element.SetBtnSprite(theme.runTimeThemeConfig.themeType.ToString(), 2);
        Assert.Same(element.GreyBlackSprites[2], element.GetComponent<Image>().sprite);
        World.Run("rn SetBgWhite x");
        element.SetBtnSprite(theme.runTimeThemeConfig.themeType.ToString(), 2);
        Assert.Same(element.WhiteSprites[2], element.GetComponent<Image>().sprite);
        World.Run("rn SetLightValue 4");
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), World.Get<Light>("Directional Light").color);
    }
}
