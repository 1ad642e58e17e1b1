// Stand-in for the Unity engine (UnityEngine.Resources, AssetBundle, AssetBundleCreateRequest): loads go through the
// AssetRegistry (what the host registered, else a blank placeholder named after the key).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return AssetRegistry.GetOrPlaceholder(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return AssetRegistry.GetOrPlaceholder(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance) { return AssetRegistry.GetOrPlaceholder(path, systemTypeInstance); }
        public static T GetBuiltinResource<T>(string path) where T : Object { return AssetRegistry.GetOrPlaceholder(path, typeof(T)) as T; }
    }

    // A bundle file; its assets are looked up in the AssetRegistry by asset name.
    public class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundle b = new AssetBundle();
            b.name = Path.GetFileNameWithoutExtension(path);
            AssetBundleCreateRequest r = new AssetBundleCreateRequest { assetBundle = b };
            r.Complete();
            return r;
        }

        public T LoadAsset<T>(string name) where T : Object { return AssetRegistry.GetOrPlaceholder(name, typeof(T)) as T; }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
