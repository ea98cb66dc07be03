/*
 * Routes the game's HTTP through a loopback proxy, then logs a warning, an offline error, an
 * online error and an exception, and checks that only the last two arrive. Each arrives as a POST
 * whose body is a JSON crash record holding log type, message, device id and local time zone. Its
 * sign header is the lowercase hex MD5 of the body followed by a fixed suffix. The finally block
 * restores the proxy, the TZ variable and the time-zone cache so later tests see the machine's
 * settings.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class ErrorReportTests : GameTest
{
    // A proxy on this machine that answers 200 to every request and keeps its request line, sign header and body.
    static void Serve(TcpListener listener, ConcurrentQueue<string[]> posts)
    {
        while (true)
        {
            using TcpClient client = listener.AcceptTcpClient();
            NetworkStream s = client.GetStream();
            var head = new StringBuilder();
            // Reads one byte at a time up to the blank line that ends the headers, stopping early
            // if the client closes.
            for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = s.ReadByte()) >= 0;) head.Append((char)b);
            // A connection that closed before finishing its headers is dropped without a reply.
            if (!head.ToString().EndsWith("\r\n\r\n")) continue;
            string[] lines = head.ToString().Split("\r\n");
            string Header(string name) => lines.FirstOrDefault(l => l.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase))?.Substring(name.Length + 1).Trim();
            // The body is read to exactly Content-Length bytes, looping because Read may return
            // fewer.
            var body = new byte[int.Parse(Header("Content-Length"))];
            for (int read = 0; read < body.Length;) read += s.Read(body, read, body.Length - read);
            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            // Each post is kept as its request line, its sign header value and its UTF-8 body.
            posts.Enqueue(new[] { lines[0], Header("sign"), Encoding.UTF8.GetString(body) });
        }
    }

    static void FramesFor(int ms, Func<bool> until)
    {
        // Pumps one engine frame every 10 ms until the condition holds or time runs out, which
        // gives the handler frames in which to send.
        for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end && !until();) { EngineHost.Frame(); Thread.Sleep(10); }
    }

    [Fact]
    public void ErrorsArePostedAsTheirMd5SignedJsonRecord_WarningsAndOfflineErrorsAreNot()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var posts = new ConcurrentQueue<string[]>();
        // Serve loops until listener.Stop makes AcceptTcpClient throw, and the catch ends the task
        // quietly.
        Task.Run(() => { try { Serve(listener, posts); } catch (Exception) { } });
        IWebProxy saved = HttpClient.DefaultProxy;
        // Port 0 let the system choose a free port; the proxy address uses the port actually
        // assigned.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        string savedZone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");   // a device at UTC+8
        // Clearing the cache makes TimeZoneInfo.Local read the new TZ value.
        TimeZoneInfo.ClearCachedData();
        try
        {
            new GameObject("ApplicationScene").AddComponent<ExceptionHandler>();
            Debug.LogWarning("only a warning");
            EngineHost.internetReachability = NetworkReachability.NotReachable;
            Debug.LogError("error while offline");
            EngineHost.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Debug.LogError("level failed to load");
            Debug.LogException(new InvalidOperationException("boom"));
            // Waits up to 5 s for two posts, then 300 ms more, so a late third post would still
            // change the count.
            FramesFor(5000, () => posts.Count >= 2);
            FramesFor(300, () => false);

            // Sorting on whether the body mentions "boom" puts the LogError record first and the
            // exception second.
            var sent = posts.OrderBy(p => p[2].Contains("boom")).ToArray();
            Assert.Equal(2, sent.Length);
            // A request sent through a proxy carries the absolute URL in its request line, so this
            // checks the target was ExceptionHandler.URL.
            Assert.All(sent, p => Assert.Equal("POST " + ExceptionHandler.URL + " HTTP/1.1", p[0]));
            // Types "0" and "4" are UnityEngine.LogType Error and Exception, and an exception's
            // message is prefixed with its type name.
            foreach (var (p, type, message) in new[] { (sent[0], "0", "level failed to load"), (sent[1], "4", "InvalidOperationException: boom") })
            {
                JsonElement record = JsonDocument.Parse(p[2]).RootElement;
                Assert.Equal((type, message, "crash", WJUtils.GetDeviceUID(), "GMT+08:00"),
                    (record.GetProperty("v1").GetString(), record.GetProperty("v2").GetString(), record.GetProperty("logType").GetString(), record.GetProperty("udid").GetString(),
                    record.GetProperty("localTimeZone").GetString().TrimEnd()));
                // The sign covers the exact body bytes plus the suffix, so any change to the JSON
                // text changes it.
                string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(p[2] + "com.example.girlgenius.nearme.gamecenter"))).ToLowerInvariant();
                Assert.Equal(md5, p[1]);
            }
        }
        finally
        {
            HttpClient.DefaultProxy = saved;
            Environment.SetEnvironmentVariable("TZ", savedZone);
            TimeZoneInfo.ClearCachedData();
            listener.Stop();
        }
    }
}
