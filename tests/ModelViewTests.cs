// The model view: loading, opening a view by noun, selecting, hide/fade/isolate/explode, undo, reset, split,
// the search and library panels, the check tool, cursor picking, turning and zooming, clear screen, tools, draw mode.
using Assets.Scripts.Repository;
using DB_Classes;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests start the web build and drive it through World.Run lines: rn, tap (with an optional
/// tap count), click, type, key, drag, wheel, pinch and touch.
/// </summary>
public class ModelViewTests
{
    static Model M(string name) => ModelControll.instance.allModelData[name];

    /// <summary>
    /// Data defaults to "x", which fills the slot for commands that take no payload.
    /// </summary>
    static void Rn(string name, string data = "x") => World.Run($"rn {name} {data}");

    /// <summary>
    /// Names of the active parts, sorted so the result can be compared with a fixed array whatever
    /// order allModelData yields.
    /// </summary>
    static string[] Shown() => ModelControll.instance.allModelData.Values.Where(m => m.isActive).Select(m => m.name).OrderBy(n => n).ToArray();

    /// <summary>Adds a view to the working copy of the content database.</summary>
    static void Noun(string no, string submodels, string secondLoad = "")
    {
        // submodels is written as "{name:state,...}". In the first test, state 1 shows a part, 2
        // shows it translucent and 0 leaves it hidden. The other text columns get empty strings,
        // rm_list gets "1", and sceneType gets MODELS.
        var repository = new DbRepository<ydjp_noun>();
        repository.CreateDb(PublicData.instance.dbPath);
        repository.Insert(new ydjp_noun
        {
            nounNo = no, nounName = no, rm_list = "1", layer_list = "", rm_layerlist_list = "", rm_repeat = "", camera_params = "",
            camParentRot = "", camParentPos = "", collection_b = "", nounType = "", cameraDistance = "",
            submodelList = submodels, secondLoad = secondLoad, sceneType = "MODELS",
        });
        repository.Close();
    }

    static void Tap(string name) => World.Run("tap " + name);

    /// <summary>
    /// Records the full shown set, turns on multi selection and taps HuanZhuiC1. It returns the
    /// shown set so callers can check later that everything came back; callers tap more parts to
    /// add to the choice.
    /// </summary>
    static string[] MultiChosen() { World.Start(MainConfig.WebInterface); var all = Shown(); Rn("MultiSelectionOpen"); Tap("HuanZhuiC1"); return all; }

    [Fact]
    public void ChangeViewShowsTheNounsSubmodelsInTheirStatesAndResetsCameraAndUndo()
    {
        World.Start(MainConfig.WebInterface);
        // A web start opens the YD0101047 view.
        Assert.Equal("YD0101047", SceneManagement.instance.CurrentMainScene.GetSceneName());
        // Dirties the state before the view change: a hide that can be undone (RecoverBtn enabled)
        // and a view scaled by 3.
        Tap("HuanZhuiC1");
        Rn("hideSel");
        Assert.True(UIFunction.instance.RecoverBtn.interactable);
        TouchCtrl.instance.mMoveObject.transform.localScale = Vector3.one * 3;
        // Example: HuanZhuiC1:1 stays opaque, SanJiaoJi_R_01:2 is translucent, and
        // QianXieJiaoJi_R:0 is left out of Shown().
        Noun("TEST0001", "{HuanZhuiC1:1,SanJiaoJi_R_01:2,QianXieJiaoJi_R:0}");
        Rn("changeSubmodel", "TEST0001");
        Assert.Equal(new[] { "HuanZhuiC1", "SanJiaoJi_R_01" }, Shown());
        Assert.True(M("SanJiaoJi_R_01").isTranslucent);
        Assert.False(M("HuanZhuiC1").isTranslucent || M("HuanZhuiC1").isSeleted);
        Assert.Equal(SceneTYPE.MODELS, SceneManagement.instance.CurrentMainScene.SceneType);
        Assert.Equal("TEST0001", SceneManagement.instance.CurrentMainScene.GetSceneName());
        // The change resets the view. Scale goes back to one, the model parent sits under
        // mMoveObject's first child, undo is disabled and nothing stays selected.
        Assert.Equal(Vector3.one, TouchCtrl.instance.mMoveObject.transform.localScale);
        Assert.Equal(TouchCtrl.instance.mMoveObject.transform.GetChild(0), LoadPrefab.instance.modelParent.parent);
        Assert.False(UIFunction.instance.RecoverBtn.interactable);
        Assert.Empty(ModelControll.instance.get_selection_list());
    }

    [Fact]
    public void SecondLoadBringsANounsPrefabAndUnloadsOldOnesBeyondThree()
    {
        World.Start(MainConfig.WebInterface);
        // Five rounds. Each registers prefab "Extra i" holding "ExtraPart i", plus a noun that
        // second-loads it beside HuanZhuiC1, and checks that only those two parts show once
        // loading is ready.
        for (int i = 1; i <= 5; i++)
        {
            Models.Register("Extra" + i, new[] { "ExtraPart" + i });
            Noun("EXTRA000" + i, "{ExtraPart" + i + ":1,HuanZhuiC1:1}", "Extra" + i);
            Rn("changeSubmodel", "EXTRA000" + i);
            Assert.Equal(new[] { "ExtraPart" + i, "HuanZhuiC1" }, Shown());
            Assert.True(LoadPrefab.instance.getLoadReady());
        }
        // After the fifth round the first prefab's part and its clone are gone. The newest
        // prefab's part and the base HuanZhuiC1 remain.
        Assert.False(ModelControll.instance.allModelData.ContainsKey("ExtraPart1"));
        Assert.Null(World.Find("Extra1(Clone)"));
        Assert.True(ModelControll.instance.allModelData.ContainsKey("ExtraPart5"));
        Assert.True(ModelControll.instance.allModelData.ContainsKey("HuanZhuiC1"));
    }

    [Fact]
    public void LowMemoryStartGetsReadyAndAnAssetInFlightIsNotLoadedTwice()
    {
        // World.Build sets up the scene without waiting for readiness, so the engine is run five
        // seconds to let both loading flags turn true.
        World.Build(MainConfig.WebInterface);
        World.Get<LoadPrefab>("LoadPrefab").loadMemorySize = LOAD_MEMORY_SIZE.LOW; // the last first-stage asset has no low-memory alias
        Engine.RunSeconds(5);
        Assert.True(LoadPrefab.instance.getLoadReady() && LoadPrefab.instance.LoadFinished);

        World.Build(MainConfig.WebInterface);
        Engine.Step(); // GG, the first asset, is being instantiated
        // Asking for GG through SecondLoadModel while it is still being instantiated must not
        // produce a second clone in either list.
        LoadPrefab.instance.SecondLoadModel("X", new List<string> { "GG" });
        Engine.RunSeconds(5);
        Assert.Single(LoadPrefab.instance.prefabs.Concat(LoadPrefab.instance.secondLoadPerfabList), g => g.name == "GG(Clone)");
    }

    [Fact]
    public void TapSelectsHighlightsAndPublishesTheChineseNameTapAgainDeselects()
    {
        World.Start(MainConfig.WebInterface);
        Tap("HuanZhuiC1");
        Assert.True(M("HuanZhuiC1").isSeleted);
        // Selecting tints the part's material with Model.HightColor.
        Assert.Equal(Model.HightColor, M("HuanZhuiC1").GetComponent<Renderer>().material.color);
        // The selected part's Chinese name is published in CheckModel.currModel and shown in
        // MessagePanel_PC.
        Assert.Equal("寰椎", CheckModel.currModel["Chinese"].ToString());
        Assert.True(World.Find("MessagePanel_PC").activeSelf);
        // In single selection, tapping another part replaces the selection.
        Tap("ShuZhuiC2");
        Assert.False(M("HuanZhuiC1").isSeleted);
        Assert.Equal(new[] { M("ShuZhuiC2") }, ModelControll.instance.get_selection_list());
        // A second passes before tapping the same part again, so the two taps are not read as a
        // double tap. Read as single taps, the second one deselects and restores the normal
        // colour.
        Engine.RunSeconds(1);
        Tap("ShuZhuiC2");
        Assert.False(M("ShuZhuiC2").isSeleted);
        Assert.Empty(ModelControll.instance.get_selection_list());
        Assert.NotEqual(Model.HightColor, M("ShuZhuiC2").GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void ADoubleTapRunsTheSingleClickOncePerClickAndEndsAsTwoClicks()
    {
        World.Start(MainConfig.WebInterface);
        string log = World.Logged(() => World.Run("tap HuanZhuiC1 2"));
        // Splitting the log on the marker gives one piece more than the number of matches, so two
        // "single click event" lines are expected. The two clicks select and then deselect the
        // part.
        Assert.Equal(2, log.Split("single click event").Length - 1);
        Assert.False(M("HuanZhuiC1").isSeleted);
        Assert.Empty(ModelControll.instance.get_selection_list());
    }

    [Fact]
    public void SceneModelsBackSelectKeepsTheWholeSelectionChosen()
    {
        World.Build();
        // Bare GameObjects with Model components are enough for SceneModels; no loaded view is
        // needed.
        var models = new[] { "A", "B" }.Select(name => new GameObject(name).AddComponent<Model>()).ToArray();
        var scene = new GameObject("SceneModels").AddComponent<SceneModels>();
        Engine.Step();
        scene.InitModel(models);
        // BackSelectModel sets the selection to the given list: only models[1] ends up chosen and
        // flagged.
        scene.BackSelectModel(new List<Model> { models[1] });
        Assert.Equal(new[] { models[1] }, scene.getSelects());
        Assert.True(models[1].isSeleted);
    }

    [Fact]
    public void MultiSelectKeepsEachTappedPartAndALinkedGroupComesInWhole()
    {
        World.Start(MainConfig.WebInterface);
        Models.Register("Linked", new[] { "SanJiaoJi_R_02" });
        Noun("LINK0001", "{SanJiaoJi_R_01:1,SanJiaoJi_R_02:1,SanJiaoJi_R_03:1,HuanZhuiC1:1}", "Linked");
        Rn("changeSubmodel", "LINK0001");
        // Tapping SanJiaoJi_R_02 selects SanJiaoJi_R_01, _02 and _03 together.
        Tap("SanJiaoJi_R_02");
        Assert.Equal(new[] { "SanJiaoJi_R_01", "SanJiaoJi_R_02", "SanJiaoJi_R_03" }, ModelControll.instance.get_selection_list().Select(m => m.name));
        Assert.True(M("SanJiaoJi_R_02").isSeleted);
        Rn("MultiSelectionOpen");
        Tap("HuanZhuiC1");
        Assert.True(M("HuanZhuiC1").isSeleted && M("SanJiaoJi_R_02").isSeleted);
        // With multi selection on, the tapped HuanZhuiC1 joins the group, giving 4 names.
        Assert.Equal(4, ModelControll.instance.get_selection_scene_model_name_count());
        Engine.RunSeconds(1);
        // After a pause, a second tap removes only HuanZhuiC1 and leaves the three linked parts,
        // so the count is 3.
        Tap("HuanZhuiC1");
        Assert.False(M("HuanZhuiC1").isSeleted);
        Assert.Equal(3, ModelControll.instance.get_selection_scene_model_name_count());
        // Closing multi selection clears the whole selection.
        Rn("MultiSelectionClose");
        Assert.Empty(ModelControll.instance.get_selection_list());
    }

    [Fact]
    public void HideHideOthersFadeFadeOthersAndUndoBringsEachStepBack()
    {
        World.Start(MainConfig.WebInterface);
        var all = Shown();
        Tap("HuanZhuiC1");
        Rn("hideSel");
        Assert.False(M("HuanZhuiC1").isActive);
        // BackLastStep undoes the hide. All parts show again, and the part that was hidden is
        // selected once more.
        UIFunction.instance.BackLastStep();
        Assert.Equal(all, Shown());
        Assert.True(M("HuanZhuiC1").isSeleted);
        Assert.Equal(new[] { M("HuanZhuiC1") }, ModelControll.instance.get_selection_list());
        // hideOther toggles: the first call leaves only the selection shown, and the second shows
        // all again.
        Rn("hideOther");
        Assert.Equal(new[] { "HuanZhuiC1" }, Shown());
        Rn("hideOther");
        Assert.Equal(all, Shown());
        // alphaSel toggles the selection's translucency the same way.
        Rn("alphaSel");
        Assert.True(M("HuanZhuiC1").isTranslucent);
        Rn("alphaSel");
        Assert.False(M("HuanZhuiC1").isTranslucent);
        // alphaOther fades only the unselected parts. BackLastStep then clears the fade while the
        // selection stays.
        Rn("alphaOther");
        Assert.True(M("ShuZhuiC2").isTranslucent && M("XieFangJi_R_01").isTranslucent);
        Assert.False(M("HuanZhuiC1").isTranslucent);
        UIFunction.instance.BackLastStep();
        Assert.False(M("ShuZhuiC2").isTranslucent);
        Assert.True(M("HuanZhuiC1").isSeleted);
    }

    [Fact]
    public void IsolateShowsOnlyTheSelectionZoomsToItExplodesAndBackRestores()
    {
        var all = MultiChosen();
        // Adds Di1LeiGu_R to the multi selection, so two parts are isolated.
        Tap("Di1LeiGu_R");
        var huan = M("HuanZhuiC1").transform;
        var place = huan.localPosition;
        // The middle of the stored positions is (-0.1,0.15,0). The view's first child is moved by
        // its negative, (0.1,-0.15,0).
        Rn("iso");
        Assert.Equal(SceneTYPE.ISOLATE, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.Equal(new[] { "Di1LeiGu_R", "HuanZhuiC1" }, Shown());
        // centred on the middle of the two parts' stored positions (0,0.3,0) and (-0.2,0,0)
        Assert.Equal(new Vector3(0.1f, -0.15f, 0), TouchCtrl.instance.mMoveObject.transform.GetChild(0).localPosition);
        // the two parts' distance in the view's space (the zoom box scales the view meanwhile)
        float Apart() => Vector3.Distance(huan.position, M("Di1LeiGu_R").transform.position) / TouchCtrl.instance.mMoveObject.transform.localScale.x;
        // Boom must push the parts apart by more than 0.01 view units. ClearBoom brings the
        // distance back to three decimals.
        float before = Apart();
        World.Run("click CanvasIsoEntity/Boom");
        Assert.True(Apart() > before + 0.01f);
        World.Run("click CanvasIsoEntity/ClearBoom");
        Assert.Equal(before, Apart(), 3);
        // Leaving the isolation while still exploded restores the full view and the part's
        // original place, and leaves emptyGames empty.
        World.Run("click CanvasIsoEntity/Boom");
        Rn("back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal(all, Shown());
        Assert.Equal(place, huan.localPosition);
        Assert.Empty(ModelControll.instance.emptyGames);
    }

    [Fact]
    public void ResetBringsBackTheViewAndSingleSelection()
    {
        var all = MultiChosen();
        Rn("hideSel");
        // Turns the view 90 degrees so the reset is seen to bring rotation back to identity.
        TouchCtrl.instance.mMoveObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        // The reset also ends multi selection, shows hidden parts and disables undo.
        World.Run("click Button-Reset");
        Assert.Equal(all, Shown());
        Assert.False(ModelControll.instance.Multi_Selection);
        Assert.Equal(Quaternion.identity, TouchCtrl.instance.mMoveObject.transform.rotation);
        Assert.False(UIFunction.instance.RecoverBtn.interactable);
    }

    [Fact]
    public void SplitModeDragsAPartDoubleTapPutsItBackAndCloseRestoresAll()
    {
        World.Start(MainConfig.WebInterface);
        var part = M("HuanZhuiC1").transform;
        var place = part.localPosition;
        World.Run("click Button-Split");
        Assert.Equal(SceneTYPE.SPLIT, SceneManagement.instance.CurrentSubScene.SceneType);
        Tap("HuanZhuiC1");
        World.Run("drag 200 100");
        Assert.NotEqual(place, part.localPosition);
        // A double tap in split mode puts the dragged part back in its place.
        World.Run("tap HuanZhuiC1 2");
        Assert.Equal(place, part.localPosition);
        World.Run("drag 200 100");
        Assert.NotEqual(place, part.localPosition);
        // Closing split mode returns a dragged part to its place, leaves no sub-scene current and
        // clears isSpliteMode.
        UIFunction.instance.CloseSplitMode();
        Assert.Equal(place, part.localPosition);
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.False(SplitMode.isSpliteMode);
    }

    [Fact]
    public void SearchPanelListsMatchingPartsAndSelectsTheOneClicked()
    {
        World.Start(MainConfig.WebInterface);
        UIFunction.instance.OpenSearch();
        // Typing into SearchInput lists every part whose Chinese name matches. Here that is the
        // three deltoid parts, sorted because list order is not checked.
        World.Run("type SearchPanel_PC/SearchInput 三角肌");
        var items = World.Get<SearchModelController>("SearchPanel_PC").listContent;
        Assert.Equal(new[] { "三角肌中部(右)", "三角肌前部(右)", "三角肌后部(右)" }, items.Select(item => item.GetComponentInChildren<Text>().text).OrderBy(t => t));
        World.Run("type SearchPanel_PC/SearchInput 斜角");
        Assert.Single(items);
        // Clicking the single match selects that part, publishes its name and closes the search
        // panel.
        items[0].GetComponent<Button>().onClick.Invoke();
        Assert.True(M("QianXieJiaoJi_R").isSeleted);
        Assert.Equal("前斜角肌(右)", CheckModel.currModel["Chinese"].ToString());
        Assert.False(World.Find("SearchPanel_PC").activeSelf);
    }

    [Fact]
    public void ModelLibrarySwitchesToTheClickedModule()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("click ToolBar/Library");
        // The library item is found by its label text; clicking it opens the MXST101F view after a
        // second.
        var item = World.Find("ChangeView_PC").GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>()?.text == "颈部骨骼");
        Assert.NotNull(item.transform.GetChild(0).GetComponent<Image>().sprite); // its icon from the back-end
        item.onClick.Invoke();
        Engine.RunSeconds(1);
        Assert.Equal("MXST101F", SceneManagement.instance.CurrentMainScene.GetSceneName());
        Assert.Equal(new[] { "Di1LeiGu_R", "HuanZhuiC1", "JingZhuiC3", "ShuZhuiC2" }, Shown());
    }

    [Fact]
    public void CheckToolBrowsesACategoryAndSavesTheRemarkLocallyAndOnTheBackend()
    {
        World.Start(MainConfig.WebInterface);
        var check = World.Get<CheckModel>("CheckModel");
        // The arrow keys step through the category's parts and select each one.
        World.Run("key DownArrow");
        Assert.Equal("ShuZhuiC2", check.smName.GetComponent<Text>().text);
        Assert.True(M("ShuZhuiC2").isSeleted);
        World.Run("key UpArrow");
        Assert.Equal("HuanZhuiC1", check.smName.GetComponent<Text>().text);
        // UpArrow at index 0 stays at 0, and five DownArrows stop at maxIndexModel. The last part
        // is Di1LeiGu_R, which the saved row names.
        World.Run("key UpArrow");
        Assert.Equal(0, check.currIndexModel);
        for (int i = 0; i < 5; i++) World.Run("key DownArrow");
        Assert.Equal(check.maxIndexModel, check.currIndexModel);
        // The Guid suffix makes the remark unique, so the query finds only the row this run saved.
        string remark = "裂缝" + Guid.NewGuid().ToString("N");
        World.Run("type CheckModel/RemarkInput " + remark);
        check.Save.GetComponent<Button>().onClick.Invoke();
        using var db = new SqliteConnection("Data Source=" + Application.streamingAssetsPath + "/db/fensaro-ydjp.db");
        db.Open();
        var command = db.CreateCommand();
        command.CommandText = "select sm_name from ydjp_check_error where remark = $r";
        command.Parameters.AddWithValue("$r", remark);
        Assert.Equal("Di1LeiGu_R", command.ExecuteScalar());
        // Backend.Output collects the lines sent to the back-end. The test takes its lock while
        // searching them for the remark.
        lock (Backend.Output) Assert.Contains(Backend.Output, line => line.Contains(remark));
    }

    [Fact]
    public void WheelZoomsDragTurnsAndTheCursorToolPicksAModel()
    {
        World.Start(MainConfig.WebInterface);
        var move = TouchCtrl.instance.mMoveObject.transform;
        float z = move.position.z;
        World.Run("wheel 0.1"); // ChangeScale: 1% a step, about the background's point
        Assert.Equal(1.01f, move.localScale.x, 3);
        // The z position scales by the same 1.01 as the view.
        Assert.Equal(z * 1.01f, move.position.z, 3);
        World.Run("drag 100 0");
        // A 100 px drag to the right turns the view by -30 degrees, which eulerAngles reports as
        // 330.
        Assert.Equal(330f, move.eulerAngles.y, 1);

        // PlayByLongClick picks on the next release and then closes the cursor.
        World.Run("click CursorModeCanvas/PlayByLongClick"); // the next release picks, and the cursor closes
        World.Run("tap JingZhuiC3");
        Assert.Equal("第3颈椎", CheckModel.currModel["Chinese"].ToString());
        Assert.False(World.Find("CursorModeCanvas/Cursor").activeSelf);
        // PlayByButton keeps picking on each release, so the later tap on ShuZhuiC2 is the one
        // published. Close hides the cursor.
        World.Run("click CursorModeCanvas/PlayByButton"); // each release picks, until closed
        World.Run("tap HuanZhuiC1");
        World.Run("tap ShuZhuiC2");
        Assert.Equal("枢椎", CheckModel.currModel["Chinese"].ToString());
        World.Run("click CursorModeCanvas/Cursor/Close");
        Assert.False(World.Find("CursorModeCanvas/Cursor").activeSelf);
    }

    [Fact]
    public void TwoFingersApartZoomInTogetherZoomOutOneFingerTurnsAndATouchPicks()
    {
        World.Start(MainConfig.WebInterface);
        var move = TouchCtrl.instance.mMoveObject.transform;
        World.Run("pinch 100"); // 100 px apart, then 200
        Assert.Equal(2f, move.localScale.x, 3);
        // The scale follows the ratio of finger distances. 100 px to 200 px gives 2, then 100 px
        // to 25 px gives 2 × 0.25 = 0.5.
        World.Run("pinch -75");
        Assert.Equal(0.5f, move.localScale.x, 3);
        // One finger dragged 100 px on the background turns the view like a mouse drag and selects
        // nothing. A touch that does not move picks the part under it.
        World.Run("touch BG 100 0");
        Assert.Equal(330f, move.eulerAngles.y, 1);
        Assert.Empty(ModelControll.instance.get_selection_list());
        World.Run("touch HuanZhuiC1 0 0");
        Assert.True(M("HuanZhuiC1").isSeleted);
    }

    [Fact]
    public void AHiddenButtonCannotBeClicked()
    {
        World.Start(MainConfig.WebInterface);
        Tap("HuanZhuiC1");
        Rn("iso"); // one part: no explode
        var place = M("HuanZhuiC1").transform.localPosition;
        World.Run("click CanvasIsoEntity/Boom");
        // The hidden Boom button ignores the click, so the part keeps its place.
        Assert.Equal(place, M("HuanZhuiC1").transform.localPosition);
    }

    [Fact]
    public void ChangeViewEndsWithTheTitleMessageThatTakesDownTheLoadingOverlay()
    {
        World.Start(MainConfig.WebInterface);
        var overlays = LoadingManager.GetInstance().Parent;
        // SetLoading(true) activates an overlay under LoadingManager's Parent. The view change
        // ends with every overlay there inactive.
        UIFunction_PC.instance.SetLoading(true);
        Assert.Contains(overlays.Cast<Transform>(), t => t.gameObject.activeSelf);
        Rn("changeSubmodel", "YD0101047");
        Assert.DoesNotContain(overlays.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void ClearScreenHidesTheUiToolboxNeedsVipAndDrawModeStopsPicking()
    {
        World.Start(MainConfig.WebInterface);
        var ui = UIFunction.instance;
        // The Clear button logs hideUI and deactivates every uiList entry. A second click logs
        // showUI and shows uiList[6] again.
        Assert.Contains("hideUI", World.Logged(() => World.Run("click ToolBar/Clear")));
        Assert.All(ui.uiList, go => Assert.False(go.activeSelf));
        Assert.Contains("showUI", World.Logged(() => World.Run("click ToolBar/Clear")));
        Assert.True(ui.uiList[6].activeSelf);
        World.Run("click ToolBar/Clear");
        Assert.Contains("showUI", World.Logged(() => World.Run("click Button-Reset"))); // a new view un-clears
        // ClickTools opens ToolsGO only for a VIP user; for a normal user it stays hidden.
        UserStateS.instance.userState = UserStateS.UserState.UserStatusNormal;
        ui.ClickTools();
        Assert.False(ui.ToolsGO.activeSelf);
        UserStateS.instance.userState = UserStateS.UserState.UserStatusVip;
        ui.ClickTools();
        Assert.True(ui.ToolsGO.activeSelf);
        // Draw mode disables ModelClickController, so a tap selects nothing until
        // EnterOrExitprintingModel(false) enables it again.
        Rn("voicePaint");
        Assert.True(ui.canvasDrawLineEntity.gameObject.activeSelf);
        Assert.False(ModelClickController.instance.enabled);
        Tap("HuanZhuiC1");
        Assert.False(M("HuanZhuiC1").isSeleted);
        ui.EnterOrExitprintingModel(false);
        Assert.True(ModelClickController.instance.enabled);
    }
}
