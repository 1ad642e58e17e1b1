// Stand-in for the Unity engine's script runtime: calls the scripts' messages (Awake, Update...) by name, runs
// coroutines, Invoke/InvokeRepeating, SendMessage/BroadcastMessage. Method look-ups are cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, FixedUpdate = 3, Update = 4, LateUpdate = 5,
            OnDisable = 6, OnDestroy = 7, OnApplicationQuit = 8;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The parameterless method of that name, private ones of base classes included (the most derived wins).
        internal static MethodInfo Find(Type type, string name, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static MethodInfo[] Methods(Type type)
        {
            if (!cache.TryGetValue(type, out MethodInfo[] ms))
            {
                ms = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++) ms[i] = Find(type, names[i], typeof(MonoBehaviour));
                cache[type] = ms;
            }
            return ms;
        }

        internal static void Call(MonoBehaviour mb, int message)
        {
            MethodInfo m = Methods(mb.GetType())[message];
            if (m == null) return;
            object result = Invoke(mb, m, null);
            if (result is IEnumerator e && message == Start) mb.StartCoroutine(e);
        }

        // Runs the method; an exception is logged and the frame goes on, as in Unity.
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void CallOnAsset(ScriptableObject s, string name)
        {
            MethodInfo m = Find(s.GetType(), name, typeof(ScriptableObject));
            if (m != null) Invoke(s, m, null);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        // The first frame a value yielded now lets the routine go on in.
        static int NextFrame { get { return Engine.InStep ? Engine.Frame + 1 : Engine.Frame; } }

        // Runs the routine until it waits on something (or ends).
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                if (Wait(c, top.Current)) return;
            }
        }

        // Sets what c waits on; false when it goes on at once (a nested routine, a finished coroutine).
        static bool Wait(Coroutine c, object y)
        {
            c.waitingOn = y;
            c.readyFrame = NextFrame;
            switch (y)
            {
                case WaitForSeconds w: c.readyTime = Time.time + w.seconds; return true;
                case WaitForEndOfFrame _: c.readyFrame = Engine.phase == Engine.Phase.EndOfFrame ? Engine.Frame + 1 : Engine.Frame; return true;
                case Coroutine other: if (other.done) { c.waitingOn = null; return false; } return true;
                case CustomYieldInstruction _: return true;
                case AsyncOperation _: return true;
                case IEnumerator nested: c.waitingOn = null; c.stack.Push(nested); return false;
                // WaitForFixedUpdate lands here, so it counts as a plain frame wait. It resumes in
                // the first Coroutines.Run at or after readyFrame that is not the end-of-frame
                // pass, rather than after the next physics step as in Unity.
                default: return true;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waitingOn is WaitForEndOfFrame) return endOfFrame && Engine.Frame >= c.readyFrame;
            if (endOfFrame || Engine.Frame < c.readyFrame) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.readyTime - 1e-4f;
                case Coroutine other: return other.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (!Ready(c, endOfFrame)) continue;
                c.waitingOn = null;
                Advance(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.owner == owner) routine.done = true;
        }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running) if (c.owner == owner && c.routine == routine) c.done = true;
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running) if (c.owner == owner && c.methodName == methodName) c.done = true;
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running) if (c.owner == owner) c.done = true;
        }
        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Pending { public MonoBehaviour owner; public string name; public float due, repeat; public bool cancelled; }
        static readonly List<Pending> all = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string name, float time, float repeat)
        {
            all.Add(new Pending { owner = owner, name = name, due = Time.time + time, repeat = repeat });
        }

        internal static void Run()
        {
            foreach (Pending p in all.ToArray())
            {
                if (p.cancelled || p.owner.destroyed) { p.cancelled = true; continue; }
                if (Time.time < p.due - 1e-4f) continue;
                if (p.repeat < 0f) p.cancelled = true;
                else p.due = Math.Max(p.due + p.repeat, Time.time + 1e-3f);
                MethodInfo m = Messages.FindMethod(p.owner.GetType(), p.name, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
                else Lifecycle.Invoke(p.owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            }
            all.RemoveAll(p => p.cancelled);
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Pending p in all) if (p.owner == owner && (name == null || p.name == name)) p.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (Pending p in all) if (!p.cancelled && p.owner == owner && (name == null || p.name == name)) return true;
            return false;
        }

        internal static void Clear() { all.Clear(); }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The methods named so, with no or one parameter, most derived first.
        static MethodInfo[] Named(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] ms))
            {
                List<MethodInfo> l = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Declared))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
                ms = l.ToArray();
                cache[(type, name)] = ms;
            }
            return ms;
        }

        // With an argument: a one-parameter method taking it, else a parameterless one; without: parameterless first.
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument, object argument = null)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Named(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (argument == null ? !ps[0].ParameterType.IsValueType || !withArgument : ps[0].ParameterType.IsInstanceOfType(argument))) one = m;
            }
            return withArgument ? one ?? none : none ?? one;
        }

        static bool Deliver(GameObject g, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, hasValue, value);
                if (m == null) continue;
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                Lifecycle.Invoke(mb, m, args);
            }
            return received;
        }

        static void Report(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!g.activeInHierarchy) return;
            Report(Deliver(g, name, value, hasValue), name, options);
        }

        internal static void Broadcast(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!g.activeInHierarchy) return;
            Report(BroadcastTree(g, name, value, hasValue), name, options);
        }

        static bool BroadcastTree(GameObject g, string name, object value, bool hasValue)
        {
            bool received = Deliver(g, name, value, hasValue);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.activeSelfFlag && !child.go.destroyed) received |= BroadcastTree(child.go, name, value, hasValue);
            return received;
        }
    }
}
