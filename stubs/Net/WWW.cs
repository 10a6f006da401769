// Stand-in for Unity's WWW and WWWForm: real HTTP (System.Net) on a background thread; the coroutine waits on keepWaiting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // One HTTP (or file:) fetch on its own thread. APP_SERVER, when set, replaces an http(s) URL's scheme, host and port.
    internal sealed class HttpJob
    {
        public volatile bool done;
        public long code;
        public string status, error;
        public bool networkError;
        public byte[] body;
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        volatile HttpWebRequest request;

        public static string Rewrite(string url)
        {
            var server = Environment.GetEnvironmentVariable("APP_SERVER");
            Uri u;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u) || u.Scheme != "http" && u.Scheme != "https") return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        public static HttpJob Start(string method, string url, byte[] data, Dictionary<string, string> headers,
            Func<byte[], bool> validateCertificate, int timeoutSeconds, Action<HttpJob> completed)
        {
            var job = new HttpJob();
            url = Rewrite(url);
            new Thread(() =>
            {
                try { job.Run(method, url, data, headers, validateCertificate, timeoutSeconds); }
                catch (Exception e) { job.networkError = true; job.error = e.Message; }
                if (completed != null) completed(job);
                job.done = true;
            }) { IsBackground = true }.Start();
            return job;
        }

        void Run(string method, string url, byte[] data, Dictionary<string, string> headers, Func<byte[], bool> validate, int timeout)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                var path = "/" + Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
                if (!File.Exists(path)) { networkError = true; error = "Couldn't open file " + path; return; }
                body = File.ReadAllBytes(path);
                return;
            }
            var req = (HttpWebRequest)WebRequest.Create(url);
            request = req;
            req.Method = method;
            req.ServicePoint.Expect100Continue = false;
            if (timeout > 0) req.Timeout = timeout * 1000;
            if (validate != null) req.ServerCertificateValidationCallback = (s, cert, chain, errors) => validate(cert.GetRawCertData());
            if (headers != null)
                foreach (var h in headers)
                    switch (h.Key.ToLowerInvariant())
                    {
                        case "content-type": req.ContentType = h.Value; break;
                        case "user-agent": req.UserAgent = h.Value; break;
                        case "accept": req.Accept = h.Value; break;
                        case "content-length": break;
                        default: req.Headers[h.Key] = h.Value; break;
                    }
            if (data != null && method != "GET" && method != "HEAD")
            {
                req.ContentLength = data.Length;
                using (var s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            }
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
            using (resp)
            {
                code = (long)resp.StatusCode;
                status = code + " " + resp.StatusDescription;
                foreach (var k in resp.Headers.AllKeys) this.headers[k] = resp.Headers[k];
                var ms = new MemoryStream();
                using (var s = resp.GetResponseStream()) s.CopyTo(ms);
                body = ms.ToArray();
            }
        }

        public void Abort()
        {
            var r = request;
            if (r != null) r.Abort();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob job;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (postData != null && (headers == null || !headers.ContainsKey("Content-Type")))
                headers = new Dictionary<string, string>(headers ?? new Dictionary<string, string>()) { { "Content-Type", "application/x-www-form-urlencoded" } };
            job = HttpJob.Start(postData == null ? "GET" : "POST", url, postData, headers, null, 0, null);
        }

        public string url { get; private set; }
        public override bool keepWaiting { get { return !job.done; } }

        public string error
        {
            get { return !job.done ? null : job.networkError ? job.error : job.code >= 400 ? job.status : null; }
        }
        public byte[] bytes { get { return job.done && job.body != null ? job.body : new byte[0]; } }

        // A new texture per call, as in Unity; data that isn't an image gives an 8x8 placeholder.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                return t.LoadImage(bytes) ? t : new Texture2D(8, 8);
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public void Dispose() { if (!job.done) job.Abort(); }
    }

    // Url-encoded body of the fields.
    public class WWWForm
    {
        class Part { public string name; public byte[] value; }
        readonly List<Part> parts = new List<Part>();

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { parts.Add(new Part { name = fieldName, value = e.GetBytes(value) }); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                Action<string> w = s => { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                for (int i = 0; i < parts.Count; i++)
                {
                    w((i > 0 ? "&" : "") + WebUtility.UrlEncode(parts[i].name) + "=");
                    var v = WebUtility.UrlEncodeToBytes(parts[i].value, 0, parts[i].value.Length);
                    ms.Write(v, 0, v.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
