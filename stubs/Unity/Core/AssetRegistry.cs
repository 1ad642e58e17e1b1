// Stand-in for the Unity engine's asset store (what Resources, AssetBundle and Addressables load from): the host
// registers assets under keys; any other key gives a blank placeholder named after it (missing art).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AssetRegistry
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // A GameObject registered here becomes a prefab: kept out of the scene.
        public static void Register(string key, Object asset)
        {
            if (asset is GameObject g) Placeholder.MakeAsset(g);
            assets[key] = asset;
        }

        public static bool TryGet(string key, out Object asset)
        {
            if (key != null && assets.TryGetValue(key, out asset) && asset != null) return true;
            asset = null;
            return false;
        }

        // The asset under key as type (a component of a registered GameObject for a component type), else a blank
        // placeholder of that type, kept under the key. A program component is never invented: null then.
        public static Object GetOrPlaceholder(string key, Type type)
        {
            if (type == null || type == typeof(Object)) type = typeof(GameObject);
            if (TryGet(key, out Object found))
            {
                if (type.IsInstanceOfType(found)) return found;
                if (found is GameObject fg && typeof(Component).IsAssignableFrom(type)) return fg.GetComponent(type);
            }
            string name = key == null ? "" : key.Substring(key.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = found as GameObject;
                if (g == null)
                {
                    g = Placeholder.NewAsset(name);
                    if (key != null) assets[key] = g;
                }
                return type == typeof(GameObject) ? g : g.GetComponent(type);
            }
            if (type.IsAbstract || type.Assembly != typeof(Object).Assembly) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            if (key != null && found == null) assets[key] = blank;
            return blank;
        }

        public static void Clear() { assets.Clear(); }
    }

    // Blank stand-ins for content the code expects (see GameObject.isPlaceholder).
    internal static class Placeholder
    {
        internal static GameObject NewAsset(string name)
        {
            GameObject g = new GameObject(name);
            g.isPlaceholder = true;
            MakeAsset(g);
            return g;
        }

        internal static void MakeAsset(GameObject g)
        {
            if (g.isAsset) return;
            g.transform.SetParent(null, false);
            bool wasActive = g.activeInHierarchy;
            g.isAsset = true;
            if (wasActive) Engine.HierarchyActivationChanged(g);
        }

        internal static Transform NewChild(Transform parent, string name)
        {
            GameObject c = new GameObject(name);
            c.isPlaceholder = true;
            c.transform.SetParent(parent, false);
            return c.transform;
        }
    }
}
