/*
 * Boots the app's first scene. In Awake it restores the saved longitude and latitude into
 * GlobalData. In Start it creates the shared singletons, keeps the screen awake, and wires the
 * night-mode and login events. It then schedules the pending-request check and a recurring
 * cancel-order-rate fetch, restores the night-mode setting, reads the clipboard for a "type+id"
 * page link, and shows either the splash image or the agreement page. Server replies reach it
 * through HttpEventHandle and CommonEvent delegates, not return values. Night mode is stored as
 * "1" or "0" under "NightModel", and agreement under "hasArgee".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitializationConfigScritp : MonoBehaviour
{
    public System.Action OnGetLocationDataOKEvent;

    /// <summary>
    /// Counts FixedUpdate ticks; at 150 the network kind is sampled and the counter restarts, which
    /// at Unity's default 0.02 s fixed step is every 3 seconds.
    /// </summary>
    private int num = 0;
    public UnityEngine.UI.Text text;
    public GameObject nightModeObj;
    public GameObject toLogInObj;
    public UnityEngine.UI.Image splashImage;
    public GameObject protolPage;
    DateTime lastClickBackTime=default(DateTime);
    /// <summary>
    /// Last sampled network kind: "noNetwork", "wifi" or "gprs", or empty when none of the three
    /// reachability checks matched.
    /// </summary>
    string lastnetWork="noNetwork";
    private void FixedUpdate()
    {
        num++;
        if (num == 150) {
            num = 0;
            string networkStr = "";
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                networkStr = "noNetwork";
            }

            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                networkStr = "wifi";
            }
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                networkStr = "gprs";
            }
            lastnetWork = networkStr;
        }
    }
    private void Awake()
    {
        // Runs in Awake, so GlobalData.lovationVo holds coordinates before other scripts' Start,
        // such as the search page that sends lat and lon.
        loadLocalLonLat();
    }
    void Start()
    {
        HttpEventHandle.getInstance();
        GlobalData.getInstance();
        WWWHelper.getInstance();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Application.platform == RuntimePlatform.Android)
        {
            Screen.fullScreen = true;
        }
        Application.runInBackground = true;
        CommonEvent.getInstance().nightModeChage = new CommonEvent.commonEventTriger(nightModeChange);
        CommonEvent.getInstance().notLogged = new CommonEvent.commonEventTriger(NotLogged);
        Invoke("startCheckRequest", 0.8f);
        addListenr();
        UserSet();
        getCancleOrderRate();
        getOpenAppParm();
        showProtol();
    }
    public void showProtol()
    {
        string agreeFlag = LocalDataStorage.getLocalStringdata("hasArgee");
        Debug.LogError("agreeFlag----" + agreeFlag);
        // Only the exact string "yes" counts as agreed; a missing or any other value shows the
        // agreement page and defers the splash to agreeCallback.
        if (agreeFlag=="yes")
        {
            splashImage.gameObject.SetActive(true);
            StartCoroutine(loadSplashImage());
        }
        else
        {
            Debug.LogError("agreeFlag++++++++++++" + agreeFlag);
            protolPage.SetActive(true);
            protolPage.GetComponent<ProtolPageScript>().setopenFlag(1);
            // When the user agrees, the page calls back here, and agreeCallback then does what the
            // "yes" branch does.
            protolPage.GetComponent<ProtolPageScript>().agreeCallback = agreeCallback;
        }
    }
    void agreeCallback()
    {
        splashImage.gameObject.SetActive(true);
        StartCoroutine(loadSplashImage());
    }
    public void hideSplashImage()
    {
        splashImage.gameObject.SetActive(false);        
    }
    public System.Collections.IEnumerator loadSplashImage()
    {
        WWW www = new WWW("http://www.app-server.example/splash_image/splash_image.png");


        // Waits for the download; the texture replaces the current sprite only when it is taller
        // than 10 pixels, and any exception keeps the existing sprite.
        yield return www;
        try
        {
            if (www != null)
            {
                Texture2D tx2 = www.texture;
                byte[] bytes = tx2.EncodeToPNG();
                if (tx2.height > 10)
                {
                    Sprite sprite;
                    // The rect covers the whole texture; pivot (0,0) anchors the sprite at its
                    // bottom-left corner.
                    sprite = Sprite.Create(tx2, new Rect(0, 0, tx2.width, tx2.height), new Vector2(0, 0));
                    splashImage.sprite = sprite;
                }
            }
        }
        catch (Exception)
        {
        }
        www.Dispose();


    }
    private void startCheckRequest()
    {
        WWWHelper.getInstance().checkHasRequest();
    }
    private void getOpenAppParm()
    {

        String clipboardStr = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {


            // On Android the clipboard is read through a Java helper that needs the current
            // activity; without one, no page is opened.
            AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass clipboardTools = new AndroidJavaClass("com.solnerex.syratix.ClipboardTools");
            if (jo == null)
            {
                return;
            }
            clipboardStr = clipboardTools.CallStatic<string>("getTextFromClipboard", jo);

        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            clipboardStr = GUIUtility.systemCopyBuffer;
        }
        // Platforms other than Android and the Windows editor leave the string empty, which has no
        // '+', so openPage does nothing.
        StartCoroutine(openPage(clipboardStr));
    }
    System.Collections.IEnumerator openPage(String clipboardStr)
    {
        yield return new WaitForSeconds(1f);
        // Expects "type+id": for example, "tiezi+42" opens TieziPage for post 42. The part after
        // '+' must be an integer for "shop" and "tiezi", and unknown types are ignored.
        if (clipboardStr.Contains("+"))
        {
            String type = clipboardStr.Split('+')[0];
            switch (type)
            {
                case "shop":
                    int id = int.Parse(clipboardStr.Split('+')[1]);
                    //向服务器请求鱼塘详情
                    WWWForm getFishPondDetailForm = new WWWForm();
                    getFishPondDetailForm.AddField("fishFarmId", id);
                    // The pond details arrive later through the Api.GETFISHPONDINFO reply event,
                    // not here.
                    WWWUtil.getInstance().HttpsPostAsyn("https://www.app-server.example:8082/syratixServer/controller/FishFarmUserController/getFishFarmDetail", getFishPondDetailForm, Api.GETFISHPONDINFO);
                    break;
                case "match":
                    String selectMatchId = clipboardStr.Split('+')[1];
                    GameObject activityPage = PrefabManage.loadPerfab("Prefab/Activity/ActivityPage");
                    activityPage.GetComponent<ActivityScript>().getMatchInfo(selectMatchId);
                    break;
                case "tiezi":
                    {
                        int tieziid = int.Parse(clipboardStr.Split('+')[1]);
                        GameObject tieziPage = PrefabManage.loadPerfab("Prefab/Tiezi/TieziPage");
                        tieziPage.GetComponent<TieziPageScript>().GetPostDetail(tieziid);
                        break;
                    }

            }
        }
    }
    void openFishFarmDetail()
    {
      
    }
    void addListenr()
    {
        HttpEventHandle.getInstance().CancleOrderRete += new HttpEventHandle.ServerCallBackEvent(CancleOrderRete);
        CommonEvent.getInstance().toLogIn += new CommonEvent.commonEventTriger1(ToLogIn);
    }
    void CancleOrderRete(ResponseMsg msg) {
        // The server sends the rate as plain text; surrounding whitespace is trimmed before
        // parsing it to an int.
        GlobalData.shouxufeeRate = int.Parse(msg.mesgContent.Trim());
    }
    void ToLogIn()
    {
        GlobalData.getInstance().wechatOperate.login();
    }
    void getCancleOrderRate() {
        WWWForm form = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://www.app-server.example:8082/syratixServer/controller/UserAccountController/cancleOrderRate",form,Api.GET_CANCLE_ORDER_RATE);
        // Reschedules itself every 600 seconds (60*10), so the rate is refreshed for as long as
        // this component lives.
        Invoke("getCancleOrderRate", 60*10f);
    }
    void Update()
    {
        
    }
    void loadLocalLonLat()
    {

        string lon = LocalDataStorage.getLocalStringdata("lon");
        string lat = LocalDataStorage.getLocalStringdata("lat");
        // If either coordinate is missing, both become 0 so a half-saved pair is never used;
        // otherwise each is parsed as a float.
        if (lon == string.Empty|| lat == string.Empty)
        {
            GlobalData.lovationVo.lon = 0f;
            GlobalData.lovationVo.lat = 0f;
        }
        else {
            GlobalData.lovationVo.lon = float.Parse(lon);
            GlobalData.lovationVo.lat = float.Parse(lat);
        }

        Debug.Log("获取到本地经纬度数据" + lon + "," + lat);
    }
    public void AcceptWXResponseInfo(string errorStr)
    {
        text.text = errorStr;
    }
    void UserSet()
    {
        // Only a stored "1" enables night mode; anything else, including nothing stored, is
        // rewritten as "0" and the overlay stays hidden.
        if (LocalDataStorage.getLocalStringdata("NightModel")!=string.Empty&& LocalDataStorage.getLocalStringdata("NightModel")=="1")
        {
            nightModeObj.SetActive(true);
        }
        else
        {
            LocalDataStorage.saveLocalStringData("NightModel", 0 + string.Empty);
            nightModeObj.SetActive(false);
        }
       
    }
    void nightModeChange(bool isNight)
    {
        // Shows or hides the overlay and persists the choice as "1" or "0", so UserSet restores it
        // on the next launch.
        nightModeObj.SetActive(isNight);
        if (isNight)
        {
            LocalDataStorage.saveLocalStringData("NightModel", 1 + string.Empty);
        }
        else
        {
            LocalDataStorage.saveLocalStringData("NightModel", 0 + string.Empty);
        }
    }
    void NotLogged(bool flag)
    {
        toLogInObj.SetActive(flag);
    }
}
