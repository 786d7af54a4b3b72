// Stand-in for Unity's networking (UnityEngine.Networking.UnityWebRequest, WWWForm): sends real
// HTTP with .NET's HttpClient. The setting UNITY_WEB_REDIRECT ("https://from.host=http://127.0.0.1:port",
// several separated by ';') sends requests for one address prefix to another, such as a local stand-in server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>Form fields, encoded as application/x-www-form-urlencoded.</summary>
    public class WWWForm
    {
        readonly List<(string key, string value)> fields = new List<(string, string)>();
        public void AddField(string fieldName, string value) => fields.Add((fieldName, value));
        public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.key) + "=" + Uri.EscapeDataString(f.value ?? ""))));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data => payload;
        public void Dispose() { }
    }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public void Dispose() { }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public UnityWebRequest webRequest { get; internal set; }
        /// <summary>
        /// Setting isDone is ignored here. Completion follows the task alone.
        /// </summary>
        public override bool isDone { get => task.IsCompleted; internal set { } }
        // While a request is under way, simulated time runs no faster than real time.
        internal override void WaitFrame() => task.Wait(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        static readonly HttpClient client = new HttpClient();

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler download, UploadHandler upload) : this(url, method)
        { downloadHandler = download; uploadHandler = upload; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string url, WWWForm form)
        {
            var r = new UnityWebRequest(url, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            r.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            return r;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>The address actually asked, after the UNITY_WEB_REDIRECT setting.</summary>
        public static string Redirected(string url)
        {
            string setting = Environment.GetEnvironmentVariable("UNITY_WEB_REDIRECT") ?? "";
            foreach (string rule in setting.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = rule.Split('=', 2);
                if (kv.Length == 2 && url.StartsWith(kv[0], StringComparison.OrdinalIgnoreCase)) return kv[1] + url.Substring(kv[0].Length);
            }
            return url;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.task = Task.Run(Send);
            return op;
        }

        async Task Send()
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), Redirected(url));
                if (uploadHandler?.payload != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.payload);
                    if (headers.TryGetValue("Content-Type", out string ct)) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
                }
                foreach (var h in headers.Where(h => h.Key != "Content-Type")) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                // A timeout of 0 gives 100 seconds in this stub. In Unity, 0 means the request
                // never times out.
                using var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromSeconds(100));
                using HttpResponseMessage resp = await client.SendAsync(msg, cts.Token);
                responseCode = (long)resp.StatusCode;
                byte[] body = await resp.Content.ReadAsByteArrayAsync();
                if (downloadHandler != null) downloadHandler.bytes = body;
                if (resp.IsSuccessStatusCode) result = Result.Success;
                else { result = Result.ProtocolError; error = $"HTTP/1.1 {responseCode} {resp.ReasonPhrase}"; }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            isDone = true;
        }

        public void Dispose() { uploadHandler?.Dispose(); downloadHandler?.Dispose(); }
    }
}
