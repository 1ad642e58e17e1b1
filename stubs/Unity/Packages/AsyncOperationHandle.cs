// Stand-in for Unity's resource manager operations (UnityEngine.ResourceManagement.AsyncOperations:
// AsyncOperationHandle<T>, AsyncOperationStatus): the handle of an Addressables load. It finishes in the frame loop
// on the frame after it was started; Completed is raised then, or at once for a handler added after that. A coroutine
// can yield the handle: it waits until the load is done.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        readonly AssetOperation<TObject> operation;

        internal AsyncOperationHandle(AssetOperation<TObject> operation) { this.operation = operation; }

        public TObject Result { get { return operation.result; } }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (operation.finished) value(this);
                else operation.handlers += value;
            }
            remove { operation.handlers -= value; }
        }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !operation.finished; }
        void IEnumerator.Reset() { }
    }

    // The work of one load, done by the frame loop (as a watched AsyncOperation) once its frame has come.
    internal sealed class AssetOperation<TObject> : AsyncOperation
    {
        readonly string key;
        readonly Func<TObject> load;
        readonly int readyFrame;
        internal TObject result;
        internal AsyncOperationStatus status;
        internal bool finished;
        internal Action<AsyncOperationHandle<TObject>> handlers;

        internal AssetOperation(string key, Func<TObject> load)
        {
            this.key = key;
            this.load = load;
            readyFrame = Engine.InStep ? Engine.Frame + 1 : Engine.Frame;
            completed += _ => Finish();
        }

        public override bool isDone { get { return finished || Engine.Frame > readyFrame || (Engine.InStep && Engine.Frame == readyFrame); } }

        void Finish()
        {
            result = load();
            finished = true;
            status = result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            if (status == AsyncOperationStatus.Failed) Debug.LogError("Addressables: no " + typeof(TObject).Name + " under key '" + key + "'");
            Action<AsyncOperationHandle<TObject>> h = handlers;
            handlers = null;
            h?.Invoke(new AsyncOperationHandle<TObject>(this));
        }
    }
}
