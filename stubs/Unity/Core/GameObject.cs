// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene with its components, active state,
// tag and layer; Find by name or path or tag, AddComponent/GetComponent, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool activeSelfFlag = true;
        internal bool isAsset;            // a prefab/asset: not part of the scene, never active in the hierarchy
        internal bool isPlaceholder;      // blank stand-in for missing content (see AssetRegistry)
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            base.SetName(name);
            m_transform = new Transform();
            AttachTransform(m_transform);
            Engine.Register(this);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal void AttachTransform(Transform t)
        {
            t.go = this;
            components.Insert(0, t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get { return objectTag; } set { objectTag = value ?? "Untagged"; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfFlag) return false;
                Transform p = m_transform.parentTransform;
                return p == null ? !isAsset : p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (before != activeInHierarchy) Engine.HierarchyActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent r = (RequireComponent)a;
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && need != componentType && GetComponent(need) == null && !need.IsAbstract) AddComponent(need);
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform)) return m_transform is RectTransform rt ? rt : UseRectTransform();
                return m_transform;
            }
            if (NeedsRectTransform(componentType) && !(m_transform is RectTransform)) UseRectTransform();
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        // UI components live on a RectTransform, as in Unity.
        static bool NeedsRectTransform(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems" || t.Name == "Canvas" || t.Name == "CanvasGroup" || t.Name == "CanvasRenderer") return true;
            return false;
        }

        // Replaces the plain Transform by a RectTransform keeping place, parent and children.
        internal RectTransform UseRectTransform()
        {
            Transform old = m_transform;
            RectTransform rt = new RectTransform();
            rt.go = this;
            rt.TakeOver(old);
            components[components.IndexOf(old)] = rt;
            m_transform = rt;
            old.destroyed = true;
            return rt;
        }

        internal bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly && !t.IsAbstract && !t.IsInterface; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A placeholder adds any missing engine component the first time it is asked for, so
            // the caller gets a component instead of null; Unity's GetComponent never adds a
            // component and gives null when there is none.
            if (isPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && IsEngineType(type)) return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(typeof(T), l, false, false); return l.ToArray(); }
        public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l, false, false); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); Collect(typeof(T), results, false, false); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            Collect(type, l, true, includeInactive, true);
            if (l.Count > 0) return l[0];
            // As in GetComponent, a placeholder adds the engine component it lacks instead of
            // returning null, which Unity never does.
            if (isPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && IsEngineType(type)) return AddComponent(type);
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(typeof(T), l, true, includeInactive); return l.ToArray(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { List<Component> l = new List<Component>(); Collect(type, l, true, includeInactive); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(typeof(T), results, true, includeInactive); }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            // This climbs through inactive objects as well, whereas Unity's GetComponentInParent
            // without includeInactive returns only components on active objects.
            for (Transform t = m_transform; t != null; t = t.parentTransform)
                foreach (Component c in t.go.components)
                        if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Active within its own tree (a prefab's parts count as active if set so).
        bool ActiveInTree()
        {
            for (Transform t = m_transform; t != null; t = t.parentTransform) if (!t.go.activeSelfFlag) return false;
            return !destroyed;
        }

        void Collect<T>(Type type, List<T> into, bool children, bool includeInactive, bool firstOnly = false)
        {
            if (children && !includeInactive && !ActiveInTree()) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add((T)(object)c); if (firstOnly) return; }
            if (!children) return;
            foreach (Transform child in m_transform.children.ToArray())
            {
                if (!includeInactive && !child.go.activeSelfFlag) continue;
                child.go.Collect(type, into, true, includeInactive, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
        public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }

        // Active objects only, by name or by "A/B" path (a leading "/" anchors at a root).
        public static GameObject Find(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Engine.FindInScene(name);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined just yields an empty array here, while Unity throws for
            // an undefined tag.
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject g in Engine.SceneObjects())
                if (g.objectTag == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
}
