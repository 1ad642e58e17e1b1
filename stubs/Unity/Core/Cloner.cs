// Stand-in for the Unity engine's Instantiate and scene loading: the deep copy of an object's hierarchy with its
// components (serialized fields copied; references into the copied hierarchy point into the copy), and the filling
// of scene-wired fields (FieldFiller).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.NewIdentity();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map, 0);
            root.name = source.name + "(Clone)";
            Transform rt = root.transform;
            if (position.HasValue)
            {
                if (parent != null) rt.SetParent(parent, false);
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent != null)
            {
                rt.SetParent(parent, false);
                if (worldSpace) { rt.position = source.transform.position; rt.rotation = source.transform.rotation; }
            }
            else
            {
                rt.localPosition = source.transform.position;
                rt.localRotation = source.transform.rotation;
            }
            root.isAsset = false;
            if (root.activeInHierarchy) Engine.HierarchyActivationChanged(root);
            return original is GameObject ? root : (Object)map[original];
        }

        // Copies one object and its children; the copy is kept out of the scene (isAsset) until it is placed.
        static GameObject CloneTree(GameObject src, GameObject parentCopy, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(src.name);
            if (src.transform is RectTransform) g.UseRectTransform();
            g.isAsset = parentCopy == null;
            g.activeSelfFlag = src.activeSelfFlag;
            g.layer = src.layer;
            g.tag = src.tag;
            g.isPlaceholder = src.isPlaceholder;
            g.transform.CopyFrom(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            if (parentCopy != null)
            {
                g.transform.parentTransform = parentCopy.transform;
                parentCopy.transform.children.Add(g.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                g.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.go.destroyed) CloneTree(child.go, g, map, pairs);
            return g;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        // The fields Unity would serialize: of the program's types, public or [SerializeField] ones of a serializable
        // kind; of the stand-ins' own types, all (they hold what Unity keeps serialized).
        static FieldInfo[] CopiedFields(Type t)
        {
            if (!copied.TryGetValue(t, out FieldInfo[] fs))
            {
                List<FieldInfo> l = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != engine && !(IsSerialized(f) && Serializable(f.FieldType))) continue;
                    l.Add(f);
                }
                fs = l.ToArray();
                copied[t] = fs;
            }
            return fs;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsAbstract || t == typeof(object) || t.IsGenericType) return false;
            return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in CopiedFields(t))
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, map, depth));
                return copy;
            }
            // Listeners added by code are not serialized: the copy's events start empty.
            if (t.Namespace == "UnityEngine.Events") return Activator.CreateInstance(t);
            if (t.IsDefined(typeof(SerializableAttribute), false) && depth < 10 && !typeof(Delegate).IsAssignableFrom(t))
            {
                if (map.TryGetValue(v, out object done)) return done;
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, t, map, depth + 1);
                return copy;
            }
            return v;
        }
    }

    // Unity fills a script's serialized fields from the scene. The stand-in gives each such field of a program
    // script that is still null, when its object first becomes active: for an engine component, a new child named
    // after the field holding one (a UI control built as the GameObject > UI menu builds it); for GameObject, a new
    // child; for a program component, the scene's one (inactive ones too), else a new inactive child with it (a part
    // of the owner's UI that the code shows when it needs it); for a string, "".
    // The new children are blank placeholders of the scene's content (see AssetRegistry).
    internal static class FieldFiller
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        static FieldInfo[] Fields(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fs))
            {
                List<FieldInfo> l = new List<FieldInfo>();
                for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Declared))
                        if (Cloner.IsSerialized(f) && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(string) || typeof(Component).IsAssignableFrom(f.FieldType)))
                            l.Add(f);
                fs = l.ToArray();
                cache[type] = fs;
            }
            return fs;
        }

        internal static void Fill(MonoBehaviour mb)
        {
            if (mb.filled) return;
            mb.filled = true;
            foreach (FieldInfo f in Fields(mb.GetType()))
            {
                if (!ReferenceEquals(f.GetValue(mb), null)) continue;
                object value = Make(mb, f.FieldType, f.Name);
                if (value != null) f.SetValue(mb, value);
            }
        }

        static object Make(MonoBehaviour owner, Type type, string fieldName)
        {
            if (type == typeof(string)) return "";
            if (type == typeof(GameObject)) return NewChild(owner, fieldName);
            if (type.Assembly == engine)
            {
                if (type.IsAbstract) return null;
                GameObject child = NewChild(owner, fieldName);
                // a UI object's parts are UI objects: a Transform asked of them later stays the one handed out
                if (type == typeof(Transform) && owner.transform is RectTransform) type = typeof(RectTransform);
                Component c = type == typeof(Transform) ? child.transform : child.AddComponent(type);
                if (c is IMenuBuilt menu) menu.BuildAsMenu();
                return c;
            }
            foreach (Object found in Engine.FindObjects(type, true)) return found;
            if (type.IsAbstract) return null;
            GameObject holder = NewChild(owner, fieldName);
            holder.SetActive(false);
            return holder.AddComponent(type);
        }

        static GameObject NewChild(MonoBehaviour owner, string name)
        {
            GameObject g = new GameObject(name) { isPlaceholder = true };
            g.transform.SetParent(owner.transform, false);
            return g;
        }
    }
}
