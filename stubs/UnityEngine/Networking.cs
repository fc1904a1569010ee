// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest over a shared HttpClient, completed on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public abstract class UploadHandler
{
    public byte[] data { get; protected set; }
    public string contentType { get; set; }
}

public class UploadHandlerRaw : UploadHandler
{
    public UploadHandlerRaw(byte[] data) => this.data = data;
}

public class DownloadHandler
{
    public byte[] data { get; internal set; }
    public string text => data == null ? "" : Encoding.UTF8.GetString(data);
}

public class DownloadHandlerBuffer : DownloadHandler { }

public class UnityWebRequestAsyncOperation : AsyncOperation
{
    internal UnityWebRequestAsyncOperation(UnityWebRequest request) => webRequest = request;
    public UnityWebRequest webRequest { get; }
}

public class WWWForm
{
    readonly StringBuilder body = new();

    public void AddField(string fieldName, string value)
    {
        if (body.Length > 0) body.Append('&');
        body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
    }

    public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
    public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
}

public class UnityWebRequest : IDisposable
{
    public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";
    public const string kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD", kHttpVerbCREATE = "CREATE";
    static readonly HttpClient client = new();
    readonly Dictionary<string, string> headers = new(StringComparer.OrdinalIgnoreCase);
    UnityWebRequestAsyncOperation op;

    public UnityWebRequest(string url, string method)
    {
        this.url = url;
        this.method = method;
    }

    public string url { get; set; }
    public string method { get; set; }
    public UploadHandler uploadHandler { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public bool isDone => op != null && op.isDone;
    public string error { get; private set; }
    public bool isNetworkError { get; private set; }
    public bool isHttpError { get; private set; }
    public long responseCode { get; private set; }
    public void SetRequestHeader(string name, string value) => headers[name] = value;
    public string GetRequestHeader(string name) => headers.TryGetValue(name, out var v) ? v : null;
    /// <summary>
    /// Dispose does nothing in this stub, unlike Unity, which releases the request's native
    /// resources and aborts a request still in flight.
    /// </summary>
    public void Dispose() { }

    public static UnityWebRequest Get(string url) => new(url, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

    public static UnityWebRequest Post(string url, WWWForm form) => new(url, kHttpVerbPOST)
    {
        uploadHandler = new UploadHandlerRaw(form.data) { contentType = form.headers["Content-Type"] },
        downloadHandler = new DownloadHandlerBuffer()
    };

    // GAME_WEB_BASE, when set, replaces scheme, host and port; path and query are kept.
    static string Rewrite(string url)
    {
        var b = Environment.GetEnvironmentVariable("GAME_WEB_BASE");
        if (string.IsNullOrEmpty(b)) return url;
        return new Uri(b).GetLeftPart(UriPartial.Authority) + new Uri(url).PathAndQuery;
    }

    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        // Calling this again returns the same operation, whereas Unity throws an
        // InvalidOperationException once a request has already been sent.
        if (op != null) return op;
        op = new UnityWebRequestAsyncOperation(this);
        var hs = new Dictionary<string, string>(headers);
        var body = uploadHandler?.data;
        string ctype = hs.TryGetValue("Content-Type", out var ct) ? ct : uploadHandler?.contentType;
        hs.Remove("Content-Type");
        string target = url, verb = method ?? kHttpVerbGET;
        int gen = EngineHost.BeginRequest();
        Task.Run(async () =>
        {
            long code = 0;
            byte[] data = null;
            string err = null, reason = null;
            bool netErr = false;
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(verb), Rewrite(target));
                foreach (var h in hs) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (body != null && body.Length > 0)
                {
                    msg.Content = new ByteArrayContent(body);
                    if (ctype != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", ctype);
                }
                using var resp = await client.SendAsync(msg);
                code = (long)resp.StatusCode;
                reason = resp.ReasonPhrase;
                data = await resp.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                netErr = true;
                err = e.Message;
            }
            EngineHost.EndRequest(gen, () =>
            {
                responseCode = code;
                isNetworkError = netErr;
                isHttpError = !netErr && code >= 400;
                error = netErr ? err : isHttpError ? "HTTP/1.1 " + code + " " + reason : null;
                if (downloadHandler != null) downloadHandler.data = data ?? Array.Empty<byte>();
                op.Finish();
            });
        });
        return op;
    }
}
