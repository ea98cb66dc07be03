// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest and its handlers, sent through .NET's HttpClient, which honours the default proxy settings (HTTP_PROXY...) (engine not available here).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public abstract class UploadHandler : IDisposable
{
    internal byte[] m_Data;
    public byte[] data => m_Data;
    public string contentType { get; set; } = "application/octet-stream";
    public void Dispose() { }
}

public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_Data = data; } }

public class DownloadHandler : IDisposable
{
    internal byte[] m_Data;
    public byte[] data => m_Data;
    public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
    public void Dispose() { }
}

public sealed class DownloadHandlerBuffer : DownloadHandler { }

public class UnityWebRequestAsyncOperation : AsyncOperation
{
    public UnityWebRequest webRequest { get; internal set; }
}

public class UnityWebRequest : IDisposable
{
    public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
    static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    UnityWebRequestAsyncOperation m_Op;
    readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
    volatile bool m_Done;

    public UnityWebRequest(string url, string method = "GET") { this.url = url; this.method = method; }
    public string url { get; set; }
    public string method { get; set; }
    public int timeout { get; set; }
    public UploadHandler uploadHandler { get; set; }
    public DownloadHandler downloadHandler { get; set; }
    public bool isDone => m_Done;
    public Result result { get; private set; } = Result.InProgress;
    public bool isNetworkError => result == Result.ConnectionError;
    public bool isHttpError => result == Result.ProtocolError;
    public string error { get; private set; }
    public long responseCode { get; private set; }
    public void SetRequestHeader(string name, string value)
    {
        if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
        m_Headers[name] = value;
    }

    // The operation is done when the HttpClient call has ended; a coroutine that yields it waits until then.
    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
        m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
        if (timeout > 0) m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
        _ = Send();
        return m_Op;
    }

    async Task Send()
    {
        try
        {
            using var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
            if (uploadHandler?.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", m_Headers.TryGetValue("Content-Type", out var ct) ? ct : uploadHandler.contentType);
            }
            foreach (var h in m_Headers)
                if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && !msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using var response = await s_Client.SendAsync(msg, m_Cancel.Token).ConfigureAwait(false);
            byte[] body = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
            responseCode = (long)response.StatusCode;
            if (downloadHandler != null) downloadHandler.m_Data = body;
            if (responseCode >= 400) Finish(Result.ProtocolError, $"HTTP/{response.Version.Major}.{response.Version.Minor} {responseCode} {response.ReasonPhrase}");
            else Finish(Result.Success, null);
        }
        catch (OperationCanceledException) { Finish(Result.ConnectionError, m_Cancel.IsCancellationRequested && timeout <= 0 ? "Request aborted" : "Request timeout"); }
        catch (HttpRequestException e) { Finish(Result.ConnectionError, e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host"); }
        catch (Exception e) { Finish(Result.ConnectionError, e.Message); }
    }

    // On the thread where the call ended: the results are written first, then the operation is marked done.
    void Finish(Result r, string err)
    {
        result = r; error = err;
        Thread.MemoryBarrier();
        m_Done = true;
        m_Op.SetDone();
    }

    public void Abort() { if (m_Op != null && !m_Done) m_Cancel.Cancel(); }
    public void Dispose() { Abort(); downloadHandler?.Dispose(); uploadHandler?.Dispose(); }
}
