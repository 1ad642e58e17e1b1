/*
 * Drives start-up frame by frame and checks that the loading panel, shown first while the login
 * panel stays hidden, tracks LoadPrefab's progress on its slider, then closes and hands over to
 * the login panel once prefabs are loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingPanelFollowsTheModelsThenHandsOverToTheLogin()
    {
        World.Build();
        Engine.Step();
        var loading = World.Find("LoadingPanel_PC");
        Assert.True(loading.activeSelf);
        Assert.False(World.Find("LoginViewPanel_PC").activeSelf);
        var slider = loading.GetComponent<LoadingPanel_PC>().slider;
        var shown = new List<float>();
        float percent = LoadPrefab.instance.Percent;
        // The 300-frame cap ends the loop even if the panel never closes, so the asserts after it
        // fail rather than the test running on.
        for (int frame = 0; frame < 300 && loading.activeSelf; frame++)
        {
            Engine.Step();
            // the panel reads LoadPrefab's progress in its Update: this frame's or the last one's
            if (loading.activeSelf) Assert.Contains(slider.value, new[] { percent, LoadPrefab.instance.Percent });
            shown.Add(slider.value);
            percent = LoadPrefab.instance.Percent;
        }
        Assert.True(shown.Distinct().Count() > 3);
        Assert.False(loading.activeSelf);
        Assert.NotEmpty(LoadPrefab.instance.prefabs);
        Assert.True(World.Find("LoginViewPanel_PC").activeSelf);
        Assert.Contains("请输入账号", World.Show("LoginViewPanel_PC"));
    }
}
