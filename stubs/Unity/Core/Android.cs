// Stand-in for the Unity engine (UnityEngine.AndroidJavaClass, AndroidJavaObject): the hand-off to Java on Android
// (UnityMessageManager reaches it only when Application.platform is Android). This platform has no Java side: a
// call reaches nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
