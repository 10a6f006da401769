/*
 * Renders one fishing-farm row, either from a search result (FishPondItemVo) or from a saved-farm
 * entry (FishFarmOutlineProVo). Taps become farm-detail or unfollow requests. Both SetData
 * overloads store the farm id in fishopenId, which Click and CancelCollectionClick later send.
 * Only the saved-farm overload turns on the delete button, and only the first overload sets the
 * type label and both badges.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FishpondItemScript : MonoBehaviour
{

    public RawImage headImg;
    public Text rawText;
    public Text nickNameText;

    public Text addressText;

    public Text juliText;

    public Text fishTypeText;

    public Text pinglunText;

    public Text amountText;
    public Text jianjieText;

    private int fishopenId;

    /// <summary>
    /// Index 0 is blank, and fishFarmType indexes straight into this array, so valid types are 0 to
    /// 7; any other value throws IndexOutOfRangeException.
    /// </summary>
    private string[] rawStrs = new string[] { string.Empty, "黑坑", "斤塘", "农家乐", "湖库", "江河", "野塘", "路亚" };

    public GameObject deleteButtonObj;
    public GameObject hongimage;  //钓场有红包
    public GameObject tuanimage;  //团购有活动
    public FishPondItemVo fishPondItem;
    /// <summary>
    /// MinValue makes the first Click always pass the two-second check.
    /// </summary>
    private DateTime lastClickTime = DateTime.MinValue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
     void Update()
    {
        
    }

    public void SetData(FishPondItemVo fishPondItemVo)
    {
        fishPondItem = fishPondItemVo;
        fishopenId = fishPondItemVo.id;
        nickNameText.text = fishPondItemVo.name;
        // A negative distance hides the label. Values above 1000 are divided by 1000 and shown
        // with km, so exactly 1000 still reads 1000m.
        if (fishPondItemVo.distance < 0)
        {
            juliText.gameObject.SetActive(false);

        }
        else
        {
            juliText.text = fishPondItemVo.distance > 1000 ? (fishPondItemVo.distance / 1000) + "km" : fishPondItemVo.distance + "m";
        }
        addressText.text = fishPondItemVo.addr;
        fishTypeText.text = "主钓鱼种: " + fishPondItemVo.putFishType;
        pinglunText.text =  fishPondItemVo.commentCount + "条评论";
    
        // lowPrice is a string in cents: "1550" parses to 1550, divided by 100 gives 15.5, shown
        // as 15.5元/ plus anglingTime and 小时. A non-numeric string makes double.Parse throw.
        amountText.text = double.Parse(fishPondItemVo.lowPrice)/100 + "元/" + fishPondItemVo.anglingTime + "小时";
        jianjieText.text =  fishPondItemVo.fishFarmIntro;
        rawText.text = rawStrs[fishPondItemVo.fishFarmType];
        // The poster path is appended to the image host, so only a non-empty relative path
        // triggers a download; otherwise headImg keeps its current texture.
        if (fishPondItemVo.posterImgPath != string.Empty)
        {
            CacheImage.getInstance().DownLoad(this, "http://www.fishing-app.example" + fishPondItemVo.posterImgPath,headImg);
        }
        if (fishPondItemVo.hasGroupBuy)
        {
            tuanimage.SetActive(true);
        }
        else {
            tuanimage.SetActive(false);
        }
        if (fishPondItemVo.hasRedMoney)
        {
            hongimage.SetActive(true);
        }
        else
        {
            hongimage.SetActive(false);
        }
    }
/// <summary>
/// 个人界面进来的
/// </summary>
/// <param name="fishFarmOutlineProVo"></param>
    public void SetData(FishFarmOutlineProVo fishFarmOutlineProVo)
    {
        // Only this overload shows the delete button; hongimage and tuanimage keep their prefab
        // state.
        deleteButtonObj.SetActive(true);
        fishopenId = fishFarmOutlineProVo.id;
        nickNameText.text = fishFarmOutlineProVo.name;
        
        // As in the other overload, a negative (unknown) distance hides the label.
        juliText.gameObject.SetActive(fishFarmOutlineProVo.distance >= 0);
        juliText.text = fishFarmOutlineProVo.distance > 1000 ? fishFarmOutlineProVo.distance / 1000 + "km" : fishFarmOutlineProVo.distance + "m";
        addressText.text = fishFarmOutlineProVo.addr;
        fishTypeText.text = fishFarmOutlineProVo.putFishType;
        pinglunText.text = fishFarmOutlineProVo.commentCount + "条评论";
        // Same cents string as the other overload, but cast to whole yuan per day: "1550" gives
        // 15元/天.
        amountText.text = " " + (int)(double.Parse(fishFarmOutlineProVo.lowPrice)/100) + "元/天";
        jianjieText.text = " " +  fishFarmOutlineProVo.intro;
       
        if (fishFarmOutlineProVo.posterImgPath != string.Empty)
        {
            CacheImage.getInstance().DownLoad(this, "http://www.fishing-app.example" + fishFarmOutlineProVo.posterImgPath, headImg);
        }

    }


    public  void CancelCollectionClick() {
           WWWForm wWWForm = new WWWForm();
           wWWForm.AddField("searchId", fishopenId);
           wWWForm.AddField("type", 1);
           // operateType 0 is the value the detail page sends when the farm is already saved,
           // which its Follow reply reports as removed; type 1 matches that page's farm requests.
           wWWForm.AddField("operateType", 0);
           WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/follow", wWWForm, Api.FOLLOW);
    }

    public void Click() {
        DateTime dateTime = DateTime.Now;
        TimeSpan timeSpan = (dateTime - lastClickTime);
        // Taps within two seconds of the last accepted tap are dropped. For example, taps at 0 s,
        // 1.5 s and 2.5 s send requests only at 0 s and 2.5 s, because ignored taps do not move
        // lastClickTime.
        if(timeSpan.TotalSeconds < 2) {
            return;
        }	
        lastClickTime = dateTime;
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("fishFarmId", fishopenId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/getFishFarmDetail", wWWForm, Api.GETFISHPONDINFO);
    }
}
