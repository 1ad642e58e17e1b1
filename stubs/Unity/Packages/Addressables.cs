// Stand-in for Unity's Addressables package (UnityEngine.AddressableAssets: Addressables, AssetReference): assets come
// from the engine stand-in's AssetRegistry (a key nobody registered gives a blank placeholder named after it). As with
// real loading, an operation finishes on the next frame: InstantiateAsync then makes the copy "<key>(Clone)".
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        // Objects handed out and not yet released: instances made, and loaded assets with their load counts.
        static readonly HashSet<GameObject> instances = new HashSet<GameObject>();
        static readonly Dictionary<Object, int> loaded = new Dictionary<Object, int>();

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
        {
            string name = KeyName(key);
            return new AsyncOperationHandle<GameObject>(new AssetOperation<GameObject>(name, () =>
            {
                GameObject prefab = (GameObject)AssetRegistry.GetOrPlaceholder(name, typeof(GameObject));
                GameObject copy = Object.Instantiate(prefab, parent, instantiateInWorldSpace);
                instances.Add(copy);
                return copy;
            }));
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string name = KeyName(key);
            return new AsyncOperationHandle<TObject>(new AssetOperation<TObject>(name, () =>
            {
                Object asset = AssetRegistry.GetOrPlaceholder(name, typeof(TObject));
                if (asset != null) loaded[asset] = loaded.TryGetValue(asset, out int n) ? n + 1 : 1;
                return asset is TObject t ? t : default;
            }));
        }

        // An instance made by InstantiateAsync is destroyed; a loaded asset loses one load.
        public static void Release<TObject>(TObject obj)
        {
            if (obj is GameObject g && instances.Remove(g))
            {
                Object.Destroy(g);
                return;
            }
            if (obj is Object asset && loaded.TryGetValue(asset, out int n))
            {
                if (n > 1) loaded[asset] = n - 1;
                else loaded.Remove(asset);
                return;
            }
            Debug.LogError("Addressables.Release was called on an object that Addressables was not previously aware of. Thus nothing is being released");
        }

        static string KeyName(object key) { return key is AssetReference r ? r.RuntimeKey?.ToString() : key?.ToString(); }
    }

    [Serializable]
    public class AssetReference
    {
        [SerializeField] string m_AssetGUID = "";

        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid ?? ""; }

        public virtual object RuntimeKey { get { return m_AssetGUID; } }
    }
}
