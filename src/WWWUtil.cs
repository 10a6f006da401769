using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Same queued-post, cookie and image-cache design as WWWHelper, plus a blocking Commit path that
/// runs on a delegate thread.
/// </summary>
public class WWWUtil : MonoBehaviour
{
    private List<RequestModel> requestQueueList = new List<RequestModel>();

    private class RequestModel
    {
        public WWWForm _wForm;
        public string _url;
        public int requestCode;
    }


    public delegate void Asyncdelegate(string url, WWWForm form, int requestCode, WebProxy proxy);

    void CallbackMethod(IAsyncResult ar)
    {
        Asyncdelegate dlgt = (Asyncdelegate)ar.AsyncState;
        // EndInvoke is required to finish the async delegate call and to surface Commit's
        // exceptions.
        dlgt.EndInvoke(ar);
        Debug.Log("dlgt:" + dlgt);
        Debug.Log("ar:" + ar);

    }

    /// <summary>
    /// 异步POST
    /// </summary>
    /// <param name="url"></param>
    /// <param name="form"></param>
    /// <param name="requestCode"></param>
    public void HttpsPostAsyn(string url, WWWForm form, int requestCode)
    {
        Asyncdelegate dlgt = Commit;
        IAsyncResult ar = dlgt.BeginInvoke(url, form, requestCode, null, new AsyncCallback(CallbackMethod), dlgt);
    }

    /// <summary>
    /// HTTPs
    /// </summary>
    /// <param name="_url"></param>
    /// <param name="form"></param>
    public virtual void Commit(string _url, WWWForm form, int requestCode, WebProxy proxy = null)
    {
        // This replaces the process-wide validation callback on every call, for all
        // HttpWebRequests in the app, not just this one.
        ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
        // Commit's body is a local and its reply goes with requestCode; the queued path and uploads
        // hand their own body and requestCode to their callbacks, so nothing here changes them.
        Uri httpURL = new Uri(AssemblyCSharp.GameConfig.ServerUrl(_url));
        Debug.Log("请求" + httpURL);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpURL);
        request.Method = "POST";
        // After login every request names the user and the server's random code.
        if (systemRandomCode != string.Empty)
        {
            form.AddField("userId", userId);
            form.AddField("randNum", systemRandomCode);
        }
        byte[] _data = form.data;
        request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
        // ContentLength must match the bytes written to the request stream below.
        request.ContentLength = _data.Length;

        request.KeepAlive = false;
        request.Timeout = 3000;
        request.ReadWriteTimeout = 3000;

        // Blocking call, valid here only because Commit runs off the main thread through
        // HttpsPostAsyn.
        Stream requestStream = request.GetRequestStream();
        requestStream.Write(_data, 0, _data.Length);
        requestStream.Close();

        // A non-success status throws here, before any reply is handed to HttpEventHandle.
        WebResponse response = request.GetResponse();

