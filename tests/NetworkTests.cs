/*
 * Tests drive the download and upload helpers against an HttpListener on a free loopback port,
 * pumping the engine loop until a condition holds. The constructor starts an accept thread that
 * hands each request to Answer on a thread of its own. Answer logs the path in seen before any
 * delay and counts image requests in flight. Tests poll seen through Seen, wait with RunUntil and
 * collect dispatched replies with Replies. Dispose closes the listener, which ends the accept
 * loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Every job: the network layer (WWWHelper, WWWUtil, CacheImage) run by the engine's frame loop in this
// process, against a server of the test's own. Its path says how it answers: /slow after 0.8 s, /cut
// stalls in its body, /img/... a PNG after 0.3 s, /missing 404; any other path at once.
[Collection("Engine in the test process")]
public class NetworkTests : IDisposable
{
    /// <summary>
    /// Decoded from base64 once for the class; Answer sends these bytes for every /img/ path in
    /// place of the echo text.
    /// </summary>
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGMwaDgAAAJUAXHIMWMAAAAAAElFTkSuQmCC");
    readonly HttpListener listener = new HttpListener();
    readonly string url;
    /// <summary>
    /// Path of every request in arrival order, added before any delay; it is also the lock around
    /// mostImagesInFlight.
    /// </summary>
    readonly List<string> seen = new List<string>();
    /// <summary>
    /// imagesInFlight counts /img/ requests inside their 300 ms sleep; mostImagesInFlight keeps the
    /// highest count seen, so 1 means no two image loads overlapped.
    /// </summary>
    int imagesInFlight, mostImagesInFlight;

    /// <summary>
    /// Empty component given to CacheImage.DownLoad as the owner of a load; deactivating its object
    /// is how a test hides a page.
    /// </summary>
    class Host : MonoBehaviour { }

    public NetworkTests()
    {
        url = "http://127.0.0.1:" + FreePort() + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() =>
        {
            // Each request runs on its own thread, so a /slow or /cut reply never delays the next
            // request; GetContext throws HttpListenerException once the listener is closed, which
            // ends this loop.
            try { while (true) { var c = listener.GetContext(); new Thread(() => Answer(c)).Start(); } }
            catch (HttpListenerException) { }
        }) { IsBackground = true }.Start();
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port. It is released at once, so the same call
        // also yields an address nothing listens on, as the upload test uses.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    void Answer(HttpListenerContext c)
    {
        string path = c.Request.Url.AbsolutePath;
        string body = new StreamReader(c.Request.InputStream).ReadToEnd();
        lock (seen) seen.Add(path);
        // The echo is the path without its slash, a colon and the body: posting name=post to /slow
        // gives "slow:name=post".
        byte[] reply = Encoding.UTF8.GetBytes(path.Substring(1) + ":" + body);
        if (path.StartsWith("/img/"))
        {
            int now = Interlocked.Increment(ref imagesInFlight);
            lock (seen) mostImagesInFlight = Math.Max(mostImagesInFlight, now);
            Thread.Sleep(300);
            Interlocked.Decrement(ref imagesInFlight);
            reply = Png;
        }
        if (path == "/slow") Thread.Sleep(800);
        if (path == "/missing") c.Response.StatusCode = 404;
        if (path == "/cut")
        {
            // Declaring 100 bytes and sending 3 before aborting after 4 s leaves the client with a
            // body that ends short.
            c.Response.ContentLength64 = 100;
            c.Response.OutputStream.Write(reply, 0, 3);
            c.Response.OutputStream.Flush();
            Thread.Sleep(4000);
            c.Response.Abort();
            return;
        }
        c.Response.OutputStream.Write(reply, 0, reply.Length);
        c.Response.Close();
    }

    int Seen(string path)
    {
        lock (seen) return seen.Count(p => p == path);
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 500 frames of 0.02 s, about 10 s of engine time; it returns without failing and
        // leaves the verdict to the assertions.
        for (int i = 0; i < 500 && !done(); i++) EngineLoop.RunFor(0.02f);
    }

    // Replies handed to HttpEventHandle under the Share (6) and Follow (5) codes.
    static List<string> Replies(int code)
    {
        var got = new List<string>();
        // Only SHARE subscribes to Share; every other code subscribes to Follow.
        if (code == Api.SHARE) HttpEventHandle.getInstance().Share += r => { lock (got) got.Add(r.mesgContent); };
        else HttpEventHandle.getInstance().Follow += r => { lock (got) got.Add(r.mesgContent); };
        return got;
    }

    /// <summary>
    /// Three loads under one owner must never put two image requests at the server at once. Then
    /// two loads under a page deactivated mid-load must not keep a later load on the list from
    /// finishing.
    /// </summary>
    [Fact]
    public void ImagesOfAListLoadOneAtATimeAndAHiddenListHoldsNoneBack()
    {
        // New URLs on each run, so no cache file named by an earlier URL's hash can answer them.
        string run = Guid.NewGuid().ToString("N");
        var images = Enumerable.Range(0, 6).Select(i => new GameObject("Image" + i).AddComponent<RawImage>()).ToList();
        var list = new GameObject("List").AddComponent<Host>();
        for (int i = 0; i < 3; i++) CacheImage.getInstance().DownLoad(list, url + "img/" + run + i + ".png", images[i]);
        RunUntil(() => images.Take(3).All(r => r.texture != null));
        Assert.All(images.Take(3), r => Assert.NotNull(r.texture));
        Assert.Equal(1, mostImagesInFlight);

        // A page hidden while its first image loads (its coroutines stop), then another page's image.
        var hidden = new GameObject("Hidden").AddComponent<Host>();
        for (int i = 3; i < 5; i++) CacheImage.getInstance().DownLoad(hidden, url + "img/" + run + i + ".png", images[i]);
        hidden.gameObject.SetActive(false);
        CacheImage.getInstance().DownLoad(list, url + "img/" + run + "5.png", images[5]);
        RunUntil(() => images[5].texture != null);
        Assert.NotNull(images[5].texture);
    }

    /// <summary>
    /// A SHARE post is held at /slow for 0.8 s while two FOLLOW uploads run, the first failing to
    /// connect; each reply must reach only the handler of its own code.
    /// </summary>
    [Fact]
    public void UploadsBesideAQueuedPostKeepEachReplyUnderItsOwnCode()
    {
        var posts = Replies(Api.SHARE);
        var uploads = Replies(Api.FOLLOW);
        WWWHelper helper = WWWHelper.getInstance();
        helper.checkHasRequest();
        var form = new WWWForm();
        form.AddField("name", "post");
        helper.Post(url + "slow", form, Api.SHARE);
        RunUntil(() => Seen("/slow") > 0);
        // While the post waits for its reply: an upload that can't connect, then one that goes through.
        helper.uploadImg("http://127.0.0.1:" + FreePort() + "/closed", new byte[] { 1 }, Api.FOLLOW, 1);
        EngineLoop.RunFor(0.2f);
        helper.uploadImg(url + "upload", Encoding.UTF8.GetBytes("png"), Api.FOLLOW, 1);
        RunUntil(() => posts.Count > 0 && uploads.Count > 0);
        Assert.Equal(new[] { "slow:name=post" }, posts);
        Assert.Equal(new[] { "upload:png" }, uploads);
    }

    /// <summary>
    /// Roles swapped: the upload is the slow request, and the direct post is answered first.
    /// </summary>
    [Fact]
    public void AnUploadBesideADirectPostKeepsItsOwnCode()
    {
        var posts = Replies(Api.SHARE);
        var uploads = Replies(Api.FOLLOW);
        WWWUtil.getInstance().uploadImg(url + "slow", Encoding.UTF8.GetBytes("png"), Api.FOLLOW, 1);
        RunUntil(() => Seen("/slow") > 0);
        var form = new WWWForm();
        form.AddField("name", "post");
        WWWUtil.getInstance().HttpsPostAsyn(url + "next", form, Api.SHARE);
        RunUntil(() => posts.Count > 0 && uploads.Count > 0);
        Assert.Equal(new[] { "next:name=post" }, posts);
        Assert.Equal(new[] { "slow:png" }, uploads);
    }

    /// <summary>
    /// /cut stalls for 4 s, within RunUntil's 10 s, and its partial reply must never reach Share;
    /// only the queued /next post's reply may.
    /// </summary>
    [Fact]
    public void APostWhoseReplyStallsDoesNotHoldTheQueue()
    {
        var posts = Replies(Api.SHARE);
        WWWHelper helper = WWWHelper.getInstance();
        helper.checkHasRequest();
        helper.Post(url + "cut", new WWWForm(), Api.SHARE);
        var form = new WWWForm();
        form.AddField("name", "next");
        helper.Post(url + "next", form, Api.SHARE);
        RunUntil(() => posts.Count > 0);
        Assert.Equal(new[] { "next:name=next" }, posts);
    }

    /// <summary>
    /// Both helpers fetch a 404. Once both requests have arrived, the extra 0.3 s lets their
    /// handling finish before the checks: no texture, no exception text on stderr, no cache file
    /// under the URL's hash.
    /// </summary>
    [Fact]
    public void AFailedImageDownloadIsNeitherShownNorCached()
    {
        var error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            var image = new GameObject("Image").AddComponent<RawImage>();
            WWWHelper.getInstance().DownLoad(url + "missing", image);
            WWWUtil.getInstance().DownLoad(url + "missing", image);
            RunUntil(() => Seen("/missing") == 2);
            EngineLoop.RunFor(0.3f);
            Assert.Null(image.texture);
            Assert.DoesNotContain("Exception", log.ToString());
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, CacheImage.GetMD5WithString(url + "missing"))));
        }
        finally
        {
            Console.SetError(error);
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
