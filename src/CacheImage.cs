/*
 * Loads remote images into RawImage components through one shared instance. Each downloaded
 * picture is cached as a PNG in the persistent data folder, named by the MD5 hex of its URL, so a
 * later request for the same URL reads the local file instead. DownLoad queues a request, and
 * startLoadImg runs the queue one entry at a time. LoadTexture picks the network or the local
 * path, and each path ends by calling startLoadImg with its RawImage, which releases the queue and
 * starts the next entry. DownLoadBig skips the queue and starts its coroutine at once. When a
 * width is given, the RawImage's RectTransform is resized to that width, keeping the texture's
 * aspect ratio.
 */
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

public class CacheImage {

    /// <summary>
    /// Root folder for cached PNGs; LoadTexture, LoadLocalTexture and LoadNetWorkTexture all
    /// combine it with the formatted name.
    /// </summary>
    string path = Application.persistentDataPath;
    /// <summary>
    /// Format pattern filled with the URL hash, so every URL maps to a 32-hex-character name ending
    /// in .png.
    /// </summary>
    string name = "{0}.png";
    /// <summary>
    /// First-in, first-out list of pending DownLoad requests; startLoadImg always takes index 0.
    /// </summary>
    System.Collections.Generic.List<CacheImageData> cacheImageDataList = new System.Collections.Generic.List<CacheImageData>();

    /// <summary>
    /// One request: the target RawImage, the URL (held in path), the MonoBehaviour that hosts its
    /// coroutine, and a target width where -1 keeps the RawImage's current size.
    /// </summary>
    public class CacheImageData {
        public RawImage rawImage;
        public string path;
        public MonoBehaviour mb;
        public float width;
    }

    /// <summary>
    /// Private, so the only instance is the one getInstance creates.
    /// </summary>
    private CacheImage() {

    }

    /// <summary>
    /// mb only hosts the coroutine, so it must be an active MonoBehaviour for StartCoroutine to
    /// run.
    /// </summary>
    public void init(MonoBehaviour mb) {
        mb.StartCoroutine(loadLocalFile());
    }

    /// <summary>
    /// Reads each file in a Cache subfolder of persistentDataPath's parent directory through WWW,
    /// one after another; the results are not kept.
    /// </summary>
    IEnumerator loadLocalFile() {

        Debug.LogError("开始加载本地图片");


        string dirPath = Path.GetDirectoryName(path);
        dirPath += "/Cache";

        DirectoryInfo TheFolder = new DirectoryInfo(dirPath);


        //遍历文件夹
        if (!TheFolder.Exists) {
            Debug.LogError("本地图片路径不存在" + dirPath);
            yield break;
        }
        foreach (FileInfo NextFile in TheFolder.GetFiles()) {

            string filePath = NextFile.FullName;
            string identifyId = NextFile.Name;


            // A substring test, so any name containing ".png" anywhere passes.
            if (identifyId.Contains(".png") == false) {
                continue;
            }

            WWW www = new WWW(filePath);
            yield return www;
        }


    }
    static CacheImage instences = null;

    /// <summary>
    /// Creates the instance on first call; every caller then shares the same queue and loadingData.
    /// </summary>
    public static CacheImage getInstance() {
        if (instences == null) {
            instences = new CacheImage();
        }
        return instences;
    }


    /// <summary>
    /// Starts at once, outside the queue, so it can run alongside a queued load. When it finishes,
    /// it calls startLoadImg with its own RawImage, which returns early while a different queued
    /// image is loading.
    /// </summary>
    public void DownLoadBig(MonoBehaviour mb, string url, RawImage rawImage,float width) {
        CacheImageData cacheImageData = new CacheImageData();
        cacheImageData.mb = mb;
        cacheImageData.path = url;
        cacheImageData.rawImage = rawImage;
        cacheImageData.width = width;
        mb.StartCoroutine(LoadTexture(cacheImageData));
    }

    // The queued image now loading; null when none is.
    CacheImageData loadingData;

