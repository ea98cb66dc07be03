// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest and its handlers, sent through .NET's HttpClient, which honours the default proxy settings (HTTP_PROXY...) (engine not available here).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking;

public abstract class UploadHandler { internal byte[] m_Data; }

public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_Data = data; } }

public class UnityWebRequestAsyncOperation : AsyncOperation { }

public class UnityWebRequest : IDisposable
{
    static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    readonly string m_Url, m_Method;
    UnityWebRequestAsyncOperation m_Op;
    readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
    volatile bool m_Done;

    public UnityWebRequest(string url, string method = "GET") { m_Url = url; m_Method = method; }
    public UploadHandler uploadHandler { get; set; }
    public bool isDone => m_Done;
    public string error { get; private set; }
    public void SetRequestHeader(string name, string value)
    {
        if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
        m_Headers[name] = value;
    }

    // The operation is done when the HttpClient call has ended; a coroutine that yields it waits until then.
    public UnityWebRequestAsyncOperation SendWebRequest()
    {
        if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
        m_Op = new UnityWebRequestAsyncOperation();
        _ = Send();
        return m_Op;
    }

    async Task Send()
    {
        try
        {
            using var msg = new HttpRequestMessage(new HttpMethod(m_Method ?? "GET"), m_Url);
            if (uploadHandler?.m_Data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.m_Data);
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", m_Headers.TryGetValue("Content-Type", out var ct) ? ct : "application/octet-stream");
            }
            foreach (var h in m_Headers)
                if (!h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && !msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using var response = await s_Client.SendAsync(msg, m_Cancel.Token).ConfigureAwait(false);
            long code = (long)response.StatusCode;
            // Only the status is used: the response body is never read, and there is no
            // downloadHandler or responseCode as Unity's UnityWebRequest has.
            Finish(code >= 400 ? $"HTTP/{response.Version.Major}.{response.Version.Minor} {code} {response.ReasonPhrase}" : null);
        }
        catch (OperationCanceledException) { Finish(m_Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout"); }
        catch (HttpRequestException e) { Finish(e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host"); }
        catch (Exception e) { Finish(e.Message); }
    }

    // On the thread where the call ended: the results are written first, then the operation is marked done.
    void Finish(string err)
    {
        error = err;
        Thread.MemoryBarrier();
        m_Done = true;
        m_Op.SetDone();
    }

    public void Abort() { if (m_Op != null && !m_Done) m_Cancel.Cancel(); }
    public void Dispose() => Abort();
}
