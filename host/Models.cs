// The model prefabs of the Addressables keys that the program loads, registered with the engine stand-in: there
// is no art here, so each is a blank prefab whose PrefabData lists one blank part (Model, MeshRenderer,
// MeshCollider) for each row of the content database's ydjp_submodel that its system holds; likewise the
// muscle animations (ydjp_animation) and the trigger-point scene (TriggerSubmodel).
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Repository;
using DB_Classes;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public static class Models
{
    static readonly string[] Keys =
    {
        "GG", "JR", "JiRouQiZhiDian", "connective_1", "connective_2", "connective_3", "connective_4", "arterial_1",
        "arterial_2", "arterial_3", "arterial_4", "venous_1", "venous_2", "venous_3", "venous_4", "nervous_1",
        "nervous_2", "nervous_3", "digestive_1", "digestive_2", "lymphatic_1", "lymphatic_2", "respiratory_1",
        "respiratory_2", "integumentary_1", "integumentary_2", "integumentary_3", "integumentary_4", "endocrine_1",
        "urogenital_1", "skeletal_2", "skeletal_3", "skeletal_4",
    };

    static readonly Dictionary<string, string> SystemOf = new Dictionary<string, string>
    {
        ["GG"] = "骨骼", ["skeletal_2"] = "骨骼", ["skeletal_3"] = "骨骼", ["skeletal_4"] = "骨骼", ["JR"] = "肌肉",
        ["nervous_1"] = "神经",
    };

    public static void Register()
    {
        var rows = Rows<ydjp_submodel>();
        foreach (var key in Keys)
        {
            SystemOf.TryGetValue(key, out var system);
            Register(key, rows.Where(row => row.right_menu_name == system).Select(row => row.sm_name));
        }
        // An animation: its muscles' rig parts (jirou_rig_ and the part), played by a timeline with the bone and
        // muscle tracks that TimeLineController binds to GG and JR.
        foreach (var row in Rows<ydjp_animation>())
        {
            var parts = new[] { row.yuandong_list, row.xietong_list, row.jiekang_list }.SelectMany(list => list.Split(','));
            var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
            foreach (var track in new[] { "guge_take", "jirou_take" }) timeline.CreateTrack<AnimationTrack>(null, track).CreateDefaultClip();
            Register(row.am_no, parts.Select(part => "jirou_rig_" + part)).AddComponent<PlayableDirector>().playableAsset = timeline;
        }
        // The trigger-point scene (CFDControll): the skin's pain areas, and the trigger points that cfdModelList lists.
        var skin = new GameObject("ChuFaDianPF");
        var points = new GameObject("CFD-TONGQU").AddComponent<cfdModelList>();
        foreach (var row in Rows<TriggerSubmodel>())
        {
            Part(skin, row.tenton_quyu);
            points.cfdModel.Add(Part(points.gameObject, row.trigger_no));
        }
        AssetRegistry.Register(skin.name, skin);
        AssetRegistry.Register(points.name, points.gameObject);
    }

    static List<T> Rows<T>() where T : new()
    {
        var repository = new DbRepository<T>();
        repository.CreateDb(Application.streamingAssetsPath + "/db/fensaro-ydjp.db");
        var rows = repository.Select<T>(row => true).ToList();
        repository.Close();
        return rows;
    }

    /// <summary>A blank part under parent.</summary>
    static GameObject Part(GameObject parent, string name)
    {
        var part = new GameObject(name);
        part.transform.SetParent(parent.transform);
        part.AddComponent<MeshRenderer>();
        part.AddComponent<MeshCollider>();
        return part;
    }

    /// <summary>A blank model prefab under key, with one part for each name.</summary>
    public static GameObject Register(string key, IEnumerable<string> parts)
    {
        var prefab = new GameObject(key);
        var models = new List<Model>();
        foreach (var part in parts) models.Add(Part(prefab, part).AddComponent<Model>());
        var data = prefab.AddComponent<PrefabData>();
        data.models = models.ToArray();
        data.name = models.Select(model => model.name).ToArray();
        AssetRegistry.Register(key, prefab);
        return prefab;
    }
}
