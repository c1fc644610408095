/*
 * Checks that MyWebRequest, yielded from a coroutine, fetches from a local HTTP server, sends the
 * app and bearer headers, and writes a cache file. It then checks that the same url is answered
 * from that file once the server is gone. Serve runs the listener loop on a background thread and
 * shares the seen headers through an array. Run drives each request through the engine until it
 * stops waiting.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// L5: MyWebRequest fetches with the app's headers, caches what it fetched and reads the cache offline.
public class MyWebRequestTests
{
    private class Fetcher : MonoBehaviour
    {
        public MyWebRequest request;

        public IEnumerator Fetch(string url, bool toCache, bool useCache)
        {
            request = new MyWebRequest(url, toCache, useCache);
            yield return request;
        }
    }

    private static HttpListener Serve(out string root, out string[] seenHeaders)
    {
        // Binding to port 0 gets a free port from the OS; the socket is released so HttpListener
        // can take the port.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        root = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(root);
        listener.Start();
        // Slot 0 holds Halo-App and slot 1 holds Authorization, overwritten by each request.
        var headers = new string[2];
        seenHeaders = headers;
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is disposed, which ends this thread.
                try { ctx = listener.GetContext(); } catch { return; }
                headers[0] = ctx.Request.Headers["Halo-App"];
                headers[1] = ctx.Request.Headers["Authorization"];
                // Only /api/list answers 200 with the JSON; /api/none gets 404 "missing".
                bool found = ctx.Request.Url.AbsolutePath == "/api/list";
                byte[] body = Encoding.UTF8.GetBytes(found ? "{\"list\":[1,2]}" : "missing");
                ctx.Response.StatusCode = found ? 200 : 404;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    private static MyWebRequest Run(string url, bool toCache, bool useCache)
    {
        var fetcher = new GameObject("fetcher").AddComponent<Fetcher>();
        Coroutine co = fetcher.StartCoroutine(fetcher.Fetch(url, toCache, useCache));
        // Fails the test if the request still waits after 3000.
        Assert.True(Engine.RunUntil(() => fetcher.request != null && !fetcher.request.keepWaiting, 3000));
        // One more frame lets the coroutine run past its yield before its object is destroyed.
        Engine.Frame();
        Object.Destroy(fetcher.gameObject);
        return fetcher.request;
    }

    [Fact]
    public void FetchesCachesAndReadsOffline()
    {
        TestHost.Init();
        string root;
        string[] headers;
        using (HttpListener listener = Serve(out root, out headers))
        {
            MyWebRequest online = Run(root + "api/list", true, false);
            Assert.True(online.isSuccess);
            Assert.Equal("{\"list\":[1,2]}", online.textData);
            Assert.Equal("client", headers[0]);
            Assert.Equal("Bearer tok-123", headers[1]);
            // The cache name comes from the full url's GetHashCode.
            string cache = Utility.GetDLCPakPath() + "UrlCache/url" + (root + "api/list").GetHashCode();
            Assert.True(File.Exists(cache));

            MyWebRequest failed = Run(root + "api/none", true, false);
            Assert.False(failed.isSuccess);
        }
        // Offline: the server is gone, the cache answers; an uncached url fails.
        MyWebRequest offline = Run(root + "api/list", false, true);
        Assert.True(offline.isSuccess);
        Assert.Equal("{\"list\":[1,2]}", offline.textData.Trim());
        // api/other was never fetched, so it has no cache file.
        Assert.False(Run(root + "api/other", false, true).isSuccess);
    }
}
