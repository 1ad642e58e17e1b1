// The sub-scenes, each entered by its message or button from the main view YD0101047, one action, and left.
using System;
using System.Linq;
using Assets.Scripts.Repository;
using DB_Classes;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SubSceneTests
{
    /// <summary>The main view YD0101047, opened as the home page does; returns its shown models.</summary>
    static string[] MainView()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("rn IsLandSpace false"); // React Native's start: the layers, then the view
        World.Run("rn changeSubmodel YD0101047");
        // The names returned here are the baseline that each test compares Shown() against after
        // leaving its sub-scene.
        return Shown();
    }

    /// <summary>
    /// Keeps only names that are found in allModelData and whose model is active, then sorts them,
    /// so that two snapshots compare with Assert.Equal whatever the dictionary order.
    /// </summary>
    static string[] Shown() => ModelControll.instance.currentModelData.Keys
        .Where(name => ModelControll.instance.allModelData.TryGetValue(name, out var model) && model.isActive).OrderBy(n => n).ToArray();

    /// <summary>
    /// Opens a repository on PublicData's database path, reads one matching row and closes the
    /// repository before returning, so no connection is held between lookups.
    /// </summary>
    static T Row<T>(Func<T, bool> where) where T : new()
    {
        var db = new DbRepository<T>();
        db.CreateDb(PublicData.instance.dbPath);
        var row = db.SelectOne(where);
        db.Close();
        return row;
    }

    /// <summary>
    /// Builds the JSON that the React Native commands carry: the ydjp_noun row for the noun number
    /// under "ydjp_noun" and the given row under rowName, e.g. the GXJG0001 noun with the ydjp_bzjg
    /// row of id 2 for the structure viewer.
    /// </summary>
    static string Payload(string noun, string rowName, object row) =>
        JsonConvert.SerializeObject(new System.Collections.Generic.Dictionary<string, object> { ["ydjp_noun"] = Row<ydjp_noun>(n => n.nounNo == noun), [rowName] = row });

    /// <summary>
    /// Descriptions from every sub-scene are read from this one panel.
    /// </summary>
    static string Message() => World.Show("MenuItemManager/SimpleContent");

    [Fact]
    public void BoneStepperRefusesNonVipThenStepsThroughItsFourLevelsAndBackToNone()
    {
        var main = MainView();
        var stepper = GugeViewChange.instance;
        // As a normal user the add click is refused: num is expected at 1, no loading prefab
        // appears, and the logout panel asks the user to open VIP.
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        World.Run("click " + stepper.addBtn.name);
        Assert.Equal(1, stepper.num);
        Assert.False(World.Find("LoadingPrefab(Clone)").activeSelf);
        Assert.True(UIFunction_PC.instance.logoutPanel.gameObject.activeSelf);
        Assert.Contains("开通VIP", UIFunction_PC.instance.logoutPanel.ShowMsg.text);

        // Once the user is VIP, each add click advances one level: level 2 opens StartStopTest on
        // noun QZDZL001, and levels 3 and 4 switch the noun to GXJG0001 and GXBZ0002, after which
        // add is disabled.
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        World.Run("click " + stepper.addBtn.name);
        // Thirty frames let the level-2 scene settle before its state is read.
        World.Run("frames 30");
        Assert.Equal(2, stepper.num);
        Assert.True(StartStopTest.instance.gameObject.activeSelf);
        Assert.Equal("QZDZL001", PublicData.instance.ydjpNoun.nounNo);
        Assert.False(World.Find("LoadingPrefab(Clone)").activeSelf);
        foreach (var noun in new[] { "GXJG0001", "GXBZ0002" })
        {
            World.Run("click " + stepper.addBtn.name);
            Assert.Equal(noun, PublicData.instance.ydjpNoun.nounNo);
        }
        Assert.False(stepper.addBtn.interactable);
        // Four reduce clicks walk num through 3, 2, 1 and 0; at 0 the start-stop view closes and
        // the four bone models leave the shown set.
        for (int level = 3; level >= 0; level--)
        {
            World.Run("click " + stepper.reduceBtn.name);
            Assert.Equal(level, stepper.num);
        }
        Assert.False(StartStopTest.instance.gameObject.activeSelf);
        Assert.Equal(main.Except(new[] { "Di1LeiGu_R", "HuanZhuiC1", "JingZhuiC3", "ShuZhuiC2" }), Shown()); // level 0: no bones
    }

    /// <summary>
    /// Each row gives the rn command, the noun number, the ydjp_bzjg row id sent, the expected
    /// sub-scene type, the viewer component whose GameObject (found by the type's name) must
    /// appear, and a piece of its description.
    /// </summary>
    [Theory]
    [InlineData("chooseGXJG", "GXJG0001", 2, SceneTYPE.BONE_STRUCTRURE, typeof(BoneJieGou), "横突上的孔，有椎动脉通过。")]
    [InlineData("chooseGXBZ", "GXBZ0002", 1, SceneTYPE.BONE_SIGN, typeof(BoneMark), "寰椎前弓前面正中的小隆起。")]
    public void BoneViewerShowsTheRowsDescriptionAndBackRestores(string command, string noun, int id, SceneTYPE type, Type viewer, string description)
    {
        var main = MainView();
        World.Run("rn " + command + " " + Payload(noun, "ydjp_bzjg", Row<ydjp_bzjg>(row => row.id == id)));
        World.Run("frames 60");
        Assert.Equal(type, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.True(World.Find(viewer.Name).activeSelf);
        Assert.Contains(description, Message());
        // Back must clear the sub-scene, hide the viewer and leave exactly the models that were
        // shown before entering.
        World.Run("rn back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.False(World.Find(viewer.Name).activeSelf);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void PsjTapsALandmarkOnTheMaskAndBackLeavesForTheHomePage()
    {
        var main = MainView();
        // the nerve's 8-bit mask made for the try, all of it landmark 1's colour (the tap hits texture point 0,0)
        var row = Row<ydjp_bzjg>(r => r.id == 1);
        var mask = new Texture2D(2, 2);
        var colour = new Color32(51, 102, 153, 255);
        mask.SetPixels32(Enumerable.Repeat(colour, 4).ToArray());
        var nerve = ModelControll.instance.allModelData["Di5JingShenJing_L"];
        // Setting _MaskTex replaces the nerve's mask for this test, so the tap reads this colour
        // and copies it into _ChoseColor.
        nerve.GetComponent<MeshRenderer>().material.SetTexture("_MaskTex", mask);
        // PSJFB001 makes PSJ the main scene and brings up the GXBZProduct landmark view.
        World.Run("rn changeSubmodel PSJFB001");
        Assert.Equal(SceneTYPE.PSJ, SceneManagement.instance.CurrentMainScene.SceneType);
        Assert.True(GXBZProduct.instance.gameObject.activeSelf);
        World.Run("tap Di5JingShenJing_L");
        Assert.False(nerve.isSeleted); // model clicks are off in this view
        // GetColor returns floats, so the cast back to Color32 compares bytes: 51/255 = 0.2
        // converts back to 51 exactly, and the same holds for 102 and 153.
        Assert.Equal(colour, (Color32)nerve.GetComponent<MeshRenderer>().material.GetColor("_ChoseColor"));
        Assert.Contains(row.description, Message());
        // Back from this main scene goes to the home page and closes the description panel;
        // re-entering YD0101047 must not bring back GXBZProduct.
        World.Run("rn back");
        Assert.True(World.Find("Home_PC").activeSelf);
        Assert.False(MenuItemManager.Instance.SimpleContent.gameObject.activeSelf);
        World.Run("rn changeSubmodel YD0101047");
        Assert.False(GXBZProduct.instance.gameObject.activeSelf);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void StartStopShowsTheMuscleAndItsOriginAndBackAfterTwoPicksRestores()
    {
        var main = MainView();
        // chooseQZD with the QZDZL001 noun and the ydjp_rgb row for SanJiaoJi_R_01 enters the
        // start-stop sub-scene.
        var pick = "rn chooseQZD " + Payload("QZDZL001", "ydjp_rgb", Row<ydjp_rgb>(row => row.mod_name == "SanJiaoJi_R_01"));
        World.Run(pick);
        World.Run(pick); // a second pick keeps the main scene saved by the first
        World.Run("frames 60");
        Assert.Equal(SceneTYPE.START_STOP, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.True(ModelControll.instance.allModelData["SanJiaoJi_R_01"].gameObject.activeSelf);
        Assert.Contains("锁骨外侧1/3", Message());
        World.Run("rn back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.False(StartStopTest.instance.gameObject.activeSelf);
        Assert.Equal(main, Shown());
        // Tapping HuanZhuiC1 selects it before the V2 commands run; these take names,
        // camera_params and muscle as JSON fields.
        World.Run("tap HuanZhuiC1");
        Assert.True(ModelControll.instance.allModelData["HuanZhuiC1"].isSeleted);
        World.Run("rn chooseQZD_V2 {\"names\":\"HuanZhuiC1\",\"camera_params\":\"\",\"muscle\":\"SanJiaoJi_R_01\"}");
        // The second V2 call replaces the first, so only ShuZhuiC2 and the muscle remain shown and
        // HuanZhuiC1 is gone.
        World.Run("rn chooseQZD_V2 {\"names\":\"ShuZhuiC2\",\"camera_params\":\"\",\"muscle\":\"SanJiaoJi_R_01\"}");
        Assert.Equal(new[] { "SanJiaoJi_R_01", "ShuZhuiC2" }, Shown());
        World.Run("rn back");
        Assert.Equal(main, Shown());
        // After back, taps must still select models.
        World.Run("tap ShuZhuiC2");
        Assert.True(ModelControll.instance.allModelData["ShuZhuiC2"].isSeleted);
    }

    [Fact]
    public void ArterySupportHighlightsTheTappedModelAndNamesIt()
    {
        var main = MainView();
        // OpenArterySupport shows only the models in the comma-separated modelList; highModelName
        // is the model sent for highlighting.
        World.Run("rn OpenArterySupport {\"highModelName\":\"HuanZhuiC1\",\"modelList\":\"HuanZhuiC1,ShuZhuiC2\",\"camera_params\":\"\"}");
        Assert.Equal(new[] { "HuanZhuiC1", "ShuZhuiC2" }, Shown());
        World.Run("tap ShuZhuiC2");
        Assert.True(ModelControll.instance.allModelData["ShuZhuiC2"].isSeleted);
        Assert.Contains("枢椎", Message());
        World.Run("rn back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void ArCopiesTheModelsUnderArModelAndCloseRestores()
    {
        var main = MainView();
        // voiceAR hides the model parent, the main canvas, the toolbar and the main camera, and
        // shows ARCanvas with a copy, go3, parented under Void3DUIScript's Model.
        World.Run("rn voiceAR");
        Assert.Equal(SceneTYPE.AR, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.False(LoadPrefab.instance.modelParent.gameObject.activeSelf);
        Assert.True(World.Find("ARCanvas").activeSelf);
        Assert.False(UIFunction.instance.canvas_main.activeSelf || World.Find("ToolBar").activeSelf || World.Find("Main Camera").activeSelf);
        Assert.Same(Void3DUIScript.instance.Model.transform, ARControll.instance.go3.transform.parent);
        Assert.NotNull(ARControll.instance.go3.GetComponentsInChildren<Model>(true).FirstOrDefault(m => m.name == "HuanZhuiC1"));
        Assert.Contains("markerless tracking started", World.Logged(() => World.Run("tap Location"))); // placed
        Assert.True(Void3DUIScript.instance.Model.activeSelf && World.Find("Refresh").activeSelf);
        Assert.DoesNotContain("Exception", World.Logged(() => World.Run("touch ARModel 30 0"))); // one finger turns the copy, two pinch it
        // The 30-unit one-finger drag turns the copy by -10 degrees about y: eulerAngles reports
        // it as 350, so subtracting 360 gives -10, checked to one decimal.
        Assert.Equal(-10f, ARControll.instance.go3.transform.eulerAngles.y - 360, 1);
        // A pinch of 100 scales Model to 1.28 on x, checked to two decimals.
        World.Run("pinch 100");
        Assert.Equal(1.28f, Void3DUIScript.instance.Model.transform.localScale.x, 2);
        // Back must undo every change voiceAR made and leave no sub-scene.
        World.Run("rn back");
        Assert.True(LoadPrefab.instance.modelParent.gameObject.activeSelf);
        Assert.True(UIFunction.instance.canvas_main.activeSelf && World.Find("ToolBar").activeSelf && World.Find("Main Camera").activeSelf);
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void TriggerPointsTapASkinPatchSearchAPointAndBackToTheSkin()
    {
        var main = MainView();
        // QUYU0000 opens the trigger-point view with the skin patches (cp) shown and point
        // ChuFaDian20 hidden.
        World.Run("rn changeSubmodel QUYU0000");
        var cfd = CFDControll.instance;
        Assert.True(cfd.cp.gameObject.activeSelf);
        Assert.False(World.Find("ChuFaDian20").activeSelf);
        // Tapping a patch records its name on the controller and colours the patch red.
        World.Run("tap TongQu20");
        Assert.Equal("TongQu20", cfd.name);
        Assert.Equal(Color.red, World.Find("TongQu20").GetComponent<MeshRenderer>().material.GetColor("_Color"));
        // selectCFD loads the point's row into thisqiu, shows the point and hides the patches.
        World.Run("rn selectCFD ChuFaDian20");
        Assert.Equal("三角肌触发点", cfd.thisqiu.ch_name);
        Assert.True(ModelControll.instance.allModelData["SanJiaoJi_R_01"].isSeleted); // its muscle stays highlighted
        Assert.True(World.Find("ChuFaDian20").activeSelf);
        Assert.False(cfd.cp.gameObject.activeSelf);
        World.Run("key B"); // the point's camera saved back as it stands: its rig turned -60, lifted 1.3
        var saved = Newtonsoft.Json.Linq.JObject.Parse(Row<TriggerSubmodel>(row => row.trigger_no == "ChuFaDian20").camera_params);
        // The rig's -60 degree turn is stored as 300, the same angle in the 0 to 360 range.
        Assert.Equal((300f, 1.3f), ((float)saved["camera_parent_rot"]["y"], (float)saved["camera_parent_pos"]["y"]));
        // backCFD returns from the point to the patches, and changing to YD0101047 then hides the
        // patches.
        World.Run("rn backCFD");
        Assert.True(cfd.cp.gameObject.activeSelf);
        Assert.False(World.Find("ChuFaDian20").activeSelf);
        World.Run("rn changeSubmodel YD0101047");
        Assert.False(cfd.cp.gameObject.activeSelf);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void TriggerPointWithoutItsRowStillShowsThePoint()
    {
        MainView();
        World.Run("rn changeSubmodel QUYU0000");
        // With the point's row deleted, selecting the point leaves thisqiu null, yet the point
        // still shows and the patches hide.
        var db = new DbRepository<TriggerSubmodel>();
        db.CreateDb(PublicData.instance.dbPath);
        db.Delete(Row<TriggerSubmodel>(row => row.trigger_no == "ChuFaDian20"));
        db.Close();
        World.Run("rn selectCFD ChuFaDian20");
        Assert.Null(CFDControll.instance.thisqiu);
        Assert.True(World.Find("ChuFaDian20").activeSelf);
        Assert.False(CFDControll.instance.cp.gameObject.activeSelf);
    }

    [Fact]
    public void IsolateZoomsUntilThePartMeetsTheBoxALargerPartLess()
    {
        // Rebuilds the main view, gives HuanZhuiC1's collider an empty mesh whose bounds have the
        // given size, isolates it, and returns mMoveObject's scale after 100 frames, by which time
        // the BoxPrefab clone must be gone.
        float Zoom(Vector3 size)
        {
            MainView(); // the part made a point or a unit box, 0.3 below the centre, the box's walls 1.5 from it
            ModelControll.instance.allModelData["HuanZhuiC1"].GetComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, size) };
            World.Run("tap HuanZhuiC1");
            World.Run("rn iso");
            World.Run("frames 100");
            Assert.Null(World.Find("BoxPrefab(Clone)"));
            return TouchCtrl.instance.mMoveObject.transform.localScale.x;
        }
        // The expected zooms follow from the setup: a point 0.3 below the centre needs 1.5 / 0.3 =
        // 5, and a unit box, whose lower face sits 0.3 + 0.5 = 0.8 below, needs 1.5 / 0.8 ≈ 1.9.
        Assert.Equal(5f, Zoom(Vector3.zero), 1);
        Assert.Equal(1.9f, Zoom(Vector3.one), 1);
    }
}
