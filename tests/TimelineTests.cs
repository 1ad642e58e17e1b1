using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

public class TimelineTests
{
    [Fact]
    public void Scratch()
    {
        World.Build();
        Models.Register("JR", new[] { "QianXieJiaoJi_R", "SanJiaoJi_R_01", "SanJiaoJi_R_02", "SanJiaoJi_R_03", "XiongDaJi_R_01", "XieFangJi_R_01" });
        Engine.RunSeconds(5);
        var prefab = Models.Register("DA0100001", new[] { "jirou_rig_SanJiaoJi_R_01", "jirou_rig_XiongDaJi_R_01", "jirou_rig_SanJiaoJi_R_03" });
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.CreateTrack<AnimationTrack>(null, "guge_take").CreateDefaultClip().duration = 3;
        timeline.CreateTrack<AnimationTrack>(null, "jirou_take").CreateDefaultClip().duration = 3;
        prefab.AddComponent<PlayableDirector>().playableAsset = timeline;
        World.Run("rn changeSubmodel YD0101047");
        ModelControll.instance.ChooseModelByName("SanJiaoJi_R_01");
        World.Run("rn OpenMuscleAnimation DA0100001");
        var t = TimeLineController.instance;
        System.Console.WriteLine("STATE " + t.isMotorAnatomy + " " + t.time + " " + t.yuandongJRList.Count);
    }
}
