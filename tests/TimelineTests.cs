// The muscle-animation timeline: opening an animation from the animation list (its noun's view, the lists, the
// details on the PC list), playing, pausing and scrubbing with the readout, highlighting, group looks, hide/fade,
// the way back to the view it was opened from; the React Native command on a left muscle (mirrored).
using UnityEngine;
using Xunit;

public class TimelineTests
{
    static TimeLineController Timeline => TimeLineController.instance;
    static CanvasAnimEntity Canvas => UIFunction.instance.canvasAnimEntity;

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static void Click(Component c)
    {
        c.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.RunSeconds(1);
    }

    static string[] Selected; // the selection before opening

    /// <summary>
    /// The view YD0101047, its muscle SanJiaoJi_R_01 tapped by a VIP member, then the animation opened from the
    /// info menu's animation tab and the animation list.
    /// </summary>
    static void OpenFromList()
    {
        World.Start(MainConfig.WebInterface);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        World.Run("rn changeSubmodel YD0101047");
        World.Run("tap SanJiaoJi_R_01");
        Selected = ModelControll.instance.get_selection_list().Select(m => m.name).ToArray();
        var tab = MenuItemManager.Instance.MenuContentTrans.GetComponentsInChildren<MenuItemUI>().Single(t => t.m_data.res_fy_name == "肌肉动画");
        Click(tab.menuBtn);
        Click(tab.ContentPanel.GetComponentInChildren<ButtonMenuItemUI>().ClickBtn);
        Click(AnimationMenuItemManager.Instance.MainListViewParent.GetComponentInChildren<AnimationButtonMenuItemUI>());
    }

