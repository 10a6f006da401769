/*
 * Shows one match's detail page and the actions on it. A caller posts an order id through
 * getMatchInfo, and the GetMatchInfo handler fills the poster, times, counts, prices and farm text
 * from the reply, keeping the match, the farm and orderId for later taps. Sign-up, share,
 * favourite and farm-detail taps each post a form, and their handlers show a tip or open another
 * page. The city name, fetched two seconds after the detail reply, goes with the user's and the
 * farm's coordinates into the Android map call. ClosePage removes every handler from the shared
 * HttpEventHandle before destroying the page.
 */
using AssemblyCSharp;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActivityScript : MonoBehaviour, PageInterface
{

    public RawImage bodyImg;

    public Text signStartTimeText;

    public Text gameStartTimeText;

    public Text gamePeriodTimeText;

    public Text fishFarmsNameText;

    /// <summary>
    /// Farm address kept from the detail reply; OpenMaps copies it to the clipboard.
    /// </summary>
    string fisheriesAddress;

    public Text baomingText;

    [Header("活动信息")]
    public Text activityThemeText;

    public Text activityFishSpeciesText;

    public Text activityAwardText;
    
    public Text activityIntroductionText;

    public Text activityRulesText;

    public Text namedSponsorshipText;

    public Text feeText;

    public Text number;

    public Text huiyuprice;

    public Text fangyunumber;

    /// <summary>
    /// Empty until a detail reply succeeds; the sign-up request and the player list page both send
    /// it, so a tap before then sends an empty string.
    /// </summary>
    private string orderId = string.Empty;

    public GameObject activityTypeObj;//活动类型obj

    /// <summary>
    /// True when the detail reply's signUp is true, meaning a ticket is already held; signUpClick
    /// then shows a tip instead of posting.
    /// </summary>
    private bool payType;

    private bool checkType;

    /// <summary>
    /// Null until the first successful detail reply; share, ImmediateUseClick and CollectionClick
    /// return early while it is null.
    /// </summary>
    MatchBaseVo matchBaseVo;

    /// <summary>
    /// Starts false on each new page and flips after every favourite tap; it is never set from a
    /// reply, so the first tap always sends operateType 1.
    /// </summary>
    bool collectionState;
    
    int collectionNumber;

    /// <summary>
    /// Null until a successful detail reply; OpenMaps returns early while it is null, and CityName
    /// reads its cityId.
    /// </summary>
    FishFarmBaseVo fishFarmBaseVo;

    /// <summary>
    /// Raw text of the city lookup reply, null until it arrives; passed as the last argument of the
    /// native openMap call.
    /// </summary>
    string cityName;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.name = "OpenMapGameObject";
        // Start only subscribes; the page stays empty until getMatchInfo is called and its reply
        // arrives.
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Subscribes the five reply handlers; RemoveListner removes exactly these five, so a handler
    /// added here must be removed there too.
    /// </summary>
    public void AddListener() {
        HttpEventHandle.getInstance().GetMatchInfo += GetMatchInfo;
        HttpEventHandle.getInstance().Share += Share;
        HttpEventHandle.getInstance().MatchSignUp += MatchSignUp;
        HttpEventHandle.getInstance().GetFishpondInfo += GetFishpondInfo;
        HttpEventHandle.getInstance().getCity +=getCity;
    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }


    public void RemoveListner() {
        HttpEventHandle.getInstance().GetMatchInfo -= GetMatchInfo;
        HttpEventHandle.getInstance().Share -= Share;
        HttpEventHandle.getInstance().MatchSignUp -= MatchSignUp;
        HttpEventHandle.getInstance().GetFishpondInfo -= GetFishpondInfo;
        HttpEventHandle.getInstance().getCity -= getCity;
    }

    public void StartClosePageAni()
    {
        this.gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

  
    /// <summary>
    /// Posts the farm's cityId, and getCity stores the reply. It runs through Invoke by name two
    /// seconds after a detail reply and reads fishFarmBaseVo, so that field must be set by then.
    /// </summary>
    void CityName(){
        WWWForm wf=new WWWForm();
        wf.AddField("cityId",fishFarmBaseVo.cityId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/CommonController/getCityNameByCityId", wf, Api.GET_CITY);
    }

    public void getMatchInfo(string orderId) {
       WWWForm wf = new WWWForm();
        wf.AddField("msg", orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/MatchController/getMatchInfo", wf, Api.GETMATCHINFO);
    }

    /// <summary>
    /// loginState 1 means logged in, and flag "0" means the match was found. Any other flag shows
    /// errorMsg and closes the page; any other loginState raises notLogged when someone listens,
    /// then closes the page.
    /// </summary>
    private void GetMatchInfo(ResponseMsg response) {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        if (int.Parse(json["loginState"].ToString()) == 1)
        {
            string flag = json["flag"].ToString();
            // In this branch the match and fishFarm nodes are turned back into JSON text with
            // LitJson and then parsed into value objects with Unity's JsonUtility.
            if (flag == "0")
            {
                //活动信息
                matchBaseVo= JsonUtility.FromJson<MatchBaseVo>(json["match"].ToJson());
                //渔场
                fishFarmBaseVo=JsonUtility.FromJson<FishFarmBaseVo>(json["fishFarm"].ToJson());
                orderId = matchBaseVo.orderId;
                //图片
                string imgUrl = "http://www.fishing-app.example" + matchBaseVo.posterImgPath;
                // The poster path from the reply is appended to a fixed host, and CacheImage loads
                // the result into bodyImg.
                CacheImage.getInstance().DownLoad(this, imgUrl, bodyImg);
                //活动简介
                signStartTimeText.text = TimeToolScript.getTimeStr3(matchBaseVo.signUpStartTime) + " ~ " + TimeToolScript.getTimeStr3(matchBaseVo.signUpEndTime);
                gameStartTimeText.text = TimeToolScript.getTimeStr3(matchBaseVo.matchStartTime);
                gamePeriodTimeText.text = matchBaseVo.specificTime;

                // For a minimum of 10 and a maximum of 20 this shows 10人---20人.
                number.text = matchBaseVo.minPeopleCount + "人"+"---"+matchBaseVo.maxPeopleCount+"人";
                // fishPerJinPrice is held in fen; dividing by 100.0 gives yuan, so 1250 shows as
                // 12.5元/斤.
                huiyuprice.text=matchBaseVo.fishPerJinPrice/100.0+"元/斤";
                fangyunumber.text=matchBaseVo.fishJinSum+"斤";

                fishFarmsNameText.text = fishFarmBaseVo.name;
                fisheriesAddress = fishFarmBaseVo.addr;
                baomingText.text = matchBaseVo.currentSignUpNum + "人";

                //活动信息
                activityThemeText.text = matchBaseVo.title;
                activityFishSpeciesText.text = matchBaseVo.fishType;
                activityAwardText.text = matchBaseVo.matchPrize;
                activityIntroductionText.text = matchBaseVo.matchDescription;

                namedSponsorshipText.text = matchBaseVo.sponsor;

                 // signUp true means the ticket is already bought: the button shows a bought label
                 // and payType becomes true. Otherwise the fee, held in fen, labels the button, so
                 // 1500 reads 报名(15元).
                 bool tmp = bool.Parse(json["signUp"].ToString());
                if (tmp==false){
                    //报名按钮
                    feeText.text ="报名("+int.Parse(matchBaseVo.fee.ToString())/100.0+"元)";
                    payType=false;

                }else{
                     feeText.text ="已买票";
                     payType=true;
                }

                // A check value of 1 sets checkType; any other number clears it.
                int check= int.Parse(json["check"].ToString());

               checkType = check==1?true:false;
            }
            else{
                string err = json["errorMsg"].ToString();
                TipsManagerScript.getInstance().SetTipsFalse(err);
                ClosePage();
            }
            // Invoke finds CityName by its name two seconds later, so renaming that method
            // silently stops the city lookup.
            Invoke("CityName",2f);
        }
        else{
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
            ClosePage();
        }
    }

    public void getMatchSignUpUserClick() {      
        // Opens the player list page and asks it for this match's players, passing 1 and the
        // current orderId.
        GameObject obj= PrefabManage.loadPerfab("Prefab/Activity/ActivityPlayerPage");
        obj.GetComponent<ActivityPlayerScript>().getMatchSignUpUser(1, orderId);
    }
 
    //新 - 报名比赛
    public void signUpClick() {
        // Posts the order id for sign-up only while the detail reply has not marked a ticket as
        // bought.
        if (payType==false) {
            WWWForm wf = new WWWForm();
            wf.AddField("msg", orderId);
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/MatchController/matchSignUp", wf, 3004);
        } else {
            TipsManagerScript.getInstance().SetTipsFalse("已报名");
        }
    }

    /// <summary>
    /// flag 0 returns a new orderId and opens the order confirmation page with it; flag 5 shows a
    /// not-started tip; other flags show errorMsg. loginState 0 raises notLogged, and any
    /// loginState other than 0 or 1 is ignored.
    /// </summary>
    private void MatchSignUp(ResponseMsg response) {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        if (int.Parse(json["loginState"].ToString()) == 1)
        {
            int flag = int.Parse(json["flag"].ToString());
            if (flag == 0)
            {
                Debug.Log("ActivityScript");
                string vo= json["orderId"].ToString();
                GameObject obj = PrefabManage.loadPerfab("Prefab/Myself/ConfirmOrderPage");
                obj.GetComponent<ConfirmOrderPageScript>().setOrderId(vo);
            }
            else if (flag == 5)
            {
                TipsManagerScript.getInstance().SetTipsFalse("活动未开始");
            }
            else {
                string err = json["errorMsg"].ToString();
                TipsManagerScript.getInstance().SetTipsFalse(err);
            }
        }
        else if (int.Parse(json["loginState"].ToString()) == 0)
        {
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
        }
    }

    private void getCity(ResponseMsg responseMsg) {
        // The whole reply text is used as the city name, without JSON parsing.
        cityName=responseMsg.mesgContent;
        Debug.Log("cityName====="+cityName);
    }
    public void share() {
        //开启分享
        if (matchBaseVo == null) return;
        // The share text is a fixed sentence; the title and orderId come from the loaded match.
        // The share is reported at once, without waiting for any result from the share call.
        GlobalData.getInstance().wechatOperate.shareActivity(matchBaseVo.title, "活动标题即将举办，赶紧参与", matchBaseVo.orderId);
        uploadSahreData();
    }

    private void uploadSahreData(){
        WWWForm wf=new WWWForm();
        // searchId is the match id, and type 3 is the same value CollectionClick sends to the
        // follow endpoint.
        wf.AddField("searchId", matchBaseVo.id);
        wf.AddField("type", 3);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/ShareController/share", wf, Api.SHARE);
    }
     

    private void Share(ResponseMsg response) {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        // resultType 0 shows success, 1 and 2 show error tips, and any other value shows nothing.
        switch(int.Parse(json["resultType"].ToString())){
            case 1:
                TipsManagerScript.getInstance().SetTipsFalse("分享id错误!!");
                break;
            case 2:
                TipsManagerScript.getInstance().SetTipsFalse("保存数据失败!!");
                break;
            case 0:
                TipsManagerScript.getInstance().SetTipsTrue("分享成功");
                break;
        }

    }

    public void ImmediateUseClick()
    {
        if (matchBaseVo != null)
        {
            WWWForm wf = new WWWForm();
            // Asks for the detail of this match's farm; GetFishpondInfo opens the farm page with
            // the reply.
            wf.AddField("fishFarmId",matchBaseVo.fishFarmId);
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/getFishFarmDetail", wf, Api.GETFISHPONDINFO);
        }
    }

    private void GetFishpondInfo(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        // Here loginState is compared as a string; notLogged is tested for null as in the other
        // handlers.
        if (json["loginState"].ToString() == "0")
        {
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }
        // Any loginState other than "0" opens the farm page and hands it the unparsed reply.
        GameObject obj = PrefabManage.loadPerfab("Prefab/Home/FishpondPage");
        obj.GetComponent<FishpondPageScript>().SetData(responseMsg);
    }

    //收藏
    public void CollectionClick() {
        if (matchBaseVo == null) return;

        WWWForm wf = new WWWForm();
        wf.AddField("searchId",matchBaseVo.id);
        if (collectionState)
        {
            wf.AddField("operateType", 0);
        }
        else {
            wf.AddField("operateType", 1);
        }
        wf.AddField("type", 3);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/follow", wf, Api.FOLLOW);
        // The next tap sends the opposite request.
        collectionState = !collectionState;
    }

    //导航
    public void OpenMaps() {
        // Needs a loaded farm. The address goes to the clipboard, then the activity's openMap gets
        // the user's position from GlobalData.lovationVo as the start and the farm as the end,
        // each latitude first, followed by the farm name and cityName.
        if (fishFarmBaseVo == null) return;

        copyMap(fisheriesAddress);//地址
        copyMap(fishFarmBaseVo.addr);//地址
        double lon = GlobalData.lovationVo.lon;
        double lat = GlobalData.lovationVo.lat;

        double afixedLon = fishFarmBaseVo.lon;

        double afixedLat = fishFarmBaseVo.lat;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("openMap", lat, lon, "起点", afixedLat, afixedLon, fishFarmBaseVo.name, cityName);
            }
        }
    }

    public void MapBack() {
        TipsManagerScript.getInstance().SetTipsFalse("没有下载导航软件!!");
    }

    /// <summary>
    /// Walks the installed package list in its own order and returns the first package whose name
    /// equals one of three map app names, or an empty string when none matches; the installed
    /// order, not the array order, decides which one wins.
    /// </summary>
    private string DetermineWhetherAPP() {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject pinfo = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int listSize = pinfo.Call<int>("size");

        string[] list = { "com.baidu.BaiduMap", "com.autonavi.minimap", "com.tencent.map" };
        for (int i = 0; i < listSize; i++)
        {
            Debug.Log(i);
            AndroidJavaObject appinfo = pinfo.Call<AndroidJavaObject>("get", i);
            string package_Name = appinfo.Get<string>("packageName");
            for (int j = 0; j < list.Length; j++)
            {
                if (package_Name.CompareTo(list[j]) == 0)
                {
                    return list[j];
                }
            }
        }
        return string.Empty;
    }

    //复制到剪贴板
    public void copyMap(string msg)
    {
        Debug.Log(msg);

        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("copyTextToClipboard", jo, msg);
                }
            }
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            TextEditor textEditor = new TextEditor();
            textEditor.content = new GUIContent(msg.ToString());
            textEditor.SelectAll();
            textEditor.Copy();
        }
    }
    public void backBtnClick()
    {
        ClosePage();
    }
}