        Stream responseStream = response.GetResponseStream();
        StreamReader streamReader = new StreamReader(responseStream);
        // The response is closed even when reading the body or handing it over throws.
        try
        {
            var responseString = streamReader.ReadToEnd();
            Debug.Log("responseFromServer:" + responseString);
            // The reply is passed with the requestCode argument.
            HttpEventHandle.getInstance().addResponse(responseString, requestCode);
        }
        finally
        {
            // Close the stream object
            streamReader.Close();
            responseStream.Close();
            // Release the HttpWebResponse
            response.Close();
        }

    }
    /// <summary>  
    /// 证书验证回调  
    /// </summary>  
    private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        if (errors == SslPolicyErrors.None)
        {
            return true;
        }
        // Only chain errors caused by an unknown revocation status are tolerated; any other error is rejected.
        if (errors != SslPolicyErrors.RemoteCertificateChainErrors || chain == null)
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
    /// Rebuilds an "a=1&amp;b=2" string, escaping each key and value separately. For example "k=a
    /// b" becomes "k=a+b". A segment with no '=' throws IndexOutOfRange on pair[1], and an empty
    /// input does the same.
    /// </summary>
    private string UrlEncode(string str)
    {
        string[] strArray = str.Split('&');
        string returnStr = string.Empty;
        for (int i = 0; i < strArray.Length; i++)
        {
            var pair = strArray[i].Split('=');
            // The last pair gets no trailing '&', so "a=1&b=2" yields exactly two pairs joined by
            // one '&'.
            if (i == strArray.Length - 1)
            {
                returnStr += WWW.EscapeURL(pair[0]) + "=" + WWW.EscapeURL(pair[1]);
            }
            else
            {
                returnStr += WWW.EscapeURL(pair[0]) + "=" + WWW.EscapeURL(pair[1]) + "&";
            }
        }
        return returnStr;
    }
    #region UnityWebRequest
    #region

    //单例模式
    private static WWWUtil instance;

    //请求数据
    //POST的数据  
    private byte[] _data;

    private bool startCheckFlag = false;

    private int count;

    HttpWebRequest mrequest = null;
    /// <summary>
    /// Creates the host GameObject on first use and sets the shared static cache path by platform.
    /// Other platforms leave the path empty.
    /// </summary>
    public static WWWUtil getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject();
            instance = go.AddComponent<WWWUtil>();
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                cacheImagePath = Application.dataPath + "/StreamingAssets/Cache";
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                cacheImagePath = Application.persistentDataPath;
            }
            // A process-wide setting, shared with any other HttpWebRequest code in the app.
            ServicePointManager.DefaultConnectionLimit = 200;
        }
        return instance;
    }

    private string systemRandomCode = string.Empty;
    private int userId;

    /// <summary>
    /// 登录成功后保存服务器给的随机码和用户id，之后的请求都带上
    /// </summary>
    public void setSystemRandomCode(string randomCode, int userId)
    {
        systemRandomCode = randomCode;
        this.userId = userId;
    }

    void Start()
    {
        HttpEventHandle.getInstance();
        ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
    }


    DateTime lastRequestTime = DateTime.Now;

    void FixedUpdate()
    {
        // Queued posts are held until checkHasRequest has been called once.
        if (!startCheckFlag)
        {
            return;
        }
        // mrequest is cleared by the async callbacks, and that lets the next queued entry start.
        // Only one queued post runs at a time.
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
    /// Does nothing in this class, so requests passed here are never added to requestQueueList.
    /// </summary>
    public void Post(string _url, WWWForm _wForm, int requestCode)
    {

    }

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

    private bool isEnd = true;
    private string cookie = string.Empty;

    /// <summary>
    /// 发起post
    /// </summary>
    /// <param name="requestModel"></param>
    private void realPostData(RequestModel requestModel)
    {
        Uri httpURL = new Uri(requestModel._url);
        Debug.Log("请求" + httpURL);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpURL);
        request.Method = "POST";
        _data = requestModel._wForm.data;
        request.ContentType = "application/x-www-form-urlencoded;charset=UTF-8";
        request.ContentLength = _data.Length;
        //这里非常重要 如果是Api通讯 不加入或者为false表示会保存connet
        request.KeepAlive = false;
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
        // This is set before BeginGetRequestStream so FixedUpdate cannot start a second post while
        // this one is pending. The body and requestCode go with the request to its callbacks.
        mrequest = request;
        request.BeginGetRequestStream(ar => GetRequestStreamCallback(ar, requestModel._wForm.data, requestModel.requestCode), request);
    }


    //严重注意啊！！这里是一个Cookie,很有可能这个变量就是global变量
    public CookieContainer CookieContainer = new CookieContainer();

    #region 异步处理
    private void GetRequestStreamCallback(IAsyncResult asynchronousResult, byte[] _data, int code)
    {
        try
        {
            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
            Stream postStream = webRequest.EndGetRequestStream(asynchronousResult);
            postStream.Write(_data, 0, _data.Length);
            postStream.Close();
            webRequest.BeginGetResponse(ar => GetResponseCallback(ar, code), webRequest);
        }
        catch (Exception e)
        {
            Debug.LogError("网络错误" + e.Message);
            // Only the failed request is aborted, and mrequest released only when it is this one.
            ((HttpWebRequest)asynchronousResult.AsyncState).Abort();
            if (mrequest == asynchronousResult.AsyncState) mrequest = null;
            // After a failed request-stream write, the stored cookies are dropped and later
            // requests start without a session.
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
        // The request's container is kept, so cookies the server sets carry into later posts and
        // uploads.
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
            // Runs on the async callback thread, not on Unity's main thread.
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
        Uri httpURL = new Uri(_url);
        Debug.Log("url:" + httpURL);
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(httpURL);
        request.Method = "POST";
        // Uploads bypass the queue and do not set mrequest, so they can overlap a queued post; each
        // hands its own bytes and requestCode to its callbacks.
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
    #endregion

    #region 网络加载图片

    static string cacheImagePath = string.Empty;

    /// <summary>
    /// 从网络获取图片
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="rawImage">The raw image.</param>
    public void DownLoad(string url, RawImage rawImage)
    {
        try
        {
            // The URL's MD5 hex is the cache key. For example, any URL gives a 32-character
            // lowercase file name.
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
            // An existing cache file is used as is, with no expiry check.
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
    #endregion
}
