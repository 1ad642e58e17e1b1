// The model prefabs of the Addressables keys that the program loads, registered with the engine stand-in: there
// is no art here, so each is a blank prefab whose PrefabData lists one blank part (Model, MeshRenderer,
// MeshCollider) for each row of the content database's ydjp_submodel that its system holds.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Repository;
using DB_Classes;
using UnityEngine;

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
        var repository = new DbRepository<ydjp_submodel>();
        repository.CreateDb(Application.streamingAssetsPath + "/db/fensaro-ydjp.db");
        var rows = repository.Select<ydjp_submodel>(row => true).ToList();
        repository.Close();
        foreach (var key in Keys)
        {
            SystemOf.TryGetValue(key, out var system);
            Register(key, rows.Where(row => row.right_menu_name == system).Select(row => row.sm_name));
        }
    }

    /// <summary>A blank model prefab under key, with one part for each name.</summary>
    public static GameObject Register(string key, IEnumerable<string> parts)
    {
        var prefab = new GameObject(key);
        var models = new List<Model>();
        foreach (var part in parts)
        {
            var child = new GameObject(part);
            child.transform.SetParent(prefab.transform);
            child.AddComponent<MeshRenderer>();
            child.AddComponent<MeshCollider>();
            models.Add(child.AddComponent<Model>());
        }
        var data = prefab.AddComponent<PrefabData>();
        data.models = models.ToArray();
        data.name = models.Select(model => model.name).ToArray();
        AssetRegistry.Register(key, prefab);
        return prefab;
    }
}