    //列表数据同时加载的太多会导致出现远程断开的错误
    //此处将图片依次发过来加载图片   通过缓存列表依次取出数据加载  知道数据加载完毕
    //所有图片全部都会从开始下载因为源码里只调用了一次StartCorountine方法
    private void startLoadImg(RawImage finished = null) {
        // Each finished load calls this again with its image, so the queue drains one image at a
        // time; while a queued image loads, neither a new request nor another load's end starts the
        // next. A load whose page is gone or hidden (its coroutine stopped) holds the queue no longer.
        // If a coroutine fails to start, the next item is tried.
        if (loadingData != null && loadingData.mb != null && loadingData.mb.gameObject.activeInHierarchy && loadingData.rawImage != finished) {
            return;
        }
        // Cleared before the queue is checked, so an empty queue leaves the loader idle and the
        // next DownLoad starts right away.
        loadingData = null;
        if (cacheImageDataList != null && cacheImageDataList.Count > 0) {
            CacheImageData cacheImageData = cacheImageDataList[0];
            // Removed before starting, so the failure paths below, which recurse into
            // startLoadImg, take the next entry and not this one again.
            cacheImageDataList.RemoveAt(0);
            loadingData = cacheImageData;
            //试试catch 
            try {
                // A hidden page starts no coroutine (null); its image is skipped like a failed start.
                if (cacheImageData.mb.StartCoroutine(LoadTexture(cacheImageData)) == null) {
                    // Passes this entry's own image so the loadingData guard lets the recursive
                    // call through; a run of failed starts recurses once per entry.
                    startLoadImg(cacheImageData.rawImage);
                }
            } catch (System.Exception) {
                startLoadImg(cacheImageData.rawImage);
            }
           
        }
    }
    /// <summary>
    /// Queued with width -1, so the RawImage keeps its layout size; the load starts now only if the
    /// loader is idle.
    /// </summary>
    public void DownLoad(MonoBehaviour mb, string url, RawImage rawImage) {
        CacheImageData cacheImageData = new CacheImageData();
        cacheImageData.mb = mb;
        cacheImageData.path = url;
        cacheImageData.rawImage = rawImage;
        cacheImageData.width = -1;
        if (cacheImageDataList == null) {
            cacheImageDataList = new System.Collections.Generic.List<CacheImageData>();
        }
        cacheImageDataList.Add(cacheImageData);
        startLoadImg();
    }

    /// <summary>
    /// 加载网络图片并将其存储
    /// </summary>
    IEnumerator LoadTexture(CacheImageData cacheImageData) {
        // An empty URL loads nothing but still releases the queue, so later entries are not held
        // up.
        string url = cacheImageData.path;
        if (string.IsNullOrEmpty(url)) {
            startLoadImg(cacheImageData.rawImage);
            yield break;
        }
        // The hash gives the file name, so the same URL always finds the same cached file.
        string identifyId = GetMD5WithString(url);


        //检查本地缓存目录下是否已经下载了该图片
        if (!File.Exists(Path.Combine(path, string.Format(name, identifyId)))) {
            yield return LoadNetWorkTexture(url, identifyId, cacheImageData.rawImage,cacheImageData.width);
        } else {
            yield return LoadLocalTexture(url, identifyId, cacheImageData.rawImage,cacheImageData.width);
        }
    }

    /// <summary>
    /// 加载手机本地图片
    /// </summary>
    /// <param name="url">资源链接</param>
    IEnumerator LoadLocalTexture(string url, string identifyId, RawImage rawImage, float width) {
        // The WWW URL needs three slashes before an absolute path; iOS paths already begin with a
        // slash, so two are added there.
        string filePath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            filePath = "file://" + Path.Combine(path, string.Format(name, identifyId));
        } else {
            filePath = "file:///" + Path.Combine(path, string.Format(name, identifyId));
        }
        WWW www = new WWW(filePath);
        yield return www;
        rawImage.texture = www.texture;
        // fac is height over width: a 400x300 texture with width 600 gives fac 0.75 and a size of
        // 600x450.
        if (width != -1) {
            var fac = www.texture.height / ((float)www.texture.width);
            rawImage.GetComponent<RectTransform>().sizeDelta = new Vector3(width, width * fac);
        }
        startLoadImg(rawImage);
    }

    /// <summary>
    /// 加载网络图片
    /// </summary>
    /// <param name="url">请求地址</param>
    /// <returns></returns>
    IEnumerator LoadNetWorkTexture(string url, string identifyId, RawImage rawImage, float width) {
        // System.Uri turns the URL into its escaped absolute form before the request.
        WWW www = new WWW(new System.Uri(url).AbsoluteUri);
        yield return www;
        // On error nothing is cached and the RawImage keeps its old texture, but the queue still
        // advances.
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.Log("缓存失败");
            Debug.Log(string.Format("Failed to load image: {0}, {1}", url, www.error));
            startLoadImg(rawImage);
            yield break;
        }
        Debug.Log("urlurlurlurlurl============" + url);
        Texture2D image = www.texture;
        //将图片保存至缓存路径
        byte[] pngData = image.EncodeToPNG();
        File.WriteAllBytes(Path.Combine(path, string.Format(name, identifyId)), pngData);
        rawImage.texture = www.texture;

        if (width != -1) {

            var fac = www.texture.height / ((float)www.texture.width);
            rawImage.GetComponent<RectTransform>().sizeDelta = new Vector3(width, width * fac);
        }
        startLoadImg(rawImage);
    }


    /// <summary>
    /// 生成图片名字防止重复
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string GetMD5WithString(string input) {
        // MD5 of the UTF-8 bytes, written as 16 lowercase two-digit hex pairs, giving a
        // 32-character name.
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (var i = 0; i < bytes.Length; i++) {
            sb.Append(bytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
