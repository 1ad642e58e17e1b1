// Stand-in for Unity's web requests (UnityEngine.Networking): UnityWebRequest, its upload and download handlers and
// UnityWebRequestAsyncOperation. A request is a real HTTP request made through one shared HttpClient, started by
// SendWebRequest and finishing in the background; isDone turns true when it has finished.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        UnityWebRequestAsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; }
        // Seconds; 0 waits without limit.
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        // Null while running and after a success.
        public string error { get; private set; }
        public bool isDone { get { return operation != null && operation.isDone; } }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation(this);
            Interlocked.Increment(ref Engine.pendingRequests);
            // Unlike Unity, where a request's results show up between frames on the main thread,
            // this stub runs the request as a thread-pool task, so responseCode, error and the
            // downloaded data are set from another thread and can change at any moment during a
            // frame.
            Task.Run(Run);
            return operation;
        }

        async Task Run()
        {
            string failure = null;
            try
            {
                using HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
                byte[] body = uploadHandler?.data;
                if (body != null) request.Content = new ByteArrayContent(body);
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    request.Content ??= new ByteArrayContent(new byte[0]);
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using CancellationTokenSource cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
                using HttpResponseMessage response = await WebClients.Http.SendAsync(request, cancel.Token);
                responseCode = (long)response.StatusCode;
                byte[] received = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                downloadHandler?.Receive(received);
                if (responseCode >= 400) failure = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (OperationCanceledException) { failure = "Request timeout"; }
            catch (HttpRequestException e) { failure = "Cannot connect to destination host (" + e.Message + ")"; }
            catch (Exception e) when (e is UriFormatException || e is InvalidOperationException || e is ArgumentException)
            {
                failure = "Cannot resolve destination host (" + e.Message + ")";
            }
            error = failure;
            Interlocked.Decrement(ref Engine.pendingRequests);
            operation.Complete();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
    }

    public class UploadHandler
    {
        internal byte[] payload;

        public byte[] data { get { return payload; } }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    public class DownloadHandler
    {
        byte[] received;

        public byte[] data { get { return received; } }
        public string text { get { return received == null ? "" : Encoding.UTF8.GetString(received); } }

        internal virtual void Receive(byte[] body) { received = body; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    // The one HttpClient every request goes through (each request sets its own time limit).
    internal static class WebClients
    {
        internal static readonly HttpClient Http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    }
}
