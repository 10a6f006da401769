/*
 * Drives the fishing-farm detail page. SetData parses one farm-detail reply into fishPondVo and
 * fills the header, price, group-buy and red-envelope badges. It then loads images, asks for
 * comment page 0 and, two seconds later, asks for the city name. Replies for comments, posting a
 * comment, sharing, following and the city return through handlers on the HttpEventHandle
 * singleton, while the scroll view's pull events drive comment paging through currentPage. Nearly
 * every button reads fishPondVo, so SetData must run first, and leaving through ClosePage removes
 * every subscription made in AddListener.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class FishpondPageScript : MonoBehaviour, PageInterface
{


    public List<RawImage> rawImageList;

    public SliderControl sliderControl;

    public SliderControl viewPage;

    public List<RawImage> fishpondTypeList;

    public RawImage fishpondAddressImg;

    public Text titleText;
    public Text nickNameText;

    public Text rawText;

    public Text addressText;

    public Text juliText;

    public Text wechatText;

    public Text fishTypeText;

    public Text commentText;

    public Text amountText;

    public Text bodyText;

    public GameObject upMoreObj;

    public GameObject downMoreObj;

    public GameObject commentContent;

    public ScrollRectRef scrollRect;

    public GameObject groupBuyBtn;
    public Text groupBuyInfoText;

    public GameObject shouCangImageObj;//收藏的
    public GameObject BigredImageObj; //有红包没有领取
    public GameObject redImageObj;//有红包领取了

    /// <summary>
    /// Comment page last requested or reported by the server; 0 means the list is rebuilt from the
    /// top.
    /// </summary>
    private int currentPage;

    private FishPondVo fishPondVo;


    /// <summary>
    /// Whether the user has saved this farm; set from the detail flag and changed afterwards only
    /// by a successful Follow reply.
    /// </summary>
    private bool shouCangType;
    private string[] rawStrs = new string[] { string.Empty, "黑坑", "斤塘", "农家乐","湖库","江河","野塘","路亚" };
    /// <summary>
    /// Filled asynchronously by getCity and passed to the native map call; it stays empty until
    /// that reply arrives.
    /// </summary>
    private string cityName = string.Empty;
	// Use this for initialization
	void Start () {
        // A fixed name, so anything that looks this page up by GameObject name finds it instead of
        // the instance's clone name.
        gameObject.name = "OpenMapGameObject";
        AddListener();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

  /// 
  /// 注册点击事件
  /// 
  public void AddListener()
  {
 

    HttpEventHandle.getInstance().GetCommentListResponseFishFarm += GetCommentListResponse;
    HttpEventHandle.getInstance().sentCommentFishFarmDetail += sentCommentFishFarmDetail;
    
    HttpEventHandle.getInstance().Share += Share;
    HttpEventHandle.getInstance().Follow += Follow;
    HttpEventHandle.getInstance().getCity += getCity;


    // DownUpdateEvent requests the next comment page, and UpUpdateEvent reloads from page 0.
    scrollRect.ShowMoreObjEvent += ShowMoreObj;
    scrollRect.DownUpdateEvent += UpdateNextPage;
    scrollRect.UpUpdateEvent += UpdateAll;

  }

  /**
  * 移除所有的监听
  */
  public void RemoveListner()
  {


    HttpEventHandle.getInstance().GetCommentListResponseFishFarm -= GetCommentListResponse;
    HttpEventHandle.getInstance().sentCommentFishFarmDetail -= sentCommentFishFarmDetail;
    HttpEventHandle.getInstance().Share -= Share;
    HttpEventHandle.getInstance().Follow -= Follow;


    scrollRect.ShowMoreObjEvent -= ShowMoreObj;
    scrollRect.DownUpdateEvent -= UpdateNextPage;
    scrollRect.UpUpdateEvent -= UpdateAll;

    HttpEventHandle.getInstance().getCity -= getCity;


  }


  public void ClosePage()
    {
        // Unsubscribe first; otherwise the singleton and the scroll view keep delegates into the
        // destroyed page.
        RemoveListner();
        Destroy(gameObject);
    }
    /// <summary>
    /// 开始关闭ani任务
    /// </summary>
    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    /// <summary>
    /// 打开拨打电话界面
    /// </summary>
    public void CallPhoneClick() {
        // Only baseInfo is checked, so fishPondVo itself must already be set by SetData.
        if (fishPondVo.baseInfo != null)
        {
            GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/CallPhonePage");
            gameObject.GetComponent<CallPhoneScript>().SetData(fishPondVo.baseInfo.contactPhone);
        }
    }


    public void FishpondRedpaperClick()
    {
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/CoupondPage");
        gameObject.GetComponent<CoupondScript>().SetData(fishPondVo);
    }
    public void FishpondRedpaperClick1()
    {
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/CoupondPage");
        gameObject.GetComponent<CoupondScript>().SetData(fishPondVo);
        // Same as FishpondRedpaperClick but also hides the large unclaimed-envelope badge.
        CloseBigREd();
    }
    public void LoadImg() {
        // The address image is chosen by farm id alone; for example, id 42 requests 42.jpg in the
        // fishFarmImage folder.
        string url = "http://www.fishing-app.example/fishFarmImage/" + fishPondVo.baseInfo.id + ".jpg";
        CacheImage.getInstance().DownLoad(this, url, fishpondAddressImg);
        List<string> strings = new List<string>();

        for (int i = 0;i< fishPondVo.picPathList.Count;i++)
        {
            strings.Add(fishPondVo.picPathList[i].picPath);
        }

        // The pager receives the full count, but only indices 0 to 8 with a non-empty path are
        // shown. So 12 pictures set a count of 12 and show 9 images, and rawImageList needs an
        // entry for each shown index.
        viewPage.setCount(strings.Count);
        for (int i = 0; i < strings.Count; i++)
        {
            if (strings[i] != string.Empty && i < 9)
            {
                rawImageList[i].gameObject.SetActive(true);
                CacheImage.getInstance().DownLoad(this, "http://www.fishing-app.example" + strings[i], rawImageList[i]);
            }
          
        }
        Debug.Log("111111111111111111111111111");
    }


    public void SetData(ResponseMsg responseMsg)
    {
        JsonData loginJson = JsonMapper.ToObject(responseMsg.mesgContent);
        // int.Parse throws if flag is missing; flag 1 means the farm is saved, and any other value
        // means it is not.
        int flag = int.Parse(loginJson["flag"].ToString());

        shouCangType = flag == 1 ? true : false;
        shouCangImageObj.SetActive(shouCangType);
        // The fishFarm subtree is re-serialized by LitJson and parsed by JsonUtility, so only keys
        // matching FishPondVo's serializable fields are filled.
        fishPondVo = JsonUtility.FromJson<FishPondVo>(loginJson["fishFarm"].ToJson());

        nickNameText.text = fishPondVo.baseInfo.name;
        titleText.text = fishPondVo.baseInfo.name;
  
        fishTypeText.text = "主钓鱼种: " + fishPondVo.baseInfo.putFishType;
        // A null or empty contact id shows fixed not-set text instead of a blank value.
        if (fishPondVo.baseInfo.wechatContactInfo == null || fishPondVo.baseInfo.wechatContactInfo == string.Empty)
        {
            wechatText.text = "钓场主微信:钓场主未设置微信号";
        }
        else
        {
            wechatText.text = "钓场主微信:" + fishPondVo.baseInfo.wechatContactInfo;
        }
        
        bodyText.text =  fishPondVo.fishFarmIntro;

        addressText.text = fishPondVo.baseInfo.addr;
        //配置图片

        List<FishFarmPicPathVo> picPathList = fishPondVo.picPathList;

        List<FishFarmPriceVo> fishFarmPriceVos = fishPondVo.priceList;

        // Cents become whole yuan from the first price entry; 1550 shows "15元/". With an empty
        // priceList the price stays blank.
        if (fishFarmPriceVos.Count > 0)
        {
            amountText.text = (int)(fishFarmPriceVos[0].price / 100) +"元/"+fishPondVo.baseInfo.anglingTime +"小时";
        }
        
        int commentCount = fishPondVo.commentCount;
        commentText.text = commentCount + "条评论";

        int shareCount = fishPondVo.shareCount;
        int folloCount = fishPondVo.followCount;

        // Same 0 to 7 range as rawStrs; any other fishFarmType throws.
        rawText.text = rawStrs[fishPondVo.baseInfo.fishFarmType];
        
        // A null groupBuy, or an id of -1, means no group buy and leaves the button as the prefab
        // had it. Otherwise the button shows start and end times formatted by getTimeStr7 and
        // joined by a dash.
        if (fishPondVo.groupBuy != null && fishPondVo.groupBuy.id != -1)
        {
            groupBuyBtn.SetActive(true);
            groupBuyInfoText.text = TimeToolScript.getTimeStr7(fishPondVo.groupBuy.startTime) + "-" + TimeToolScript.getTimeStr7(fishPondVo.groupBuy.endTime);
           
        }


        // This badge needs envelopes that are not all claimed, while redImageObj below needs only
        // hasRedMoney, so both can be visible at once.
        if (fishPondVo.hasRedMoney && !fishPondVo.hasReciveAllRedMoney)
        {
            BigredImageObj.SetActive(true);
        }
        else {
            BigredImageObj.SetActive(false);
        }
        if (fishPondVo.hasRedMoney)
        {
            redImageObj.SetActive(true);
        }
        else
        {
            redImageObj.SetActive(false);

        }

        // All three calls read the fishPondVo parsed above. CityName is delayed two seconds by
        // Invoke, so cityName stays empty at least that long.
        LoadImg();
        UpdateAll();
        Invoke("CityName", 2);
    }

    public void CloseBigREd()
    {
        BigredImageObj.SetActive(false);
    }

    /// <summary>
    /// 获得评论信息
    /// </summary>
    /// <param name="responseMsg"></param>
    private void GetCommentListResponse(ResponseMsg responseMsg)
    {
     

        JsonData loginJson = JsonMapper.ToObject(responseMsg.mesgContent);
        // allComentList is a JSON array, so it is wrapped under list for JsonUtility.
        string nameJson = "{ \"list\": " + loginJson["allComentList"].ToJson() + "}";
        ResponseVo<CommentVo> responseVo = JsonUtility.FromJson<ResponseVo<CommentVo>>(nameJson);
        // num is the total comment count and replaces the count text from SetData, now shown in
        // parentheses.
        int num = int.Parse(loginJson["num"].ToString());
       
        commentText.text = "(" + num + "条评论)";
        // The server's page overwrites currentPage, so the next pull continues from the page
        // actually returned.
        currentPage = int.Parse(loginJson["page"].ToString());
        if (currentPage == 0)
        {
            //清空
            foreach (Transform item in commentContent.transform)
            {
                // Only children carrying CommentItemScript are destroyed, so other children such
                // as downMoreObj stay.
                if (item.GetComponent<CommentItemScript>())
                {
                    Destroy(item.gameObject);
                }
            }
        }
                
        
        if(responseVo.list != null) {
          for (int i = 0; i < responseVo.list.Count; i++)
                  {
                      GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/Comment_Item", commentContent);

                      gameObject.GetComponent<CommentItemScript>().SetData(responseVo.list[i]);

                  }
          // Keeps the load-more marker below the new items, and the immediate rebuild sizes the
          // content in this frame rather than the next.
          downMoreObj.transform.SetAsLastSibling();
          LayoutRebuilder.ForceRebuildLayoutImmediate(commentContent.GetComponent<RectTransform>());
        }
     
        if (responseVo.list == null || responseVo.list.Count == 0)
        {
            // An empty page after page 0 shows a reached-the-bottom tip; an empty page 0 shows
            // nothing.
            if(currentPage != 0) {
            TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }
        }
    }

    /// <summary>
    /// 发表评论的反馈
    /// </summary>
    /// <param name="responseMsg"></param>
        private void sentCommentFishFarmDetail(ResponseMsg responseMsg)
        {

            JsonData dataJson = JsonMapper.ToObject(responseMsg.mesgContent);

            int loginState = int.Parse(dataJson["loginState"].ToString());
            // An expired login is ignored here, with no tip or prompt. Type 0 reloads from page 0
            // so the new comment appears, and types 1 and 2 show the same failure tip.
            if (loginState != GlobalData.LLOGIN_EXPIRE)
            {
                int type = int.Parse(dataJson["type"].ToString());
                switch (type)
                {
                    case 0:
                        TipsManagerScript.getInstance().SetTipsTrue("发表成功");
                        UpdateAll();
                        break;
                    case 1:
                        TipsManagerScript.getInstance().SetTipsFalse("发表评论失败");
                        break;
                    case 2:
                        TipsManagerScript.getInstance().SetTipsFalse("发表评论失败");
                        break;

                }
            }

        }
   /// <summary>
   /// 获得所在城市
   /// </summary>

    private void CityName()
    {
        WWWForm wWWForm = new WWWForm();
        // Reached only through Invoke from SetData, so fishPondVo is already set.
        wWWForm.AddField("cityId", fishPondVo.baseInfo.cityId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/CommonController/getCityNameByCityId", wWWForm, Api.GET_CITY);
    }

    /// <summary>
    /// 下拉刷新，加载最旧的评论
    /// </summary>
    public void UpdateAll()
    {
        Debug.Log("下拉刷新");
        // Resets to page 0; the reply handler then clears existing comments when the server
        // reports page 0.
        currentPage = 0;
        Request(currentPage);
    }

    /// <summary>
    /// 上拉刷新，加载更多评论
    /// </summary>
    public void UpdateNextPage()
    {
        currentPage++;
        // The guard passes for any non-negative currentPage before the increment.
        if (currentPage > 0)
        {
            Debug.Log("上拉刷新");
            Request(currentPage);
        }
    }

    /// <summary>
    /// 分页请求评论
    /// </summary>
    /// <param name="page"></param>
    public void Request(int page)
    {

        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("searchId", fishPondVo.baseInfo.id);
        // type 1 is the same value that the follow and share requests send with a farm id.
        wWWForm.AddField("type", 1);
        wWWForm.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/CommentController/getCommentList", wWWForm, Api.GETCOMMENTLIST_FISHFARM);
    }


    /// <summary>
    /// 根据类型显示相应提示文本
    /// </summary>
    /// <param name="type">1 上拉  2下拉</param>
    public void ShowMoreObj(int type,bool flag, string str)
    {
        // Type 1 updates the upper hint and type 2 the lower one; other types go straight to the
        // waiting check.
        if(type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }else if(type == 2)
        {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }

        // Hiding a hint adds a waiting prefab under commentContent unless an object named
        // Wating(Clone) already exists, so repeated hides don't stack indicators.
        if (!flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating",commentContent);
        }
       
    }
    /// <summary>
    /// 打开地图
    /// </summary>
    public void OpenMaps()
    {
        double startlo = GlobalData.lovationVo.lon;
        double startla = GlobalData.lovationVo.lat;

        double stoplo = fishPondVo.baseInfo.lon;
        double stopla = fishPondVo.baseInfo.lat;


        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Android only: calls openMap on the current activity with latitude before
                // longitude for both points, plus the farm name and cityName, which is empty until
                // the city reply arrives.
                jo.Call("openMap", startla, startlo, "起点", stopla, stoplo, fishPondVo.baseInfo.name,cityName);
            }
        }
    }

    /// <summary>
    /// 打开地图
    /// </summary>
    public void OpenMaps2()
    {
        // Route planning starts from the user's own location with a fixed name and type 0; the
        // farm's coordinates are not used here.
        BuildingInfo buildingInfo = new BuildingInfo();
        buildingInfo.lat = GlobalData.lovationVo.lat;
        buildingInfo.lon = GlobalData.lovationVo.lon;
        buildingInfo.name = "示例科技有限公司";
        buildingInfo.type = 0;

        MapsUtil.PlanWalkRouteInAndroid(buildingInfo);
    }

    /// <summary>
    /// 0.见议 1.门票2.电子期卡 3.住宿
    /// </summary>
    /// <param name="type"></param>
    public void openPricePage(int type) {
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/CommitOrderPage");
        // Opens the order page with the whole farm data and the chosen price type.
        gameObject.GetComponent<CommitOrderScript>().SetData(fishPondVo,type);

    }

    /// <summary>
    /// 分享点击
    /// </summary>
    public void ShareClick()
    {
        // The native share call and the share-count post are both issued from this one click.
        GlobalData.getInstance().wechatOperate.shareShop(fishPondVo.baseInfo.name, "这个钓鱼场正在打折活动，快来领取红包一起钓鱼！", fishPondVo.baseInfo.id);
        //请求次数
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("searchId", fishPondVo.baseInfo.id);
        wWWForm.AddField("type", 1);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/ShareController/share", wWWForm, Api.SHARE);
    }


    /// <summary>
    /// 分享回调
    /// </summary>
    /// <param name="response"></param>
    private void Share(ResponseMsg response)
    {
        JsonData loginJson = JsonMapper.ToObject(response.mesgContent);

        // resultType 0 is success, 1 and 2 show specific failures, and any other value shows
        // nothing.
        int resultType = int.Parse(loginJson["resultType"].ToString());

        switch (resultType)
        {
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

    public void CollectionClick()
    {

        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("searchId", fishPondVo.baseInfo.id);
        wWWForm.AddField("type", 1);
        // Toggles: a saved farm sends operateType 0 and an unsaved one sends 1, but shouCangType
        // changes only when the Follow reply succeeds.
        if (shouCangType)//之前是收藏的
        {
            wWWForm.AddField("operateType", 0);
        }
        else
        {
            wWWForm.AddField("operateType", 1);
        }
       
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/follow", wWWForm, Api.FOLLOW);
    }

    private  void Follow(ResponseMsg responseMsg) {
  
        JsonData result = JsonMapper.ToObject(responseMsg.mesgContent);
        string resultType = result["resultType"].ToString();
        switch (resultType)
        {
            case "1"://成功
                // The reply's operateType, not the request, sets the new state: 1 means saved, and
                // any other value means unsaved.
                int operateType = int.Parse(result["operateType"].ToString());
                string str = string.Empty;

                if (operateType == 1)
                {
                    str = "收藏成功";
                    shouCangType = true;

                }
                else
                {
                    str = "取消收藏成功";

                    shouCangType = false;
                }
                shouCangImageObj.SetActive(shouCangType);
                TipsManagerScript.getInstance().SetTipsTrue(str);
                break;
            case "2":
                
                // resultType 2 asks for login through notLogged, only when something is
                // subscribed.
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged(true);
                }
                break;
       
            case "12":
                TipsManagerScript.getInstance().SetTipsFalse("没有这个收藏");
                break;

            case "13":
                TipsManagerScript.getInstance().SetTipsFalse("收藏失败");
                break;
            case "14":
                TipsManagerScript.getInstance().SetTipsFalse("取消收藏失败");
                break;

            case "15":
                TipsManagerScript.getInstance().SetTipsFalse("已收藏");

                break;
        }
    }

    private void getCity(ResponseMsg responseMsg)
    {
          // The whole reply body is taken as the city name.
          cityName = responseMsg.mesgContent;
          Debug.Log("cityName=====" + cityName);
    }

    private string DetermineWhetherAPP()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = jo.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int count = packages.Call<int>("size");

        string[] PackageNames = new string[3]{
                          "com.baidu.BaiduMap",         //百度
                          "com.autonavi.minimap",       //高德
                          "com.tencent.map",   };
       
        // Walks installed packages in the package manager's order and returns the first one that
        // matches any of the three map apps, so the array order sets no preference; no match
        // returns String.Empty.
        for (int i = 0; i < count; i++)
        {
            Debug.Log(i);
            AndroidJavaObject packageInfo = packages.Call<AndroidJavaObject>("get", i);
            String PackageName = packageInfo.Get<String>("packageName");
          
            for (int j = 0;j< PackageNames.Length; j++)
            {
                if(PackageName.CompareTo(PackageNames[j]) == 0)
                {
            
                    return PackageNames[j];
                }
            }
          

        }


        return String.Empty;

    }



    /// <summary>
    /// 打开复制链接
    /// </summary>
    public void copyMap(string msg)
    {

          Debug.Log(msg);

        // Android copies through the activity's static copyTextToClipboard, and iPhone does
        // nothing. Every other platform, the editor included, copies through an IMGUI TextEditor,
        // whose Copy writes the selected text to the system clipboard.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.CallStatic("copyTextToClipboard", jo, msg);
                }
            }
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
           

            var te = new TextEditor
            {
                content = new GUIContent(msg.ToString())
            };
            te.SelectAll();
            te.Copy();
        }
    }

    public void backBtnClick()
    {
        ClosePage();
    }

    public void commentClick() {
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/pinglun_Page");
        // The comment page prefab is driven through its CallPhoneScript component, which receives
        // the farm id.
        gameObject.GetComponent<CallPhoneScript>().setFishFarmId(fishPondVo.baseInfo.id);
    }

    public void MapBack()
    { 
        // Only shows a tip; no state changes.
        TipsManagerScript.getInstance().SetTipsFalse("没有下载导航软件!!");
    }

}
