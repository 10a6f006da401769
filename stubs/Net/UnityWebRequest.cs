// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest and its handlers, doing real HTTP on a background thread.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        HttpJob job;
        string m_Method = "GET";

        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get { return m_Method; } set { m_Method = value.ToUpperInvariant(); } }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var headers = new Dictionary<string, string>(requestHeaders);
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType ?? "application/octet-stream";
            var cert = certificateHandler;
            var dl = downloadHandler;
            job = HttpJob.Start(method, url, body, headers, cert == null ? (Func<byte[], bool>)null : cert.Validate, 0,
                j => { if (dl != null) dl.Receive(j.body); });
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send() { return SendWebRequest(); }

        public bool isDone { get { return job != null && job.done; } }
        public bool isNetworkError { get { return isDone && job.networkError; } }
        public bool isHttpError { get { return isDone && !job.networkError && job.code >= 400; } }
        public long responseCode { get { return isDone ? job.code : 0; } }
        public string error { get { return isNetworkError ? job.error : isHttpError ? "HTTP/1.1 " + job.status : null; } }

        public string GetResponseHeader(string name)
        {
            string v;
            return isDone && job.headers.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>
        /// Dispose neither aborts a running request nor disposes the handlers, unlike Unity's.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class DownloadHandler : IDisposable
    {
        protected byte[] m_Data;
        public bool isDone { get; private set; }
        public string text { get { return GetText(); } }
        protected virtual byte[] GetData() { return m_Data; }
        protected virtual string GetText() { var d = GetData(); return d == null ? "" : Encoding.UTF8.GetString(d); }
        internal void Receive(byte[] body) { m_Data = body; isDone = true; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // Decodes on first access (on the caller's thread); null when the data isn't an image.
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;
        bool decoded;
        /// <summary>
        /// The readable argument is ignored, so the decoded texture's pixels can always be read,
        /// unlike Unity, where false leaves them unreadable.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture
        {
            get
            {
                if (!isDone) throw new InvalidOperationException("Cannot access texture before the download is done");
                if (!decoded)
                {
                    decoded = true;
                    var t = new Texture2D(2, 2);
                    if (m_Data != null && t.LoadImage(m_Data)) m_Texture = t;
                }
                return m_Texture;
            }
        }
    }

    public class UploadHandler : IDisposable
    {
        protected byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    // Validates the server's certificate for https requests (the default refuses, as in Unity).
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) { return false; }
        internal bool Validate(byte[] certificateData) { return ValidateCertificate(certificateData); }
        public void Dispose() { }
    }
}