    [Fact]
    public void Open_FillsTheListsAndPlays_ScrubAndReadout()
    {
        OpenFromList();
        Assert.Equal(SceneTYPE.MUSCLE_ANIMATION, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.Equal("DA0100001", PublicData.instance.ydjpNoun.nounNo);
        Assert.Equal(new[] { "jirou_rig_SanJiaoJi_R_01" }, Timeline.yuandongJRList.Select(m => m.name));
        Assert.Equal(new[] { "jirou_rig_XiongDaJi_R_01" }, Timeline.xietongJRList.Select(m => m.name));
        Assert.Equal(new[] { "jirou_rig_SanJiaoJi_R_03" }, Timeline.jiekangJRList.Select(m => m.name));
        Assert.False(Timeline.isMirrorState);
        Assert.Equal("jirou_rig_SanJiaoJi_R_01", Timeline.currentHighJrName); // the muscle selected before
        Assert.False(ModelControll.instance.allModelData["SanJiaoJi_R_01"].isActive);
        Assert.True(Canvas.gameObject.activeSelf);
        Assert.False(UIFunction.instance.canvas_main.activeSelf);
        // Both tracks are bound to the bone and muscle models.
        var director = Timeline.pad;
        Assert.Equal("DA0100001(Clone)", director.gameObject.name);
        Assert.Equal(5f, Timeline.endtime);
        var bound = Timeline.timeline.GetOutputTracks().Select(track => director.GetGenericBinding(track)?.name);
        Assert.Equal(new[] { "GG(Clone)", "JR(Clone)" }, bound);
        // The details reached the PC list: the menu under the animation's entry, one button per muscle.
        var list = AnimationMenuItemManager.Instance.MainListViewParent;
        Assert.Equal("三角肌前部(右)", list.Find("SanJiaoJi_R_01").GetComponentInChildren<UnityEngine.UI.Text>(true).text);
        Assert.NotNull(list.Find("XiongDaJi_R_01"));
        Assert.Contains(list.GetComponentsInChildren<UnityEngine.UI.Text>(true), text => text.text.StartsWith("三角肌前部为原动肌"));

        // Playing: time runs at half speed and the slider follows it.
        Assert.True(Timeline.isStart);
        float before = Timeline.time;
        Engine.RunFrames(6);
        Assert.Equal(before + 6 * Engine.FrameTime * Timeline.playSpeed, Timeline.time, 3);
        Assert.Equal((Timeline.time - Timeline.initTime) / (Timeline.endtime - Timeline.initTime), Canvas.animslider.value, 4);
        Assert.Equal(Timeline.time, (float)director.time, 4);
        Assert.Equal("关节：肩关节", Canvas.textGuanjie.text);
        Assert.Equal("运动范围：0°-180°", Canvas.textRange.text);

        // Scrubbing: press pauses, the slider's value maps to the time and back.
        World.Run("click PauseBtn");
        Assert.False(Timeline.isStart);
        float start = (Timeline.angleStartTimer - Timeline.initTime) / (Timeline.endtime - Timeline.initTime);
        float end = (Timeline.angleEndTimer - Timeline.initTime) / (Timeline.endtime - Timeline.initTime);
        World.Run("type CanvasAnim/AnimSlider " + (start + 0.45f * (end - start)));
        Assert.Equal(Canvas.animslider.value * (Timeline.endtime - Timeline.initTime) + Timeline.initTime, (float)director.time, 4);
        // 0..90 degrees over the window: 45% of it reads 40 (+1).
        Assert.Equal("角度：", Canvas.textDynamicUnit.text);
        Assert.Equal("41°", Canvas.textDynamicNum.text);
        Assert.True(World.Find("PlayBtn").activeSelf);

        // Play on from there: past the window the readout clears; at the end it loops to the start.
        World.Run("click PlayBtn");
        Assert.True(Timeline.isStart);
        Assert.Equal("", Canvas.textDynamicNum.text);
        Engine.RunSeconds(10);
        Assert.True(Timeline.time < 2.5f);
    }

    [Fact]
    public void Highlight_FromTheListAndByClick_WithTheChineseName()
    {
        OpenFromList();
        var list = AnimationMenuItemManager.Instance.MainListViewParent;
        World.Run("click " + PathOf(list.Find("MenuPanel(Clone)/yuandong/menuBtn")));
        Assert.True(list.Find("SanJiaoJi_R_01").gameObject.activeSelf);
        string log = World.Logged(() => World.Run("click " + PathOf(list.Find("SanJiaoJi_R_01"))));
        Assert.Contains("jrAnimChinese; data:三角肌前部(右)", log);
        Assert.Equal("jirou_rig_SanJiaoJi_R_01", Timeline.currentHighJrName);
        Assert.True(ModelControll.instance.allModelData["jirou_rig_SanJiaoJi_R_01"].isSeleted);

        // A click on another muscle moves the highlight; the prime mover goes back to normal.
        log = World.Logged(() => World.Run("tap jirou_rig_XiongDaJi_R_01"));
        Assert.Contains("jrAnimChinese; data:胸大肌锁骨部(右)", log);
        Assert.True(ModelControll.instance.allModelData["jirou_rig_XiongDaJi_R_01"].isSeleted);
        Assert.False(ModelControll.instance.allModelData["jirou_rig_SanJiaoJi_R_01"].isSeleted);
    }

    [Fact]
    public void GroupLooks_AndHideFadeOthers()
    {
        OpenFromList();
        var antagonist = ModelControll.instance.allModelData["jirou_rig_SanJiaoJi_R_03"];
        var synergist = ModelControll.instance.allModelData["jirou_rig_XiongDaJi_R_01"];
        Assert.False(antagonist.isActive);
        // The antagonist button starts on its third look (hidden); a press cycles back to normal.
        World.Run("click JRAnimBtn2");
        Assert.Equal(0, Canvas.jrAnimBtnElements[2].layer);
        Assert.True(antagonist.isActive);
        World.Run("click JRAnimBtn1");
        Assert.Equal(1, Canvas.jrAnimBtnElements[1].layer);
        World.Run("click JRAnimBtn1");
        Assert.False(synergist.isActive);
        World.Run("click JRAnimBtn1");
        Assert.True(synergist.isActive);

        // Hide the others: the group buttons go and clicks highlight nothing until they are shown again.
        World.Run("rn AnimationHideJR x");
        Assert.False(synergist.isActive);
        Assert.False(World.Find("JRAnimBtn0").activeSelf);
        World.Run("rn jrAnim XiongDaJi_R_01");
        Assert.NotEqual("jirou_rig_XiongDaJi_R_01", Timeline.currentHighJrName);
        World.Run("rn AnimationShowJR x");
        Assert.True(synergist.isActive);
        Assert.True(World.Find("JRAnimBtn0").activeSelf);
        World.Run("rn AnimationAlphaJR x");
        Assert.True(synergist.isTranslucent);
        World.Run("rn AnimationUnalphaJR x");
        Assert.False(synergist.isTranslucent);
    }

    [Fact]
    public void Exit_ReturnsToTheViewItWasOpenedFrom()
    {
        OpenFromList();
        int loaded = LoadPrefab.instance.secondLoadPerfabList.Count;
        World.Run("rn back x");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal("YD0101047", PublicData.instance.ydjpNoun.nounNo);
        Assert.False(Timeline.isMotorAnatomy);
        Assert.False(Timeline.isStart);
        Assert.Equal(0, Timeline.pad.time);
        Assert.Null(World.Find("DA0100001(Clone)"));
        Assert.Equal(loaded - 1, LoadPrefab.instance.secondLoadPerfabList.Count);
        Assert.False(Canvas.gameObject.activeSelf);
        Assert.True(UIFunction.instance.canvas_main.activeSelf);
        Assert.Equal(Vector3.one, TouchCtrl.instance.mMoveObject.transform.localScale);
        Assert.True(ModelControll.instance.allModelData["SanJiaoJi_R_01"].isActive);
        Assert.Equal(Selected, ModelControll.instance.get_selection_list().Select(m => m.name));
        Assert.True(ModelControll.instance.allModelData["SanJiaoJi_R_01"].isSeleted);
        Assert.True(ModelControll.instance.allModelData["HuanZhuiC1"].isActive);
        Assert.True(ModelClickController.instance.enabled);
    }

    /// <summary>The React Native command on a left muscle: the right-side animation plays mirrored (its rows and
    /// the view with the left muscle made for the try, removed after), and closing restores the selection.</summary>
    [Fact]
    public void TheCommandMirrorsALeftMuscle_AndCloseRestores() => DataTests.OnShippedDatabase(() =>
    {
        // the deltoid's three parts are chosen together
        foreach (var part in new[] { "01", "02", "03" })
            DBUtils._DBInstance().InsertValues("ydjp_submodel", new[] { "SanJiaoJi_L_" + part, "三角肌(左)", "Deltoid (left)", "", "肌肉", "2", "shoulder", "2", "(-0.4,0,0)" });
        DBUtils._DBInstance().InsertValues("ydjp_noun", new[] { "CS000008", "", "", "", "肩部", "2", "", "", "", "", "", "{\"SanJiaoJi_L_01\":1,\"SanJiaoJi_R_01\":1}", "", "", "MODELS" });
        DBUtils._DBInstance().CloseDB();
        try
        {
            World.Start(MainConfig.WebInterface);
            World.Run("rn UserPremission UserStatusVip");
            World.Run("rn changeSubmodel CS000008");
            World.Run("rn selectSubmodel SanJiaoJi_L_01");
            string log = World.Logged(() => World.Run("rn OpenMuscleAnimation DA0100001"));
            Assert.Equal(SceneTYPE.MUSCLE_ANIMATION, SceneManagement.instance.CurrentSubScene.SceneType);
            Assert.True(Timeline.isMirrorState);
            Assert.Equal(-1f, TouchCtrl.instance.mMoveObject.transform.localScale.x);
            Assert.Equal(-1f, Timeline.yuandongJRList[0].transform.localScale.x);
            Assert.Equal("jirou_rig_SanJiaoJi_R_01", Timeline.currentHighJrName);
            Assert.Contains("jrAnimChinese; data:三角肌前部(右)_左", log);
            // the lists sent on name the left side
            Assert.Contains("\"yuandong_rn_list\": \"三角肌前部(左)#0#SanJiaoJi_R_01\"", log);

            World.Run("rn CloseMuscleAnimation x");
            Assert.Null(SceneManagement.instance.CurrentSubScene);
            Assert.False(Timeline.isMirrorState);
            Assert.Equal(Vector3.one, TouchCtrl.instance.mMoveObject.transform.localScale);
            Assert.Equal("CS000008", PublicData.instance.ydjpNoun.nounNo);
            Assert.True(ModelControll.instance.allModelData["SanJiaoJi_L_01"].isSeleted);
        }
        finally
        {
            DBUtils._DBInstance().DeleteValues("ydjp_submodel", new[] { "sm_en_name", "Deltoid (left)" });
            DBUtils._DBInstance().DeleteValues("ydjp_noun", new[] { "nounNo", "CS000008" });
            DBUtils._DBInstance().CloseDB();
        }
    });
}
