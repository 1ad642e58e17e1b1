// The message hub: commands from the React Native side (the host's `rn`), the UnityMessages the program's UI sends
// and handles itself, the PC's back button and exit prompt, and the VIP gate on a model click.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZalmelioCommon;

public class MessageHubTests
{
    static Model Part(string name) => ModelControll.instance.allModelData[name];

    /// <summary>
    /// World.Start() with no argument gives a run in which rn commands are refused. Every test that
    /// sends rn starts with MainConfig.WebInterface instead.
    /// </summary>
    [Fact]
    public void PcModeHasNoReactNativeSideSoRnIsRefused()
    {
        World.Start();
        // Commands.Run writes what it prints to the writer it is given. Capturing that in a
        // StringWriter lets the test check that the refusal names the --web flag.
        var screen = new StringWriter();
        Commands.Run("rn UserPremission UserStatusTourist", screen);
        Assert.Contains("--web", screen.ToString());
        // The refused command changes nothing, so the user state keeps the UserStatusVip value it
        // had right after World.Start().
        Assert.Equal(UserStateS.UserState.UserStatusVip, UserStateS.instance.userState); // as it starts
    }

    [Fact]
    public void SelectionCommands_SelectHideAndShowTheNamedParts()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn UserPremission UserStatusNormal");
        World.Run("rn selectSubmodel HuanZhuiC1");
        Assert.True(Part("HuanZhuiC1").isSeleted);
        // selectModels takes a comma-separated list, and each named part ends up selected, not
        // just the last one.
        World.Run("rn selectModels ShuZhuiC2,JingZhuiC3");
        Assert.True(Part("ShuZhuiC2").isSeleted && Part("JingZhuiC3").isSeleted);
        World.Run("rn hideModels ShuZhuiC2");
        Assert.False(Part("ShuZhuiC2").isActive);
        // modelList shows exactly the listed parts: the two named ones are active, while
        // Di1LeiGu_R, which is not listed, is hidden.
        World.Run("rn modelList HuanZhuiC1,JingZhuiC3");
        Assert.True(Part("HuanZhuiC1").isActive && Part("JingZhuiC3").isActive);
        Assert.False(Part("Di1LeiGu_R").isActive);
        // "x" fills the data slot of a command that carries no payload. The Multi_Selection flag
        // follows the open and close commands.
        World.Run("rn MultiSelectionOpen x");
        Assert.True(ModelControll.instance.Multi_Selection);
        World.Run("rn MultiSelectionClose x");
        Assert.False(ModelControll.instance.Multi_Selection);
    }

    [Fact]
    public void ViewCommands_ChangeTheViewHideFadeAndIsolateTheSelection()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn UserPremission UserStatusNormal");
        // After changeSubmodel, PublicData holds the chosen view's noun, so its nounNo equals the
        // number sent.
        World.Run("rn changeSubmodel MXST101F");
        Assert.Equal("MXST101F", PublicData.instance.ydjpNoun.nounNo);
        World.Run("rn selectSubmodel JingZhuiC3");
        World.Run("rn hideSel x");
        Assert.False(Part("JingZhuiC3").isActive);
        World.Run("rn selectSubmodel HuanZhuiC1");
        // alphaOther fades everything outside the selection. ShuZhuiC2 is not selected here, so it
        // turns translucent.
        World.Run("rn alphaOther x");
        Assert.True(Part("ShuZhuiC2").isTranslucent);
        // hideOther hides the unselected parts but leaves the selected HuanZhuiC1 shown.
        World.Run("rn hideOther x");
        Assert.False(Part("ShuZhuiC2").isActive);
        Assert.True(Part("HuanZhuiC1").isActive);
        World.Run("rn alphaSel x");
        Assert.True(Part("HuanZhuiC1").isTranslucent);
        // iso opens an ISOLATE sub-scene, and rn back closes it so that no sub-scene is current.
        World.Run("rn iso x");
        Assert.Equal(SceneTYPE.ISOLATE, SceneManagement.instance.CurrentSubScene.SceneType);
        World.Run("rn back x");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        // Split mode is opened from the UI side, and only its closing goes through rn. CloseSplit
        // both clears isSpliteMode and leaves no sub-scene current.
        UIFunction.instance.OpenSplitMode(); // the split tool's click
        Assert.True(SplitMode.isSpliteMode);
        World.Run("rn CloseSplit x");
        Assert.False(SplitMode.isSpliteMode);
        Assert.Null(SceneManagement.instance.CurrentSubScene);
    }

    [Fact]
    public void VoiceCommands_PaintOpenArAndResetTheView()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn UserPremission UserStatusVip");
        World.Run("rn changeSubmodel YD0101047");
        // voicePaint shows the drawing canvas. EnterOrExitprintingModel(false) leaves draw mode
        // again before the next commands.
        World.Run("rn voicePaint x");
        Assert.True(UIFunction.instance.canvasDrawLineEntity.gameObject.activeSelf);
        UIFunction.instance.EnterOrExitprintingModel(false);
        World.Run("rn voiceAR x");
        Assert.Equal(SceneTYPE.AR, SceneManagement.instance.CurrentSubScene.SceneType);
        World.Run("rn back x");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        World.Run("rn IsLandSpace true"); // the landscape tools, which a reset hides
        // The hide-then-reset pair runs twice, so a second voiceReset made after a first one must
        // still bring the hidden part back.
        for (int i = 0; i < 2; i++)
        {
            World.Run("rn hideModels HuanZhuiC1");
            Assert.False(Part("HuanZhuiC1").isActive);
            World.Run("rn voiceReset x");
            Assert.True(Part("HuanZhuiC1").isActive);
        }
    }

    [Fact]
    public void StateCommands_SetPermissionTokenScreenAndAnswerLoadReady()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn UserPremission UserStatusTourist");
        Assert.Equal(UserStateS.UserState.UserStatusTourist, UserStateS.instance.userState);
        // SendUserData's data is a JSON object. Its token is stored both in PublicData and in
        // PlayerPrefs under the key "token".
        World.Run("rn SendUserData {\"token\":\"rn-token\"}");
        Assert.Equal("rn-token", PublicData.instance.UserToken);
        Assert.Equal("rn-token", PlayerPrefs.GetString("token"));
        // Landscape: ScreenChange shows the landscape set, and the background's theme is the landscape one.
        World.Run("rn IsLandSpace true");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        // mainUICanvers holds the portrait set at index 0 and the landscape set at 1. In landscape
        // the landscape set is the one active and also becomes UIFunction's canvas_main.
        var sets = ScreenChange.instance.mainUICanvers;
        Assert.True(sets[1].activeSelf && !sets[0].activeSelf);
        Assert.Same(sets[1], UIFunction.instance.canvas_main);
        Assert.Contains(RightMenuControll.instance.RightMenuData, data => data.rmData.Count > 0); // loaded from the database
        World.Run("rn SetBgBlack x");
        Assert.Equal(ThemeType.BlackH, ThemeController.instance.runTimeThemeConfig.themeType);
        // LandSpacePermission false turns the screen back to Portrait.
        World.Run("rn LandSpacePermission false");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // The reply goes out as a UnityMessage whose callback runs on the answer with the same id.
        string log = World.Logged(() => World.Run("rn IsLoadReady x"));
        Assert.Contains("message : {", log);
        Assert.Contains("\"value\": \"true\"", log);
    }

    [Fact]
    public void UnityMessages_AreHandledHereAndAnswered()
    {
        World.Start();
        // answer starts as "none" so that Assert.Null proves the "title" callback actually ran and
        // passed null, rather than never running.
        object answer = "none";
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage { name = "title", callBack = data => answer = data });
        Assert.Null(answer);
        answer = "none";
        // A message name with no handler never calls its callback, so answer keeps "none".
        UnityMessageManager.Instance.SendMessageToRN(new UnityMessage { name = "noSuchMessage", callBack = data => answer = data });
        Assert.Equal("none", answer);

        // The bone viewers pass AcuMessage through ToSixteen; the PC handler parses it.
        var acu = new JObject { ["AcuMessage"] = Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(new { description = "寰椎前弓" })) };
        UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.GXJG, acu);
        // The GXJG handler shows the parsed description as the text under SimpleContent.
        Assert.Equal("寰椎前弓", MenuItemManager.Instance.SimpleContent.GetComponentInChildren<Text>().text);
        var ssp = new JObject { ["AcuMessage"] = Zalmelio_DirFiles.ToSixteen(JsonConvert.SerializeObject(new { start_desc = "枕骨", stop_desc = "" })) };
        // For SSP the same text holds start_desc, and, with stop_desc empty, it also contains 无.
        UnityMessageManager.Instance.SendMessageToRn(ReactMessage.SceneInnerMessage.SSP, ssp);
        Assert.Contains("枕骨", MenuItemManager.Instance.SimpleContent.GetComponentInChildren<Text>().text);
        Assert.Contains("无", MenuItemManager.Instance.SimpleContent.GetComponentInChildren<Text>().text);

        // openSearch is sent by name alone. The engine runs one second before the panel is
        // checked, since the panel is not yet active right after the call.
        UnityMessageManager.Instance.SendMessageToRN("openSearch");
        Engine.RunSeconds(1);
        Assert.True(World.Find("SearchPanel_PC").activeSelf);
    }

    [Fact]
    public void ModelClick_WithoutVipPromptsToBuy_WithVipOpensTheInfoMenu()
    {
        World.Start();
        MainRoot.Instance.LoginCompleted(); // a member with no combo: no VIP
        // ReactToPcMessage is the PC-side route for the same scene commands. After one second the
        // logged-in member's state is UserStatusNormal.
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.changeSubmodel, "YD0101047");
        Engine.RunSeconds(1);
        Assert.Equal(UserStateS.UserState.UserStatusNormal, UserStateS.instance.userState);
        // Without VIP the tap still selects the part, but logoutPanel is reused as a prompt whose
        // message mentions VIP.
        World.Run("tap HuanZhuiC1");
        Assert.True(Part("HuanZhuiC1").isSeleted);
        var prompt = UIFunction_PC.instance.logoutPanel;
        Assert.True(prompt.gameObject.activeSelf);
        Assert.Contains("VIP", prompt.ShowMsg.text);
        prompt.EnterBtn.onClick.Invoke(); // buy: the personal centre opens on its VIP page
        Engine.RunSeconds(1);
        Assert.True(World.Find("My_PC").activeSelf);
        Assert.True(World.Get<My_PC>("My_PC").buyVip.BuyVipPanel.activeSelf);

        // React Native's VIP member: the click opens the info menu.
        World.Start(MainConfig.WebInterface);
        World.Run("rn UserPremission UserStatusVip");
        World.Run("rn changeSubmodel YD0101047");
        World.Run("tap HuanZhuiC1");
        // With VIP the tap fills MenuContentTrans with MenuItemUI entries and leaves the prompt
        // closed.
        Assert.NotEmpty(MenuItemManager.Instance.MenuContentTrans.GetComponentsInChildren<MenuItemUI>());
        Assert.False(UIFunction_PC.instance.logoutPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Back_LeavesTheSubScene_ThenTheExitPromptGoesHome()
    {
        World.Start();
        MainRoot.Instance.LoginCompleted();
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.changeSubmodel, "YD0101047");
        Engine.RunSeconds(1);
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.selectSubmodel, "HuanZhuiC1");
        // The iso callback calls SetSubSceneBack, which is what shows BackBtn for the isolated
        // sub-scene.
        UnityMessageManager.Instance.ReactToPcMessage(ReactMessage.SceneReactMessage.iso, "",
            () => UIFunction_PC.instance.SetSubSceneBack());
        Engine.RunSeconds(1);
        Assert.Equal(SceneTYPE.ISOLATE, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.True(UIFunction_PC.instance.BackBtn.activeSelf);
        // Clicking back closes the sub-scene and hides BackBtn again.
        UIFunction_PC.instance.BackBtn.GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(1);
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.False(UIFunction_PC.instance.BackBtn.activeSelf);

        // FirstPageBtn opens the same logoutPanel, this time as a prompt asking to confirm leaving
        // the platform. Confirming it shows Home_PC after a second.
        UIFunction_PC.instance.FirstPageBtn.GetComponent<Button>().onClick.Invoke();
        var prompt = UIFunction_PC.instance.logoutPanel;
        Assert.Equal("确定退出平台?", prompt.ShowMsg.text);
        prompt.EnterBtn.onClick.Invoke();
        Engine.RunSeconds(1);
        Assert.True(World.Find("Home_PC").activeSelf);
    }
}
