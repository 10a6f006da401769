/*
 * Fills one activity card in a list from server match data and reacts to taps on it. One of three
 * data methods (activityInformationAssignment, or SetData for either data type) sets the title,
 * sign-up count, status badge sprite and poster, and for match data also the fee and venue. They
 * also record orderId, type and fishopenId, the shared state that Click reads to open the detail
 * page and that the cancel actions post to the server. For statuses 1 and 3, a one-second Invoke
 * loop through cutDownTime keeps the time text counting down to endTime.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ActivityItemScript : MonoBehaviour
{
    public RawImage bodyImg;
    public Image tieziTypeImg;
    public Text BodyText;
    public Text baomingText;

    public GameObject deleteButtonObj;
    public Text baomingMoney;
    public Text fishAdds;

    public Text fishMatchtime;

    /// <summary>
    /// Id of an outline item, sent as searchId when type is 1.
    /// </summary>
    private int fishopenId = 0;

    /// <summary>
    /// 0 by default and after SetData(MatchBaseVo), 1 after SetData(MatchOutLineProVo);
    /// CancelCollectionClick picks its request by it, and activityInformationAssignment leaves it
    /// unchanged.
    /// </summary>
    private int type = 0;
    /// <summary>
    /// Stays empty until a data method runs; Click does nothing while it is empty.
    /// </summary>
    private string orderId = string.Empty;

    /// <summary>
    /// Text shown before the countdown; set only for statuses 1 and 3.
    /// </summary>
    private string label = null;
    DateTime endTime = new DateTime();

    /// <summary>
    /// Set only by activityInformationAssignment; the SetData parameter of the same name hides this
    /// field.
    /// </summary>
    public MatchBaseVo matchBase;
    /// <summary>
    /// MinValue lets the first click always pass the two-second check.
    /// </summary>
    DateTime lastClickTime = DateTime.MinValue;
    void Start()
    {

    }

    void Update()
    {

    }

    public void Click()
    {
        DateTime now = System.DateTime.Now; ;
        // Taps less than two seconds after the last accepted one are ignored: taps at 10.0 s and
        // 11.5 s open one page. lastClickTime changes only for accepted taps.
        if ((now - lastClickTime).TotalSeconds < 2)
            return;
        lastClickTime = now;
        if (orderId != string.Empty)
        {
            // A new detail page is created on each accepted tap and loads its data through its own
            // getMatchInfo.
            GameObject activityPage = PrefabManage.loadPerfab("Prefab/Activity/ActivityPage");
            activityPage.GetComponent<ActivityScript>().getMatchInfo(orderId);
        }
    }

    void cutDownTime()
    {
        // Each tick rebuilds the whole text from label and the time left until endTime.
        fishMatchtime.text = label + TimeToolScript.getCutDownTime(endTime);

        // The loop stops once endTime has passed. A data method called again on the same card
        // cancels the loop of the earlier data first.
        if (endTime > DateTime.Now)
            Invoke("cutDownTime", 1f);
    }

    /// <summary>
    /// 我的活动赋值
    /// </summary>
    /// <param name="matchBaseVo"></param>
    public void activityInformationAssignment(MatchBaseVo matchBaseVo)
    {
        // Stops any countdown left from earlier data before a new one may start.
        CancelInvoke("cutDownTime");
        // Must come before the switch, since statuses 1 and 3 read their times from this field
        // rather than from the parameter.
        matchBase = matchBaseVo;
        orderId = matchBaseVo.orderId;

        this.BodyText.text = matchBaseVo.title;

        string tieziTypeImgPath = "Image/Activity/";
        // Status picks a badge sprite name under Image/Activity/. Statuses 1 and 3 show a live
        // countdown, and 0, 2, 4, 5 and 6 show a fixed time from matchEndTime. Any other value
        // keeps the bare folder path and leaves the time text unchanged.
        switch (matchBaseVo.status)
        {
            case 0:
                tieziTypeImgPath = tieziTypeImgPath + "daishenhe";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBaseVo.matchEndTime);
                break;
            case 1:
                tieziTypeImgPath = tieziTypeImgPath + "baomingzhong";

                label = "报名结束倒计时:";

                // The first tick is drawn at once, not a second later.
                endTime = TimeToolScript.StampToDatetime(matchBase.signUpEndTime, true);
                cutDownTime();
                break;
            case 2:
                tieziTypeImgPath = tieziTypeImgPath + "baomingjieshu";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBaseVo.matchEndTime);
                break;
            case 3:
                tieziTypeImgPath = tieziTypeImgPath + "bisaizhong";

                label = "比赛结束倒计时:";

                endTime = TimeToolScript.StampToDatetime(matchBase.matchEndTime, true);
                cutDownTime();

                break;
            case 4:
                tieziTypeImgPath = tieziTypeImgPath + "yijieshu";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBaseVo.matchEndTime);
                break;
            case 5:
                tieziTypeImgPath = tieziTypeImgPath + "daigongbu";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBaseVo.matchEndTime);
                break;
            case 6:
                tieziTypeImgPath = tieziTypeImgPath + "yiquxiao";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBaseVo.matchEndTime);
                break;
            default:
                break;
        }
        Debug.Log("sssssssssssssss" + tieziTypeImgPath);
        // Resources.Load gives null when no Sprite is at the path, and that leaves the badge
        // empty.
        tieziTypeImg.sprite = Resources.Load(tieziTypeImgPath, typeof(Sprite))
                               as Sprite;

        // Replaces the plain title set above with a prefixed one.
        this.BodyText.text = "活动主题:" + matchBaseVo.title;
        this.baomingText.text = matchBaseVo.currentSignUpNum + "人报名";
        // fee is in hundredths of the unit shown, and the division is done in double: a fee of
        // 2550 shows as 25.5.
        baomingMoney.text = "￥" + (matchBaseVo.fee / 100.00) + "元";
        this.fishAdds.text = "举办钓场:" + matchBaseVo.fishFarmName;

        // posterImgPath is appended to the host as is, with no separator added.
        string bodyImgPath = "http://www.server.example" + matchBaseVo.posterImgPath;
        CacheImage.getInstance().DownLoad(this, bodyImgPath, bodyImg);
    }

    //赋值
    public void SetData(MatchOutLineProVo matchOutLinePro)
    {
        // Marks the card as an outline item, so CancelCollectionClick sends the follow request.
        type = 1;
        deleteButtonObj.SetActive(false);

        // Kept for the searchId field of the follow request.
        fishopenId = matchOutLinePro.id;

        orderId = matchOutLinePro.orderId;


        string bodyImgPath = "http://www.server.example" + matchOutLinePro.posterImgPath;
        CacheImage.getInstance().DownLoad(this, bodyImgPath, bodyImg);

        this.BodyText.text = matchOutLinePro.title;

        string tieziTypeImgPath = "Image/Activity/";
        // Same badge mapping as the other data methods, but this data type writes no time, fee or
        // venue text.
        switch (matchOutLinePro.status)
        {
            case 0:
                tieziTypeImgPath = tieziTypeImgPath + "daishenhe";

                break;
            case 1:
                tieziTypeImgPath = tieziTypeImgPath + "baomingzhong";

                break;
            case 2:
                tieziTypeImgPath = tieziTypeImgPath + "baomingjieshu";

                break;
            case 3:
                tieziTypeImgPath = tieziTypeImgPath + "bisaizhong";

                break;
            case 4:
                tieziTypeImgPath = tieziTypeImgPath + "yijieshu";

                break;
            case 5:
                tieziTypeImgPath = tieziTypeImgPath + "daigongbu";

                break;
            case 6:
                tieziTypeImgPath = tieziTypeImgPath + "yiquxiao";

                break;
            default:
                break;
        }
        Debug.Log("sssssssssssssss" + tieziTypeImgPath);
        tieziTypeImg.sprite = Resources.Load(tieziTypeImgPath, typeof(Sprite))
                               as Sprite;

        this.BodyText.text = "活动主题:" + matchOutLinePro.title;
        this.baomingText.text = matchOutLinePro.currentSignUpNum + "人报名";
    }

    //附近活动
    public void SetData(MatchBaseVo matchBase)
    {
        CancelInvoke("cutDownTime");
        // Marks the card for the sign-up cancel request in CancelCollectionClick.
        type = 0;
        deleteButtonObj.SetActive(false);

        fishopenId = matchBase.id;

        orderId = matchBase.orderId;

        string bodyImgPath = "http://www.server.example" + matchBase.posterImgPath;
        CacheImage.getInstance().DownLoad(this, bodyImgPath, bodyImg);

        this.BodyText.text = matchBase.title;

        string tieziTypeImgPath = "Image/Activity/";
        // Times here come from the parameter, which hides the matchBase field, so this method does
        // not update the field.
        switch (matchBase.status)
        {
            case 0:
                tieziTypeImgPath = tieziTypeImgPath + "daishenhe";

                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBase.matchEndTime);
                break;
            case 1:
                tieziTypeImgPath = tieziTypeImgPath + "baomingzhong";
                label = "报名结束倒计时:";

                endTime = TimeToolScript.StampToDatetime(matchBase.signUpEndTime, true);
                cutDownTime();
                break;
            case 2:
                tieziTypeImgPath = tieziTypeImgPath + "baomingjieshu";
                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBase.matchEndTime);
                break;
            case 3:
                tieziTypeImgPath = tieziTypeImgPath + "bisaizhong";
                label = "比赛结束倒计时:";

                endTime = TimeToolScript.StampToDatetime(matchBase.matchEndTime, true);
                cutDownTime();
                break;
            case 4:
                tieziTypeImgPath = tieziTypeImgPath + "yijieshu";
                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBase.matchEndTime);
                break;
            case 5:
                tieziTypeImgPath = tieziTypeImgPath + "daigongbu";
                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBase.matchEndTime);
                break;
            case 6:
                tieziTypeImgPath = tieziTypeImgPath + "yiquxiao";
                fishMatchtime.text = "比赛时间:" + TimeToolScript.getTimeStr3(matchBase.matchEndTime);
                break;
            default:
                break;
        }
        Debug.Log("tieziTypeImgPath" + tieziTypeImgPath);
        tieziTypeImg.sprite = Resources.Load(tieziTypeImgPath, typeof(Sprite))
                               as Sprite;

        this.BodyText.text = "活动主题:" + matchBase.title;
        this.baomingText.text = matchBase.currentSignUpNum + "人报名";
        baomingMoney.text = "￥" + (matchBase.fee / 100.00) + "元";
        this.fishAdds.text = "举办钓场:" + matchBase.fishFarmName;
    }

    /// <summary>
    /// 取消收藏
    /// </summary>
    public void CancelCollectionClick()
    {
        // The request is chosen by the type set by the last SetData call. For any other value
        // nothing is sent.
        if (type == 0)//活动
        {
            WWWForm form = new WWWForm();
            // The order id goes in a field named msg, as in the other match requests.
            form.AddField("msg", orderId);

            // The Api constant tags the request so its reply can be matched to a handler; nothing
            // in this class subscribes to it.
            WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/MatchController/cancelSignUpMatch", form, Api.CANCELSIGNUPMATCH);
        }
        else if (type == 1)//约钓
        {
            WWWForm form = new WWWForm();
            form.AddField("searchId", fishopenId);
            form.AddField("type", 3);
            form.AddField("operateType", 0);
            WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/FollowController/follow", form, Api.FOLLOW);
        }
    }

    public void getMatchInfo(string orderId)
    {
        WWWForm form = new WWWForm();
        form.AddField("msg", orderId);

        WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/MatchController/getMatchInfo", form, Api.GETMATCHINFO);
    }

    public void CancelMyActivityClick()
    {
        // Asks for confirmation first; only OkClick sends the cancel request.
        TipsManagerScript.getInstance().loadDialog("确认取消活动",
          string.Empty, new DialogPanelScript.ButtonOnClick(OkClick), new DialogPanelScript.ButtonOnClick(CancleClick));
    }
    /// <summary>
    /// Dismissing the dialog sends nothing.
    /// </summary>
    void CancleClick()
    {

    }
    void OkClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("msg", orderId);

        // Uses the orderId from the latest data method call.
        WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/MatchController/cancelMatch", form, Api.CANCELMATCH);
    }
}
