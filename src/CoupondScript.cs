/*
 * Shows one fishing farm's red-envelope list and lets the user share it. SetData stores the farm
 * and posts a list request. The list reply rebuilds the item children under content and toggles
 * the share button. A claim reply either re-requests the list on success or shows a tip. Both
 * replies come through handlers on the HttpEventHandle singleton, subscribed in Start and removed
 * in ClosePage, and fishPondVo must be set by SetData before any request, item or share reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using AssemblyCSharp;

public class CoupondScript : MonoBehaviour, PageInterface
{
    public GameObject content;
    private FishPondVo fishPondVo;
    public GameObject shareBtn;


    // Start is called before the first frame update
     void Start()
    {
        // FishpondPageScript calls SetData right after loading the prefab, which is before Start
        // runs, so the list request can be posted before these handlers are attached.
        AddListener();
    }

    // Update is called once per frame
     void Update()
    {
        
    }

 public void ClosePage()
    {
        // Unsubscribe before Destroy so the singleton's events no longer hold delegates into a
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


        /// 
  /// 注册点击事件
  /// 
  public void AddListener()
  {


    HttpEventHandle.getInstance().GetFishFarmRedMoney += GetFishFarmRedMoney;
    HttpEventHandle.getInstance().GetFishpondRedpaperList += GetFishpondRedpaperList;

  }

  /**
  * 移除所有的监听
  */
  public void RemoveListner()
  {
    HttpEventHandle.getInstance().GetFishFarmRedMoney -= GetFishFarmRedMoney;
    HttpEventHandle.getInstance().GetFishpondRedpaperList -= GetFishpondRedpaperList;
  }


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="fishPond"></param>
    public void SetData(FishPondVo fishPond)
    {
        fishPondVo = fishPond;
        FishpondRedpaperClick();
    }

  private void GetFishpondRedpaperList(ResponseMsg responseMsg)
        {
            // JsonUtility cannot parse a top-level JSON array, so the array body is wrapped as the
            // list field: [{..},{..}] becomes {"list":[{..},{..}]}.
            string json = "{ \"list\": " + responseMsg.mesgContent + "}";
            ResponseVo<RedMoneyBaseListVo> responseVo = JsonUtility.FromJson<ResponseVo<RedMoneyBaseListVo>>(json);
            
            // Every existing child is destroyed before rebuilding, so a refresh after a successful
            // claim does not duplicate items; Destroy takes effect at the end of the frame.
            foreach (Transform item in content.transform)
            {
          
                GameObject.Destroy(item.gameObject);
            }
                  
            // An unparsed or empty list hides the share button, so sharing is offered only when at
            // least one envelope is listed.
            if (responseVo != null && responseVo.list.Count > 0)
            {
                shareBtn.SetActive(true);
                for (int i = 0;i < responseVo.list.Count; i++)
                {
                    GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/CoupondItem", content);

                    // Each item gets its own entry plus the farm id from fishPondVo.
                    gameObject.GetComponent<CoupondItemScript>().SetData(responseVo.list[i],fishPondVo.baseInfo.id);

                }
            }
            else
            {
           
               shareBtn.SetActive(false);
            }
      
        }
   /// <summary>
   /// 获得钓场红包
   /// </summary>
   public void FishpondRedpaperClick() {
      
            WWWForm wWWForm = new WWWForm();
            // Reads fishPondVo.baseInfo.id, so SetData must have run; the list arrives later and
            // asynchronously, not as a return value.
            wWWForm.AddField("fishFarmId", fishPondVo.baseInfo.id);
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/DiscountController/getFishFarmRedMoneyVoList", wWWForm, Api.GETFISHPONDREDPAPERLIST);

    }

   /// <summary>
   /// 领取红包
   /// </summary>
   /// <param name="responseMsg"></param>
    private void GetFishFarmRedMoney(ResponseMsg responseMsg)
        {
            JsonData dataJson = JsonMapper.ToObject(responseMsg.mesgContent);
            // int.Parse throws if loginState is missing or non-numeric; an expired login invokes
            // notLogged only when something is subscribed to it.
            int loginState = int.Parse(dataJson["loginState"].ToString());
            if (loginState == GlobalData.LLOGIN_EXPIRE)
            {
                //需要登录
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged(true);
                }
            }
            else
            {
                if (dataJson.Keys.Contains("type"))
                {
                    // Type 0 shows success and re-requests the list so claimed entries refresh.
                    // Types 1, 6, 7 and 8 append the code to a generic error tip, so type 6 gives
                    // 错误代码OX6. Other values, or a reply without type, show nothing.
                    switch (dataJson["type"].ToString())
                    {
                        case "0":
                            TipsManagerScript.getInstance().SetTipsTrue("领取成功");
                            FishpondRedpaperClick();
                        break;
                    case "1":
                            TipsManagerScript.getInstance().SetTipsFalse("错误代码OX" + dataJson["type"].ToString());
                            break;
                        case "2":
                            TipsManagerScript.getInstance().SetTipsFalse("红包抢光了");
                            break;
                        case "3":
                            TipsManagerScript.getInstance().SetTipsFalse("红包过期了");
                            break;
                        case "4":
                            TipsManagerScript.getInstance().SetTipsFalse("商家已经关闭该红包");
                            break;
                        case "5":
                            TipsManagerScript.getInstance().SetTipsFalse("已领取");
                            break;
                        case "6":
                            TipsManagerScript.getInstance().SetTipsFalse("错误代码OX" + dataJson["type"].ToString());
                            break;
                        case "7":
                            TipsManagerScript.getInstance().SetTipsFalse("错误代码OX" + dataJson["type"].ToString());
                            break;
                        case "8":
                            TipsManagerScript.getInstance().SetTipsFalse("错误代码OX" + dataJson["type"].ToString());
                            break;
                    }
                }
             

            }
           
        }


    public void backBtnClick()
    {
        ClosePage();
    }

    /// <summary>
    /// 分享红包
    /// </summary>
    public void shareRedmoney() {
        // Title and message are built from the farm name, and the farm id is passed so the share
        // points at this farm.
        GlobalData.getInstance().wechatOperate.shareRedmoney(fishPondVo.baseInfo.name+"店铺红包", "（"+fishPondVo.baseInfo.name + "）发红包啦，赶紧来领！！！", fishPondVo.baseInfo.id);
    }
}
