// Stand-in for Unity's old web download class (UnityEngine.WWW): a GET request started by the constructor through
// the shared HttpClient of UnityWebRequest; a coroutine yielding it waits until it has finished.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone { get { return request.isDone; } }
        public override bool keepWaiting { get { return !request.isDone; } }
        // Null when the download succeeded (or is still running).
        public string error { get { return request.error; } }
        public string text { get { return isDone ? request.downloadHandler.text : ""; } }
    }
}
