// The part info menu, the teaching video, the right layer menu, the ACU group menu and the theme.
using System.Net;
using System.Net.Sockets;
using Assets.Scripts.Repository;
using DB_Classes;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Part = "QianXieJiaoJi_R";
    const string Bone = "{\"id\":\"1\",\"sm_name\":\"HuanZhuiC1_QianJieJie\",\"sm_ch_name\":\"寰椎前结节\",\"sm_en_name\":\"A\",\"model_no\":\"HuanZhuiC1\",\"r\":\"51\",\"g\":\"102\",\"b\":\"153\",\"description\":\"d\",\"camera_params\":\"{camera_pos:{x:0,y:0,z:-4}}\",\"high_r\":\"1\",\"high_g\":\"0\",\"high_b\":\"0\",\"type\":\"BZ\",\"img_url\":\"\"}";

    static void Click(Component c)
    {
        c.GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(1);
    }

    static MenuItemUI[] Tabs() => MenuItemManager.Instance.MenuContentTrans.GetComponentsInChildren<MenuItemUI>();

    static MenuItemUI Tab(string name) => Tabs().Single(tab => tab.m_data.res_fy_name == name);

    static ZalmelioScene SubScene => SceneManagement.instance.CurrentSubScene;

    static string Toasts() => World.Find("ToastCanvas") == null ? "" : World.Show("ToastCanvas");

    /// <summary>Runs frames, giving the background download real time, until the condition holds.</summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(20);
            Engine.Step();
        }
        Assert.True(done());
    }

    /// <summary>The view YD0101047 on PC with the info tabs of the part made for the try (rows removed after).</summary>
    static void WithTabs(Action test, params string[][] tabs) => DataTests.OnShippedDatabase(() =>
    {
        World.Start();
        int id = 900;
        foreach (var tab in tabs)
            DBUtils._DBInstance().InsertValues("ydjp_res_relation", new[] { (++id).ToString(), Part }.Concat(tab.Select(v => v.Replace("{server}", Backend.Url))).ToArray());
        DBUtils._DBInstance().CloseDB();
        try
        {
            World.Run("rn changeSubmodel YD0101047");
            test();
        }
        finally
        {
            DBUtils._DBInstance().DeleteValues("ydjp_res_relation", new[] { "sm_name", Part });
            DBUtils._DBInstance().CloseDB();
        }
    });

    [Fact]
    public void APartsTabsShowTextStartStopAndOpenTheBoneViewers() => WithTabs(() =>
    {
        World.Run("tap " + Part);
        Assert.Equal(new[] { "释义", "起止点", "骨性标志", "骨性结构" }, Tabs().Select(tab => tab.GetComponentInChildren<Text>().text));
        // The text tab is chosen first; its icons come once both have loaded, without a click.
        Assert.True(Tab("释义").isChoosed);
        Assert.Equal("前斜角肌的释义", World.Show("MessageContent").Trim());
        Assert.NotNull(Tab("释义").menuSprite.sprite);
        Assert.Same(Tab("释义").SP_array[0], Tab("释义").menuSprite.sprite);
        Assert.Same(Tab("起止点").SP_array[1], Tab("起止点").menuSprite.sprite);
        Click(Tab("起止点").menuBtn);
        Assert.Contains("起点</color></size>：锁骨", World.Show("SimpleContent"));
        Assert.Contains("止点</color></size>：无", World.Show("SimpleContent"));
        Assert.Equal(SceneTYPE.START_STOP, SubScene.SceneType);
        World.Run("rn back x");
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
    public void SupplyTabsOpenTheirSubScenesAndTheAnimationListOpensTheAnimation() => WithTabs(() =>
    {
        var prefab = Models.Register("DA0100001", new[] { "jirou_rig_SanJiaoJi_R_01" });
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.CreateTrack<AnimationTrack>(null, "guge_take").CreateDefaultClip().duration = 3;
        timeline.CreateTrack<AnimationTrack>(null, "jirou_take").CreateDefaultClip().duration = 3;
        prefab.AddComponent<PlayableDirector>().playableAsset = timeline;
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
        Assert.Equal("DA0100001", PublicData.instance.ydjpNoun.nounNo);
    },
        new[] { "gongxue", "动脉供血", "", "", "", "", "QianXieJiaoJi_R,Di5JingShenJing_L" },
        new[] { "zhipei", "神经支配", "", "", "", "", "QianXieJiaoJi_R,Di5JingShenJing_L" },
        new[] { "animation", "肌肉动画", "", "", "肩关节前屈", "", "DA0100001" });

    [Fact]
    public void TheMenuNeedsAMemberAndIsRebuiltOnlyForAnotherPart() => WithTabs(() =>
    {
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        World.Run("tap " + Part);
        Assert.Empty(Tabs());
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        World.Run("tap HuanZhuiC1");
        var first = Tabs();
        Assert.Equal(new[] { "释义", "骨性标志" }, first.Select(tab => tab.m_data.res_fy_name));
        World.Run("tap HuanZhuiC1");
        World.Run("tap HuanZhuiC1");
        Assert.Equal(first, Tabs());
        World.Run("tap " + Part);
        Assert.Equal(new[] { "释义" }, Tabs().Select(tab => tab.m_data.res_fy_name));
        Assert.Empty(MenuItemManager.Instance.ButtonMenuListTrans.GetComponentsInChildren<ButtonMenuItemUI>());
    },
        new[] { "text", "释义", "", "", "", "", "前斜角肌的释义" });

    /// <summary>A video made for the try, served by a listener: an MP4 header of 10 s, then padding; the second half
    /// is held back until Release is set.</summary>
    sealed class VideoServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly ManualResetEventSlim Release = new ManualResetEventSlim();
        public readonly string Url;
        public int Requests;

        public VideoServer()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Url += "videos/lesson1.mp4";
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    Interlocked.Increment(ref Requests);
                    _ = Task.Run(() => Serve(context));
                }
            });
        }

        void Serve(HttpListenerContext context)
        {
                    byte[] video = Video(10000, 100000);
                    context.Response.ContentLength64 = video.Length;
                    context.Response.OutputStream.Write(video, 0, video.Length / 2);
                    context.Response.OutputStream.Flush();
                    Release.Wait();
                    context.Response.OutputStream.Write(video, video.Length / 2, video.Length - video.Length / 2);
                    context.Response.Close();
        }

        static byte[] Box(string type, byte[] content) =>
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(8 + content.Length)).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(content).ToArray();

        static byte[] Video(int durationMs, int padding)
        {
            byte[] Int(int v) => BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v));
            var mvhd = Box("mvhd", new byte[12].Concat(Int(1000)).Concat(Int(durationMs)).ToArray());
            return Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\0\0")).Concat(Box("moov", mvhd)).Concat(Box("free", new byte[padding])).ToArray();
        }

        public void Dispose()
        {
            Release.Set();
            listener.Close();
        }
    }

    [Fact]
    public void AVideoDownloadsWithItsProgressThenPlaysWithItsControls()
    {
        using var server = new VideoServer();
        WithTabs(() =>
        {
            World.Run("tap " + Part);
            Click(Tab("视频").menuBtn);
            Click(Tab("视频").ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
            var progress = MenuItemManager.Instance.VideoPanelProgress;
            Until(() => progress.progress.text == "50%");
            Assert.True(progress.gameObject.activeInHierarchy);
            Assert.Equal("0.05M/0.10M", progress.sizeText.text);
            Assert.Equal(0.5f, progress.progressSlider.value, 2);
            server.Release.Set();
            var player = MenuItemManager.Instance.AvProVideoPlayerController._mediaPlayer;
            Until(() => player.Control.IsPlaying());
            Assert.False(progress.gameObject.activeSelf);
            Assert.True(File.Exists(Application.persistentDataPath + "/zalmelio_vsl/lesson1"));
            var controls = World.Get<AVProVideoUIManager>("VideoPanel");
            Assert.True(controls.playPanel.activeSelf);
            Assert.Equal(10f, controls.mSlider.maxValue);
            Engine.RunSeconds(2);
            Assert.Equal("0:0:2/0:0:10", World.Show("PlayPanel/Time").Trim());
            Click(controls.Playbutton);
            Assert.False(player.Control.IsPlaying());
            float paused = player.Control.GetCurrentTimeMs();
            Engine.RunSeconds(1);
            Assert.Equal(paused, player.Control.GetCurrentTimeMs());
            controls.mSlider.value = 9.5f;
            Assert.Equal(9500f, player.Control.GetCurrentTimeMs());
            Click(controls.Playbutton);
            Assert.True(player.Control.IsFinished());
            World.Run("click PlayPanel/Close");
            Assert.False(controls.playPanel.activeSelf);
            // The single video tab plays the kept file at once, with no new download.
            Click(Tab("课程视频").menuBtn);
            Assert.True(controls.playPanel.activeSelf);
            Assert.Equal(1, server.Requests);
        },
            new[] { "videoList", "视频", "", "", "第一课", "", server.Url },
            new[] { "video", "课程视频", "", "", "", "", server.Url });
    }

    [Fact]
    public void AStalledDownloadFailsAndACancelledOneNeverPlays()
    {
        using var server = new VideoServer();
        WithTabs(() =>
        {
            World.Run("tap " + Part);
            var progress = MenuItemManager.Instance.VideoPanelProgress;
            Click(Tab("课程视频").menuBtn);
            Until(() => progress.progress.text == "50%");
            Until(() => Toasts().Contains("下载失败，请检查网络链接")); // the stall check, while the toast is up
            Until(() => !progress.gameObject.activeSelf);
            Assert.False(File.Exists(Application.persistentDataPath + "/zalmelio_vsl/lesson1"));
            Click(Tab("课程视频").menuBtn);
            Until(() => progress.progress.text == "50%");
            World.Run("click VideoPanelProgress/Cancel");
            Until(() => Toasts().Contains("取消下载"));
            Assert.False(progress.gameObject.activeSelf);
            Assert.False(World.Find("PlayPanel").activeSelf);
        },
            new[] { "video", "课程视频", "", "", "", "", server.Url });
    }

    static string[] Shown(params string[] names) => names.Where(name => ModelControll.instance.allModelData[name].isActive).ToArray();

    static void Noun(string no, string rmList, string layerList, string levels, string submodels, string sceneType)
    {
        var nouns = new DbRepository<ydjp_noun>();
        nouns.CreateDb(PublicData.instance.dbPath);
        nouns.Insert(new ydjp_noun
        {
            nounNo = no, nounName = no, rm_list = rmList, layer_list = layerList, rm_layerlist_list = levels, rm_repeat = "", camera_params = "",
            camParentRot = "", camParentPos = "", collection_b = "", nounType = "", cameraDistance = "", submodelList = submodels, secondLoad = "",
            sceneType = sceneType,
        });
        nouns.Close();
    }

    [Fact]
    public void TheRightMenuAddsAndRemovesALayersModelsWithUndoBehindItsVipCheck()
    {
        World.Start();
        World.Run("rn changeSubmodel YD0101047");
        var menu = RightMenuUIcontroll.instance;
        var muscles = menu.rightButtonParentList[2];
        Assert.True(menu.rightButtonList[2].interactable);
        Assert.False(menu.rightButtonList[3].interactable);
        Click(muscles.addBtn); // a view with no layer_list steps through all the button's layers
        Assert.EndsWith(",1,0,0,0", menu.GetRMState());
        string[] layer2 = { "SanJiaoJi_R_01", "XiongDaJi_R_01", "XieFangJi_R_01" };
        Noun("RMTEST01", "2", "2", "(1,2)", "{QianXieJiaoJi_R:1,SanJiaoJi_R_01:1,XiongDaJi_R_01:1,XieFangJi_R_01:1}", "MODELS");
        World.Run("rn changeSubmodel RMTEST01");
        Assert.EndsWith(",2,0,0,0", menu.GetRMState());
        Assert.False(muscles.addBtn.interactable);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        World.Run("click RightMenuButton2");
        Assert.False(muscles.uiAnimationCtrl.activeSelf);
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        World.Run("click RightMenuButton2");
        Assert.True(muscles.uiAnimationCtrl.activeSelf);
        Click(muscles.reduceBtn);
        Assert.Empty(Shown(layer2));
        Assert.Equal(new[] { Part }, Shown(Part));
        Click(muscles.reduceBtn);
        Assert.Empty(Shown(Part));
        Assert.EndsWith(",0,0,0,0", menu.GetRMState());
        Assert.False(muscles.reduceBtn.interactable);
        World.Run("click ToolBar/RecoverBtn"); // undo: one step back
        Assert.Equal(new[] { Part }, Shown(Part));
        Assert.EndsWith(",1,0,0,0", menu.GetRMState());
        Assert.True(muscles.reduceBtn.interactable);
    }

    [Fact]
    public void AnAcuViewListsItsGroupsInOrderOnceAndOpensThemForMembersOnly()
    {
        World.Start();
        Noun("ACU00001", "1", "", "", "{HuanZhuiC1:1}", "ACU");
        var groups = new DbRepository<acu_group>();
        groups.CreateDb(PublicData.instance.dbPath);
        foreach (var id in new[] { "3", "1", "9" }) groups.Insert(new acu_group { id = id, group_no = id == "9" ? "OTHER" : "ACU00001", group_name = "组" + id });
        groups.Close();
        World.Run("rn changeSubmodel ACU00001");
        World.Run("rn changeSubmodel ACU00001");
        var ui = JLSXCtrl.instance.JLSXUI;
        Assert.Equal(new[] { ui.rightMenuPicList[2], ui.rightMenuPicList[0] }, ui.jlRightMenuList.Select(entry => entry.picImage.sprite));
        Assert.Equal(2, ui.rightMenuParent.GetComponentsInChildren<JLRightMenuUICtrl>(true).Length);
        var first = ui.jlRightMenuList[0];
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        Click(first.transform.GetChild(1));
        Assert.False(first.uiAnimationCtrl.activeSelf);
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        Click(first.transform.GetChild(1));
        Assert.True(first.uiAnimationCtrl.activeSelf);
        Click(ui.jlRightMenuList[1].transform.GetChild(1));
        Assert.False(first.uiAnimationCtrl.activeSelf);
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
        Assert.Equal(3, new[] { white, black, panel.color }.Distinct().Count());
        var element = Engine.Find("CanvasAnim").GetComponent<CanvasAnimEntity>().jrAnimBtnElements[1];
        element.SetBtnSprite(theme.runTimeThemeConfig.themeType.ToString(), 2);
        Assert.Same(element.GreyBlackSprites[2], element.GetComponent<Image>().sprite);
        World.Run("rn SetBgWhite x");
        element.SetBtnSprite(theme.runTimeThemeConfig.themeType.ToString(), 2);
        Assert.Same(element.WhiteSprites[2], element.GetComponent<Image>().sprite);
        World.Run("rn SetLightValue 4");
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), World.Get<Light>("Directional Light").color);
    }
}
