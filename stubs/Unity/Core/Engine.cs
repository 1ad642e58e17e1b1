// Stand-in for the Unity engine's player loop (UnityEngine.Engine, not a Unity API: the host and the tests drive it):
// the objects of the scene, the frame (Awake/OnEnable as objects become active, Start, FixedUpdate, Update,
// coroutines, LateUpdate, end-of-frame coroutines, destroy queue, time), Find for the host, Reset for tests.
// Objects made before the first Step (the host building the scene) wake up together in that Step, as a loaded scene
// does; from then on Awake/OnEnable run at once, as in Unity.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;
        public static int Frame { get; private set; }
        public static bool QuitRequested { get; set; }

        internal enum Phase { Outside, Start, Update, Late, EndOfFrame }
        internal static Phase phase = Phase.Outside;

        static readonly List<GameObject> objects = new List<GameObject>();
        static bool objectsDirty;
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly List<AsyncOperation> watched = new List<AsyncOperation>();
        static bool running, quitHandled;

        internal static bool InStep { get { return phase != Phase.Outside; } }

        // Web requests, downloads and video opens under way: while any is, frames keep pace with real time so that
        // replies arrive within the frames that a script waits.
        internal static int pendingRequests;

        // Unity's main-thread context: what other threads post runs in the frame.
        sealed class MainThreadContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { posted.Enqueue((d, state)); }
            public override void OperationStarted() { Interlocked.Increment(ref pendingRequests); }
            public override void OperationCompleted() { Interlocked.Decrement(ref pendingRequests); }
            internal void RunPosted()
            {
                while (posted.TryDequeue(out var p)) p.Item1(p.Item2);
            }
        }
        static readonly MainThreadContext context = new MainThreadContext();

        // ---- the loop ----
        public static void Step()
        {
            // The scene loads: Unity fills the serialized fields of every script, inactive ones too.
            if (!running) foreach (GameObject g in objects.ToArray()) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m) FieldFiller.Fill(m);
            running = true;
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
            if (Volatile.Read(ref pendingRequests) > 0) Thread.Sleep((int)(FrameTime * 1000));
            Input.BeginFrame();
            phase = Phase.Start;
            FlushPending();
            RunStarts();
            // FixedUpdate and the trigger events run exactly once per Step here, whatever
            // FrameTime is, while Unity calls FixedUpdate zero or more times per frame on its own
            // fixed timestep.
            ForLive(Lifecycle.FixedUpdate);
            Physics.RaiseTriggers();
            phase = Phase.Update;
            ForLive(Lifecycle.Update);
            Invokes.Run();
            context.RunPosted();
            Coroutines.Run(false);
            RaiseCompletedOperations();
            phase = Phase.Late;
            ForLive(Lifecycle.LateUpdate);
            phase = Phase.EndOfFrame;
            Coroutines.Run(true);
            ProcessDestroyQueue();
            if (objectsDirty) { objects.RemoveAll(g => g.destroyed); objectsDirty = false; }
            Time.Advance();
            Frame++;
            phase = Phase.Outside;
            if (QuitRequested && !quitHandled)
            {
                quitHandled = true;
                foreach (MonoBehaviour mb in live.ToArray()) Lifecycle.Call(mb, Lifecycle.OnApplicationQuit);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / FrameTime - 1e-4)); }

        // Destroys every object of the scene (registered assets stay) and starts the engine's state afresh.
        public static void Reset()
        {
            foreach (GameObject g in Roots) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            live.Clear(); startQueue.Clear(); pending.Clear(); destroyQueue.Clear(); watched.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Frame = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Screen.Reset();
            QuitRequested = false;
            quitHandled = false;
            running = false;
            phase = Phase.Outside;
        }

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> l = new List<GameObject>();
                foreach (GameObject g in objects)
                    if (!g.destroyed && !g.isAsset && g.transform.parentTransform == null) l.Add(g);
                return l;
            }
        }

        // A scene object whose content is unknown here: a blank placeholder (see AssetRegistry), for the host.
        public static GameObject Placeholder(string name)
        {
            return new GameObject(name) { isPlaceholder = true };
        }

        // An object of the scene, active or inactive, by name or "A/B/C" path (an active one preferred); "B#2" is the
        // second of those so named. It finds what is there and makes nothing (a placeholder's Transform.Find would).
        public static GameObject Find(string nameOrPath)
        {
            GameObject fallback = null;
            string[] parts = nameOrPath.Split('/');
            foreach (GameObject g in Named(SceneObjects(), parts[0]))
            {
                GameObject hit = g;
                for (int i = 1; i < parts.Length && hit != null; i++) hit = Named(hit.transform.children.Select(c => c.go), parts[i]).FirstOrDefault();
                if (hit != null && hit.activeInHierarchy) return hit;
                fallback ??= hit;
            }
            return fallback;
        }

        static IEnumerable<GameObject> Named(IEnumerable<GameObject> among, string part)
        {
            int hash = part.LastIndexOf('#');
            int n = hash > 0 && int.TryParse(part.Substring(hash + 1), out int k) ? k : 0;
            among = among.Where(g => g.name == (n > 0 ? part.Substring(0, hash) : part));
            return n > 0 ? among.Skip(n - 1).Take(1) : among;
        }

        // ---- objects ----
        internal static void Register(GameObject g) { objects.Add(g); }

        static bool InScene(GameObject g) { return !g.destroyed && !g.transform.root.go.isAsset; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (InScene(objects[i])) yield return objects[i];
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            bool wantGo = type.IsAssignableFrom(typeof(GameObject));
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject g = objects[i];
                if (includeInactive ? !InScene(g) : !g.activeInHierarchy) continue;
                if (wantGo) { yield return g; continue; }
                for (int j = 0; j < g.components.Count; j++)
                {
                    Component c = g.components[j];
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static GameObject FindInScene(string name)
        {
            string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in SceneObjects())
            {
                if (g.name != parts[0] || name.StartsWith("/") && g.transform.parentTransform != null) continue;
                GameObject hit = parts.Length > 1 ? g.transform.Find(parts[1])?.go : g;
                if (hit != null && hit.activeInHierarchy) return hit;
            }
            return null;
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject g in Roots) { if (g.transform == t) return i; i++; }
            return -1;
        }

        internal static void SetRootIndex(Transform t, int index)
        {
            List<GameObject> roots = (List<GameObject>)Roots;
            objects.Remove(t.go);
            roots.Remove(t.go);
            if (index < 0) index = 0;
            if (index >= roots.Count) objects.Add(t.go);
            else objects.Insert(objects.IndexOf(roots[index]), t.go);
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) Refresh(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb) Refresh(mb);
        }

        // g's active-in-hierarchy state changed: every script below it catches up (parents first).
        internal static void HierarchyActivationChanged(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in g.transform.children.ToArray())
                if (child.go.activeSelfFlag) HierarchyActivationChanged(child.go);
        }

        static void Refresh(MonoBehaviour mb)
        {
            if (!running) { pending.Add(mb); return; }
            Apply(mb);
        }

        static void FlushPending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour[] batch = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in batch) Apply(mb);
            }
        }

        // Brings one script in line with its object's state: Awake (fields filled first) once active, OnEnable /
        // OnDisable as it becomes live or not; coroutines end when its object goes inactive.
        static void Apply(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null) return;
            bool active = mb.go.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                FieldFiller.Fill(mb);
                Lifecycle.Call(mb, Lifecycle.Awake);
                if (mb.destroyed) return;
                active = mb.go.activeInHierarchy;
            }
            bool want = active && mb.enabledFlag;
            if (want && !mb.live)
            {
                mb.live = true;
                live.Add(mb);
                if (!mb.started) startQueue.Add(mb);
                Lifecycle.Call(mb, Lifecycle.OnEnable);
            }
            else if (!want && mb.live)
            {
                mb.live = false;
                live.Remove(mb);
                Lifecycle.Call(mb, Lifecycle.OnDisable);
            }
            if (!active) Coroutines.StopAll(mb);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!mb.live || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    Lifecycle.Call(mb, Lifecycle.Start);
                }
            }
        }

        static void ForLive(int message)
        {
            MonoBehaviour[] now = live.ToArray();
            foreach (MonoBehaviour mb in now)
                if (mb.live && mb.started) Lifecycle.Call(mb, message);
        }

        internal static void WatchOperation(AsyncOperation op) { if (!watched.Contains(op)) watched.Add(op); }

        static void RaiseCompletedOperations()
        {
            foreach (AsyncOperation op in watched.ToArray())
            {
                if (!op.isDone) continue;
                watched.Remove(op);
                try { op.RaiseCompleted(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            foreach ((Object o, float _) in destroyQueue) if (ReferenceEquals(o, obj) && delay <= 0f) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            if (destroyQueue.Count == 0) return;
            List<(Object, float)> due = destroyQueue.FindAll(d => d.due <= Time.time + 1e-4f);
            destroyQueue.RemoveAll(d => d.due <= Time.time + 1e-4f);
            foreach ((Object o, float _) in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                Transform p = g.transform.parentTransform;
                DestroyTree(g);
                if (p != null) p.children.Remove(g.transform);
                g.transform.parentTransform = null;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.go);
            g.destroyed = true;
            objectsDirty = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live)
                {
                    mb.live = false;
                    live.Remove(mb);
                    Lifecycle.Call(mb, Lifecycle.OnDisable);
                }
                if (mb.awoken) Lifecycle.Call(mb, Lifecycle.OnDestroy);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.destroyed = true;
        }
    }

    // Implemented by UI stand-ins that build themselves as Unity's GameObject > UI menu does (see FieldFiller).
    internal interface IMenuBuilt
    {
        void BuildAsMenu();
    }
}
