/*
 * An editor-creatable asset that stores Addressables asset references and prefab names in two
 * separate lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "PrefabConfig", menuName = "Prefab/PrefabConfig", order = 1)]
public class PrefabDataConfig : ScriptableObject
{
    public List<AssetReference> assetReferences = new List<AssetReference>();
    public List<string> prefabName = new List<string>();

}
