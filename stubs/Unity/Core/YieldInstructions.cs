// Stand-in for the Unity engine (UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction, AsyncOperation): what a
// coroutine can yield; the engine's coroutine runner (Coroutines) reads them.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingOn;      // what the innermost routine yielded last
        internal int readyFrame;        // for yield null / unknown values: the frame it may resume in
        internal float readyTime;       // for WaitForSeconds(Realtime)
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until - 1e-5f) return true;
                until = -1f;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    // An operation running over several frames; a coroutine yielding it waits while !isDone. completed is raised in
    // the frame loop once isDone (a derived class may finish on another thread or override isDone).
    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_isDone;
        float m_progress;
        Action<AsyncOperation> completedHandlers;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) { value(this); return; }
                completedHandlers += value;
                Engine.WatchOperation(this);
            }
            remove { completedHandlers -= value; }
        }

        public virtual bool isDone { get { return m_isDone; } }
        public virtual float progress { get { return m_isDone ? 1f : m_progress; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        internal void SetProgress(float p) { m_progress = p; }
        // Marks the operation finished (any thread).
        protected internal void Complete() { m_progress = 1f; m_isDone = true; }

        internal void RaiseCompleted()
        {
            Action<AsyncOperation> h = completedHandlers;
            completedHandlers = null;
            h?.Invoke(this);
        }
    }
}
