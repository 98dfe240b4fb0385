// Stand-in for UnityEngine.Networking's UnityWebRequest, its handlers and NetworkBehaviour (Unity
// engine): a real HTTP request over System.Net.Http.HttpClient. SendWebRequest returns an
// operation that completes, on the main thread, once the response has arrived: the frame loop
// checks it every frame, and reading isDone checks it too.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data { get { return received; } }
        /// <summary>
        /// Always decodes the bytes as UTF-8 and ignores any charset in the response Content-Type,
        /// which Unity's handler takes into account.
        /// </summary>
        public string text { get { return received == null ? null : System.Text.Encoding.UTF8.GetString(received); } }
        public bool isDone { get; internal set; }
        /// <summary>
        /// Releases nothing in this stub, whereas Unity's handler frees its native buffer here.
        /// </summary>
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();
        static bool hooked;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task<HttpResponseMessage> sending;
        Task<byte[]> reading;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        /// <summary>
        /// In this stub progress has only three values: 0 before the response headers arrive, 0.5
        /// while the body is read, and 1 when done. Unity reports the fraction of bytes received.
        /// </summary>
        public float downloadProgress { get { return IsDoneNow() ? 1f : reading != null ? 0.5f : 0f; } }
        public bool isDone { get { return IsDoneNow(); } }
        readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            var message = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
            if (uploadHandler?.data != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (!string.IsNullOrEmpty(uploadHandler.contentType)) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            foreach (var h in headers)
            {
                if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && message.Content != null)
                {
                    message.Content.Headers.Remove(h.Key);
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            try { sending = client.SendAsync(message, cancel.Token); }
            catch (Exception ex) { Finish(ex); return operation; }
            inFlight.Add(this);
            if (!hooked) { hooked = true; FrameLoop.TweenUpdate += PollAll; }
            return operation;
        }
        [Obsolete("Use SendWebRequest")] public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
        public void Abort() { cancel.Cancel(); }

        static void PollAll() { foreach (UnityWebRequest r in inFlight.ToArray()) r.IsDoneNow(); }

        /// <summary>Checks the transfer; completes the operation once the whole response is in.</summary>
        bool IsDoneNow()
        {
            if (operation == null) return false;
            if (operation.isDone) return true;
            if (reading == null)
            {
                if (!sending.IsCompleted) return false;
                if (sending.IsFaulted || sending.IsCanceled) { Finish(sending.Exception?.GetBaseException() ?? new TimeoutException("Request timeout")); return true; }
                HttpResponseMessage response = sending.Result;
                responseCode = (long)response.StatusCode;
                foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                reading = response.Content.ReadAsByteArrayAsync();
                if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            if (!reading.IsCompleted) return false;
            if (reading.IsFaulted || reading.IsCanceled) { Finish(reading.Exception?.GetBaseException() ?? new TimeoutException("Request timeout")); return true; }
            if (downloadHandler != null) { downloadHandler.received = reading.Result; downloadHandler.isDone = true; }
            result = responseCode >= 400 ? Result.ProtocolError : Result.Success;
            Complete();
            return true;
        }
        void Finish(Exception ex)
        {
            responseCode = 0;
            error = ex is TaskCanceledException || ex is OperationCanceledException ? (cancel.IsCancellationRequested && timeout <= 0 ? "Request aborted" : "Request timeout") : ex.Message;
            result = Result.ConnectionError;
            Complete();
        }
        void Complete() { inFlight.Remove(this); operation.Complete(); }

        public void Dispose()
        {
            inFlight.Remove(this);
            if (operation != null && !operation.isDone) cancel.Cancel();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    /// <summary>The old networking's script base: no network session exists, so it is never the server or a client.</summary>
    public class NetworkBehaviour : MonoBehaviour
    {
    }
}
