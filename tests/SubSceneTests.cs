using System.Linq;
using UnityEngine;
using Xunit;

public class SubSceneTests
{
    // Each test opens the main view first; that ChangeView throws in UIFunction.ClearBtnClick (clearBtn unwired, the
    // model view's wiring, issue 5) at the time of writing: unskip once it opens.
    const string NeedsMainView = "needs the main view to open (UIFunction.SelfClearBtnClick wiring, issue 5)";

    const string Jg = "{\"ydjp_noun\":{\"nounNo\":\"GXJG0001\",\"rm_list\":\"1\",\"secondLoad\":\"skeletal_2\",\"sceneType\":\"ALL_BONE_STRUCTRURE\"," +
        "\"submodelList\":\"{\\\"HuanZhuiC1\\\":1,\\\"ShuZhuiC2\\\":1,\\\"JingZhuiC3\\\":1}\"},\"ydjp_bzjg\":{\"id\":2," +
        "\"sm_name\":\"JingZhuiC3_HengTuKong\",\"type\":\"JG\",\"r\":\"0.6\",\"g\":\"0.2\",\"b\":\"0.4\",\"description\":\"横突上的孔，有椎动脉通过。\",\"camera_params\":\"{\\\"camera_pos\\\":{\\\"x\\\":0,\\\"y\\\":0,\\\"z\\\":-3},\\\"camera_parent_rot\\\":{\\\"x\\\":0,\\\"y\\\":90,\\\"z\\\":0},\\\"camera_parent_pos\\\":{\\\"x\\\":0,\\\"y\\\":1.4,\\\"z\\\":0}}\"}}";

    /// <summary>The main view YD0101047, opened as the home page does; returns its shown models.</summary>
    static string[] MainView()
    {
        World.Start();
        World.Run("rn changeSubmodel YD0101047");
        return Shown();
    }

    static string[] Shown() => ModelControll.instance.currentModelData.Keys
        .Where(name => ModelControll.instance.allModelData.TryGetValue(name, out var model) && model.isActive).OrderBy(n => n).ToArray();

    [Fact]
    public void BoneStructureShowsTheRowsDescriptionAndBackRestoresTheMainView()
    {
        var main = MainView();
        World.Run("rn chooseGXJG " + Jg);
        World.Run("frames 60");
        Assert.Equal(SceneTYPE.BONE_STRUCTRURE, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.True(BoneJieGou.instance.gameObject.activeSelf);
        Assert.Contains("横突上的孔，有椎动脉通过。", World.Show("MenuItemManager/SimpleContent"));
        World.Run("rn back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.False(BoneJieGou.instance.gameObject.activeSelf);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void ArterySupportHighlightsTheTappedModelAndNamesIt()
    {
        var main = MainView();
        World.Run("rn OpenArterySupport {\"highModelName\":\"HuanZhuiC1\",\"modelList\":\"HuanZhuiC1,ShuZhuiC2\",\"camera_params\":\"\"}");
        Assert.Equal(new[] { "HuanZhuiC1", "ShuZhuiC2" }, Shown());
        World.Run("tap ShuZhuiC2");
        Assert.True(ModelControll.instance.allModelData["ShuZhuiC2"].isSeleted);
        Assert.Contains("枢椎", World.Show("MenuItemManager/SimpleContent"));
        World.Run("rn back");
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal(main, Shown());
    }

    [Fact]
    public void ArCopiesTheModelsUnderArModelAndCloseRestores()
    {
        var main = MainView();
        World.Run("rn voiceAR");
        Assert.Equal(SceneTYPE.AR, SceneManagement.instance.CurrentSubScene.SceneType);
        Assert.False(LoadPrefab.instance.modelParent.gameObject.activeSelf);
        Assert.NotNull(ARControll.instance.go3.GetComponentsInChildren<Model>(true).FirstOrDefault(m => m.name == "HuanZhuiC1"));
        World.Run("rn back");
        Assert.True(LoadPrefab.instance.modelParent.gameObject.activeSelf);
        Assert.Null(SceneManagement.instance.CurrentSubScene);
        Assert.Equal(main, Shown());
    }
}
