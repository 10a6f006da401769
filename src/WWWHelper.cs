using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class WWWHelper : MonoBehaviour
{

    private List<RequestModel> requestQueueList = new List<RequestModel>();

    private class RequestModel
    {
        public WWWForm _wForm;
        public string _url;
        public int requestCode;
    }

    static string cacheImagePath = string.Empty;
    private byte[] _data;  //POST的数据
    private static WWWHelper instance;

    private bool startCheckFlag = false;

    private int count;
    //严重注意啊！！这里是一个Cookie,很有可能这个变量就是global变量
    public CookieContainer CookieContainer = new CookieContainer();

    /// <summary>
    /// Creates the hidden host GameObject on first use and picks the image cache folder by
    /// platform. On any platform other than the Windows editor, Android or iPhone, cacheImagePath
    /// stays empty, so cache files resolve relative to the working directory.
    /// </summary>
    public static WWWHelper getInstance()
    {

        if (instance == null)
        {
            GameObject go = new GameObject();
            instance = go.AddComponent<WWWHelper>();
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                cacheImagePath = Application.dataPath + "/StreamingAssets/Cache";
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                cacheImagePath = Application.persistentDataPath;
            }
            // Raised from the small default per-host limit, so parallel HttpWebRequests to one
            // server are not held back.
            ServicePointManager.DefaultConnectionLimit = 200;
        }
        return instance;
    }

    void Start()
    {
        HttpEventHandle.getInstance();
        // This callback is set on the process-wide ServicePointManager, so it decides certificate
        // validity for every HttpWebRequest in the app, not just those from this class.
        ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
    }


    DateTime lastRequestTime = DateTime.Now;

    void FixedUpdate()
    {
        // Queued posts pile up without being sent until checkHasRequest has been called once.
        if (!startCheckFlag)
        {
            return;
        }
        // A new request is started only when mrequest is null, so at most one queued form post is
        // in flight. The async callbacks clear mrequest on completion or failure, and that
        // releases the next entry on a later FixedUpdate.
        if (requestQueueList != null && requestQueueList.Count > 0 && mrequest == null)
        {
            lastRequestTime = DateTime.Now;
            RequestModel requestModel = requestQueueList[0];
            requestQueueList.RemoveAt(0);
            realPostData(requestModel);
        }
    }

    /// <summary>
    /// 在敬请期待或者HomePage中调用无聊是否收到请求信号
    /// </summary>
    public void checkHasRequest()
    {
        startCheckFlag = true;
    }

    /// <summary>
    /// 服务器证书验证
    /// 其余采用默认验证
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="certificate"></param>
    /// <param name="chain"></param>
    /// <param name="sslPolicyErrors"></param>
    /// <returns></returns>
    public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return true;
        }
        // Only chain errors caused by an unknown revocation status are tolerated; any other error is rejected.
        if (sslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors || chain == null)
        {
            return false;
        }
        for (int i = 0; i < chain.ChainStatus.Length; i++)
        {
            X509ChainStatusFlags status = chain.ChainStatus[i].Status;
            if (status != X509ChainStatusFlags.RevocationStatusUnknown && status != X509ChainStatusFlags.NoError)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// POST方式请求
    /// </summary>
    public void Post(string _url, WWWForm _wForm, int requestCode)
    {
        Debug.Log(_url);
        RequestModel requestModel = new RequestModel();
        requestModel._url = _url;
        requestModel._wForm = _wForm;
        requestModel.requestCode = requestCode;
        if (requestQueueList == null)
        {
            requestQueueList = new List<RequestModel>();
        }
        requestQueueList.Add(requestModel);
    }

    private bool isEnd = true;
    private string cookie = string.Empty;

    IEnumerator Post(RequestModel requestModel)
    {
        WWWForm form = requestModel._wForm;
        UnityWebRequest webRequest = new UnityWebRequest(requestModel._url, "post");
        byte[] postBytes = form.data;
        if (postBytes != null)
        {
            webRequest.uploadHandler = new UploadHandlerRaw(postBytes);
        }
        webRequest.downloadHandler = new DownloadHandlerBuffer();
        webRequest.SetRequestHeader("Content-Type", "application/json");
        yield return webRequest.Send();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            isEnd = true;
            Debug.Log(webRequest.error);
        }
        else
        {
            isEnd = true;
            if (webRequest.responseCode == 200)
            {
                cookie = webRequest.GetResponseHeader("Cookie");
                string res = webRequest.downloadHandler.text;
                Debug.Log("返回:" + requestModel.requestCode + ":  " + res);
                
                HttpEventHandle.getInstance().addResponse(res, requestModel.requestCode);
            }
        }


    }

    /// <summary>
    /// 发起post
    /// </summary>
    /// <param name="requestModel"></param>
    private void realPostData(RequestModel requestModel)
    {
        // The body and the requestCode go with the request to its callbacks, so an upload started
        // meanwhile (it sets the _data field too) changes neither what this post writes nor the
        // requestCode its reply is reported under.
        Uri httpURL = new Uri(requestModel._url);
        Debug.Log("请求" + httpURL);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpURL);
        request.Method = "POST";
        _data = requestModel._wForm.data;
        request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
        // ContentLength must equal the bytes written in GetRequestStreamCallback, or the request
        // fails when the stream closes.
        request.ContentLength = _data.Length;
        //这里非常重要 如果是Api通讯 不加入或者为false表示会保存connet
        request.KeepAlive = false;
        // The 3000 ms limits cover both the wait for a connection and each stream read or write. A
        // slow reply ends in the error path of GetResponseCallback.
        request.Timeout = 3000;
        request.ReadWriteTimeout = 3000;
        if (CookieContainer == null)
        {
            request.CookieContainer = new CookieContainer();

        }
        else
        {
            request.CookieContainer = CookieContainer;
        }
        // mrequest must be set before BeginGetRequestStream, so FixedUpdate cannot start a second
        // queued post before the callback runs.
        mrequest = request;
        request.BeginGetRequestStream(ar => GetRequestStreamCallback(ar, requestModel._wForm.data, requestModel.requestCode), request);
    }

    private HttpWebRequest mrequest = null;

    #region 异步处理
    private void GetRequestStreamCallback(IAsyncResult asynchronousResult, byte[] _data, int code)
    {
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
            // _data and code are this request's own, handed on by the call that started it.
            Stream postStream = webRequest.EndGetRequestStream(asynchronousResult);
            postStream.Write(_data, 0, _data.Length);
            postStream.Close();
            webRequest.BeginGetResponse(ar => GetResponseCallback(ar, code), webRequest);
        }
        catch (Exception e)
        {
            Debug.LogError("网络错误" + e.Message);
            // The failed request is aborted; mrequest is released only when it is this request, as an
            // upload is never the queued post in flight.
            ((HttpWebRequest)asynchronousResult.AsyncState).Abort();
            if (mrequest == asynchronousResult.AsyncState) mrequest = null;
            // After a failed request-stream write, a fresh container replaces the stored one, so
            // later requests start without the session cookies.
            CookieContainer = new CookieContainer();
        }
    }

    private void GetResponseCallback(IAsyncResult asynchronousResult, int code)
    {
        HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);
        }
        catch (Exception e)
        {
            Debug.LogError("网络错误" + e.Message);
            if (mrequest == webRequest) mrequest = null;
            return;
        }
        // The container from the finished request is kept, so cookies the server set in this reply
        // go out with every later post and upload.
        CookieContainer = webRequest.CookieContainer;
        // Start reading data from the response stream
        Stream responseStream = response.GetResponseStream();
        StreamReader streamReader = new StreamReader(responseStream);
        // A body that fails to read, or a reply that fails to hand over, is logged; the response is
        // still closed and the queue released below.
        try
        {
            var responseString = streamReader.ReadToEnd();
            Debug.Log("返回:" + code + ":  " + responseString);
            // The reply is handed over on the async callback thread, not on Unity's main thread.
            HttpEventHandle.getInstance().addResponse(responseString, code);
        }
        catch (Exception e)
        {
            Debug.LogError("网络错误" + e.Message);
        }
        // Close the stream object
        responseStream.Close();
        streamReader.Close();
        // Release the HttpWebResponse
        webRequest.Abort();
        response.Close();

        if (mrequest == webRequest) mrequest = null;
    }
    #endregion


    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="bytes">图片内容</param>
    /// <param name="requestCode">请求code</param>
    public void uploadImg(string _url, byte[] bytes, int requestCode, int index)
    {
        // Uploads do not set mrequest and do not go through the queue, so an upload can run
        // alongside a queued post; each hands its own bytes and requestCode to its callbacks.
        Uri httpURL = new Uri(AssemblyCSharp.GameConfig.ServerUrl(_url));
        Debug.Log("url:" + httpURL);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpURL);
        request.Method = "POST";
        request.Headers.Add("index:" + index);
        _data = bytes;
        request.ContentType = "image/png";
        request.ContentLength = _data.Length;

        if (CookieContainer == null)
        {
            request.CookieContainer = new CookieContainer();

        }
        else
        {
            request.CookieContainer = CookieContainer;
        }
        request.BeginGetRequestStream(ar => GetRequestStreamCallback(ar, bytes, requestCode), request);
    }


    #region 网络加载图片


    /// <summary>
    /// 从网络获取图片
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="rawImage">The raw image.</param>
    public void DownLoad(string url, RawImage rawImage)
    {
        try
        {
            // The MD5 hex of the URL is the cache file name, so the same URL always maps to the
            // same file. Any query-string change makes a new entry.
            StartCoroutine(LoadTexture(url, GetMD5WithString(url), rawImage));
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// MD5加码算法
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public string GetMD5WithString(string input)
    {
        MD5 md5Hash = MD5.Create();
        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            // x2 gives two lowercase hex digits per byte, so the 16-byte hash becomes a
            // 32-character name.
            sBuilder.Append(data[i].ToString("x2"));
        }
        return sBuilder.ToString();
    }

    /// <summary>
    /// Loads the texture.
    /// </summary>
    /// <returns>The texture.</returns>
    /// <param name="url">URL.</param>
    IEnumerator LoadTexture(string url, string identifyId, RawImage rawImage)
    {
        if (!string.IsNullOrEmpty(url))
        {
            // A file that already exists is reused without checking its age, so a changed image at
            // the same URL keeps showing the cached copy.
            if (!File.Exists(Path.Combine(cacheImagePath, identifyId)))
            {
                yield return loadPic(url, identifyId, rawImage);
            }
            else
            {
                yield return LoadLocalTexture(url, identifyId, rawImage);
            }
        }

    }



    /// <summary>
    /// Loads the local texture.
    /// </summary>
    /// <returns>The local texture.</returns>
    /// <param name="url">URL.</param>
    IEnumerator LoadLocalTexture(string url, string identifyId, RawImage rawImage)
    {
        string filePath = string.Empty;
        // The iPhone path already starts with a slash, so two slashes after "file:" make three.
        // The other platforms add the third slash explicitly.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePath = "file://" + Path.Combine(cacheImagePath, identifyId);
        }
        else
        {
            filePath = "file:///" + Path.Combine(cacheImagePath, identifyId);
        }
        Debug.Log("已在本地缓存" + filePath);
        WWW www = new WWW(filePath);
        yield return www;
        rawImage.texture = www.texture;
    }

    /// <summary>
    /// Loads the NetWork texture.
    /// </summary>
    /// <returns>The local texture.</returns>
    /// <param name="url">URL.</param>
    IEnumerator LoadNetWorkTexture(string url, string identifyId, RawImage rawImage)
    {
        WWW www = new WWW(new Uri(url).AbsoluteUri);

        yield return www;
        Debug.Log("本地未缓存");

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("缓存失败");
            Debug.Log(string.Format("Failed to load image: {0}, {1}", url, www.error));
            yield break;
        }

        Texture2D image = www.texture;
        byte[] pngData = image.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(cacheImagePath, identifyId), pngData);
        rawImage.texture = www.texture;
    }


    /// <summary>
    /// 证书验证
    /// </summary>
    private class BypassCertificate : CertificateHandler
    {
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            return true;
        }
    }



    IEnumerator loadPic(string url, string identifyId, RawImage rawImage)
    {
        UnityWebRequest wr = new UnityWebRequest(url);

        DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
        wr.downloadHandler = texDl;
        yield return wr.SendWebRequest();
        // A failed download (network or HTTP error) is neither shown nor cached.
        if (wr.isNetworkError || wr.isHttpError)
        {
            yield break;
        }
        rawImage.texture = texDl.texture;
        Texture2D image = texDl.texture;
        byte[] pngData = image.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(cacheImagePath, identifyId), pngData);
    }

    #endregion
}
