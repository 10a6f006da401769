/*
 * Shows one post in detail with its paged comment list, and lets the user comment on, follow,
 * praise and share it. GetPostDetail sends the detail request, and its reply reaches GetTieziInfo.
 * GetTieziInfo fills the page through SetData and then loads comment page 0, whose reply
 * GetCommentListResponse turns into comment rows. Each button sends a form through WWWUtil, and
 * the matching HttpEventHandle reply updates the local counters and toggle images, so shown counts
 * change only once the server confirms. AddListener in Start and RemoveListner in ClosePage
 * bracket all subscriptions, so the page has to be closed through ClosePage to drop them.
 */
using AssemblyCSharp;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TieziPageScript : MonoBehaviour, PageInterface
{
    //头像
    public RawImage headImg;

    public Image tieziTypeImg;

    public List<GameObject> publicityFigureObjs;

    public List<RawImage> publicityFigureRawImages;

    public Text nickNameText;

    public Text titleText;

    public Text pinglunText;

    public Text pinglunCountText;

    public Text dianzanText;

    public Text shoucangText;

    public Text fenxiangText;

    public Text bodyText;

    public InputField commentInput;

    public GameObject followImageObj;

    public GameObject dianZanImageObj;

    public GameObject skipActivityObj;

    public GameObject imageContent;

    public GameObject upMoreObj;

    public GameObject downMoreObj;

    public GameObject commentContent;

    public ScrollRectRef scrollRect;

    public GameObject inputbutton;

    public GameObject panel;
    //回鱼价格
    public Text huiyuprice;
    //放鱼条数
    public Text fangyunumber;
    //当前评论页数
    private int currentPage;

    private int tieziId;

    /// <summary>
    /// Set by SetData. GetCommentList re-reads the id from it, sharing reads title and id from it,
    /// and shareClick does nothing while it is null.
    /// </summary>
    private PostProVo tieZiVo;

    /// <summary>
    /// Local praise count and state, seeded by SetData and changed only when a praise reply reports
    /// success. DianZanClick reads dianZanType to choose between adding and withdrawing.
    /// </summary>
    private int dianZanNumber;

    private bool dianZanType;

    /// <summary>
    /// Local follow count and state, seeded by SetData. FollowUpdate reads shouCangType to choose
    /// between following and unfollowing.
    /// </summary>
    private int shouCangNumber;

    private bool shouCangType;

    private int fenxiangNumber;

    /// <summary>
    /// Set only for type 2 posts; Click opens the activity page only when it is non-empty.
    /// </summary>
    private string orderId;

    private PostProVo postProVo;

    GameObject pinlunPageObj;

    void Start()
    {
        AddListener();
    }

    void Update()
    {

    }

    public void AddListener()
    {
        // Each handler added here has a matching removal in RemoveListner, so the two methods must
        // be changed together.
        HttpEventHandle.getInstance().GetTieziInfo += new HttpEventHandle.ServerCallBackEvent(GetTieziInfo);
        HttpEventHandle.getInstance().GetCommentListResponseTiezi += new HttpEventHandle.ServerCallBackEvent(GetCommentListResponse);
        HttpEventHandle.getInstance().SendCommentTiezi += new HttpEventHandle.ServerCallBackEvent(SendComment);
        HttpEventHandle.getInstance().Follow += new HttpEventHandle.ServerCallBackEvent(Follow);
        HttpEventHandle.getInstance().UpdatePostPraiseNum += new HttpEventHandle.ServerCallBackEvent(UpdatePostPraiseNum);
        HttpEventHandle.getInstance().Share += new HttpEventHandle.ServerCallBackEvent(Share);
        

        scrollRect.ShowMoreObjEvent += new ScrollRectRef.ShowMoreCallBackEvent(ShowMoreObj);
        scrollRect.DownUpdateEvent += new ScrollRectRef.UpdateCallBackEvent(UpdateNextPage);
        scrollRect.UpUpdateEvent += new ScrollRectRef.UpdateCallBackEvent(UpdateAll);
    }

    public void RemoveListner()
    {
        // A new delegate built from the same method and instance compares equal to the one added,
        // so -= removes the earlier subscription.
        HttpEventHandle.getInstance().GetTieziInfo -= new HttpEventHandle.ServerCallBackEvent(GetTieziInfo);
        HttpEventHandle.getInstance().GetCommentListResponseTiezi -= new HttpEventHandle.ServerCallBackEvent(GetCommentListResponse);
        HttpEventHandle.getInstance().SendCommentTiezi -= new HttpEventHandle.ServerCallBackEvent(SendComment);
        HttpEventHandle.getInstance().Follow -= new HttpEventHandle.ServerCallBackEvent(Follow);
        HttpEventHandle.getInstance().UpdatePostPraiseNum -= new HttpEventHandle.ServerCallBackEvent(UpdatePostPraiseNum);
        HttpEventHandle.getInstance().Share -= new HttpEventHandle.ServerCallBackEvent(Share);
        scrollRect.ShowMoreObjEvent -= new ScrollRectRef.ShowMoreCallBackEvent(ShowMoreObj);
        scrollRect.DownUpdateEvent -= new ScrollRectRef.UpdateCallBackEvent(UpdateNextPage);
        scrollRect.UpUpdateEvent -= new ScrollRectRef.UpdateCallBackEvent(UpdateAll);
    }
    
    public void OpenInputPinlun()
    {
        inputbutton.SetActive(false);
        // The popup gets this post's id directly. On a successful send, SendComment below destroys
        // pinlunPageObj and shows the button again.
        pinlunPageObj = PrefabManage.loadPerfab("Prefab/Tiezi/TieziPinlunPage");
        pinlunPageObj.GetComponent<TieziPinLunScript>().tieziId = tieziId;
    }

    public void close()
    {
        inputbutton.SetActive(true);
    }

    public void ClosePage()
    {
        // Unsubscribing first keeps the shared HttpEventHandle instance from calling handlers on a
        // destroyed page.
        RemoveListner();
        Destroy(this.gameObject);
   
    }

    public void StartClosePageAni()
    {
        // Only sets the animator flag; it neither removes listeners nor destroys the page.
        this.gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void SetData(PostProVo postProVo)
    {
        // Both fields refer to the same object. openPic reads postProVo, while GetCommentList and
        // sharing read tieZiVo.
        this.postProVo = postProVo;
        this.tieZiVo = postProVo;
        this.tieziId = postProVo.id;
        pinglunText.text = postProVo.commentCount + "";
        pinglunCountText.text = postProVo.commentCount + "";
        shoucangText.text = postProVo.followCount + "";
        shouCangNumber = postProVo.followCount;
        dianZanNumber = postProVo.followCount;
        dianZanType = postProVo.praise;
        dianZanImageObj.SetActive(postProVo.praise);
        dianzanText.text = postProVo.praiseNum.ToString();
        dianZanNumber = postProVo.praiseNum;
        fenxiangText.text = postProVo.shareCount + "";
        fenxiangNumber = postProVo.shareCount;
        shouCangType = postProVo.follow;
        followImageObj.SetActive(postProVo.follow);
        nickNameText.text = postProVo.creatorNickname;
        titleText.text = "标题:" + postProVo.title;
        // Type 2 shows the activity link and price panel and keeps its orderId for Click, and type
        // 1 hides both. Any other type leaves the icon, panel and link as they were.
        if (postProVo.type == 1)
        {
            tieziTypeImg.sprite = Resources.Load<Sprite>("Image/User/putong");
            skipActivityObj.SetActive(false);
            panel.SetActive(false);
        }
        else if (postProVo.type == 2)
        {
            tieziTypeImg.sprite = Resources.Load<Sprite>("Image/User/zhaomu");
            skipActivityObj.SetActive(true);
            panel.SetActive(true);

            // The price is divided by 100.0 for display, so 1250 shows as 12.5 yuan per jin.
            huiyuprice.text = "回鱼单价:" + postProVo.fishPerJinPrice / 100.0 + "元/斤";
            fangyunumber.text = "放鱼总数:" + postProVo.fishJinSum + "斤";

            orderId = postProVo.orderId;
        }
        
        // The header image is fetched by the path as given, while the gallery pictures below are
        // prefixed with NetWorkUrl.IPUrl.
        CacheImage.getInstance().DownLoad(this, postProVo.creatorHeadIconPath, headImg);

        for (int i = 0; i < postProVo.picpathList.Count; i++)
        {
            // At most the first three pictures are shown, one per slot in publicityFigureObjs, and
            // entries with a null path leave their slot untouched. The slot's current rect width
            // is passed to DownLoadBig.
            if (postProVo.picpathList[i].picPath != null && i < 3)
            {
                publicityFigureObjs[i].SetActive(true);
                CacheImage.getInstance().DownLoadBig(this, NetWorkUrl.IPUrl + postProVo.picpathList[i].picPath, publicityFigureRawImages[i], publicityFigureObjs[i].GetComponent<RectTransform>().rect.width);
            }

        }
    }

    public void openPic(int index)
    {
        // Returns without opening anything when no post is loaded or the index is past the picture
        // list, for example index 3 with three pictures.
        if (postProVo == null || postProVo.picpathList == null || postProVo.picpathList.Count < index + 1)
        {
            return;
        }

        // The viewer gets the raw picPath, without the IPUrl prefix SetData adds.
        GameObject obj = PrefabManage.loadPerfab("Prefab/Tiezi/TieziBigPic");
        obj.GetComponent<TieziBigPicScript>().setPic(postProVo.picpathList[index].picPath);
        
    }

    public void GetPostDetail(int id)
    {
        WWWForm from = new WWWForm();
        from.AddField("postId", id);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.detailTiezi, from, (int)NetWorkEvent.GetTieziInfo);
    }

    private void GetCommentList()
    {
        // Re-reads the id from tieZiVo, so this must run after SetData; it asks for page 0 every
        // time.
        tieziId = tieZiVo.id;
        WWWForm from = new WWWForm();
        from.AddField("searchId", tieziId);
        from.AddField("type", 2);
        from.AddField("page", 0);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.getCommentList, from, (int)NetWorkEvent.GetCommentList);
    }

    //获取贴子信息请求结果 
    private void GetTieziInfo(ResponseMsg responseMsg)
    {
        // The post object and its body arrive together. postProVo is turned back into JSON text by
        // LitJson so JsonUtility can parse it into PostProVo, and content goes to bodyText after a
        // four-space indent.
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        PostProVo data = JsonUtility.FromJson<PostProVo>(json["postProVo"].ToJson());
        this.SetData(data);
        bodyText.text = "    " + json["content"].ToString();
        // The comment list is requested only after SetData has stored the new id.
        this.GetCommentList();
    }

    //用户关注请求 服务器返回
    private void Follow(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);

        // resultType is compared as text, so the cases match its JSON string form.
        string result = json["resultType"].ToString();

        switch (result)
        {
            case "1":
                // The reply's operateType, not shouCangType, sets the direction: 1 adds a follow
                // and any other value removes one. Example: 7 follows with operateType 1 show 8
                // and turn on followImageObj.
                int operateType = int.Parse(json["operateType"].ToString());
                string tips = string.Empty;
                if (operateType == 1)
                {
                    tips = "收藏成功";
                    shouCangNumber++;
                    shouCangType = true;
                }
                else
                {
                    tips = "取消收藏成功";
                    shouCangNumber--;
                    shouCangType = false;
                }
                shoucangText.text = shouCangNumber.ToString();
                TipsManagerScript.getInstance().SetTipsTrue(tips);
                followImageObj.SetActive(shouCangType);
                break;
            case "2":
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged.Invoke(true);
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
            default:
                break;
        }

    }
    //发送评论请求结果
    private void SendComment(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        // type is read only when loginState is 1; any other value is handled as not logged in.
        int loginState = int.Parse(json["loginState"].ToString());
        if (loginState == 1)
        {
            int type = int.Parse(json["type"].ToString());
            switch (type)
            {
                case 0:
                    TipsManagerScript.getInstance().SetTipsTrue("发表成功");
                    // On success the popup from OpenInputPinlun is closed and comments reload from
                    // page 0, which clears and rebuilds the list.
                    if(pinlunPageObj!= null)
                        Destroy(pinlunPageObj);
                    inputbutton.SetActive(true);
                    GetCommentList();
                    break;
                case 1:
                    TipsManagerScript.getInstance().SetTipsFalse("系统错误OX1");
                    break;
                case 2:
                    TipsManagerScript.getInstance().SetTipsFalse("系统错误OX2");
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged.Invoke(true);
            }
        }
    }

    //获取评论列表响应结果
    private void GetCommentListResponse(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);

        // JsonUtility cannot read a top-level JSON array, so allComentList is wrapped in an object
        // with a list field to fit ResponseVo<CommentVo>.
        string content = "{ \"list\": " + json["allComentList"].ToJson() + "}";
        ResponseVo<CommentVo> linkList = JsonUtility.FromJson<ResponseVo<CommentVo>>(content);
        // num refreshes both comment-count labels from the reply.
        int num = int.Parse(json["num"].ToString());
        pinglunText.text = num.ToString();
        pinglunCountText.text = num.ToString();
        // currentPage follows the page the server returned, so UpdateNextPage continues from it.
        currentPage = int.Parse(json["page"].ToString());
        // A page 0 reply replaces the list. Existing comment rows are destroyed at the end of the
        // frame, and the new rows are appended after them.
        if (currentPage == 0)
        {
            //确认无贴子了 清空列表
            foreach (Transform item in commentContent.transform)
            {
                if (item.GetComponent<CommentItemScript>())
                {
                    Destroy(item.gameObject);
                }
            }
        }

        if (linkList.list != null)
        {
            for (int i = 0; i < linkList.list.Count; i++)
            {
                GameObject Comment_Item = PrefabManage.loadPerfab("Prefab/Home/Comment_Item", commentContent);
                Comment_Item.GetComponent<CommentItemScript>().SetData(linkList.list[i]);
            }

            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(commentContent.GetComponent<RectTransform>());
        }

        // An empty reply on a later page marks the end; an empty page 0 shows no tip.
        if (linkList.list == null || linkList.list.Count == 0)
        {
            if (currentPage != 0)
            {
                TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }
        }
        
    }

    public void UpdateAll()
    {
        currentPage = 0;
        Request(currentPage);
    }

    public void UpdateNextPage()
    {
        // No upper bound is checked here; the end is detected when a later page comes back empty.
        this.currentPage++;
        if (currentPage > 0)
        {
            Request(currentPage);
        }
    }

    /// <summary>
    /// Same form as GetCommentList, but with the given page and the id already in tieziId.
    /// </summary>
    public void Request(int page)
    {
        WWWForm from = new WWWForm();
        from.AddField("searchId", tieziId);
        from.AddField("type", 2);
        from.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.getCommentList, from, (int)NetWorkEvent.GetCommentList);
    }

    public void ShowMoreObj(int type, bool flag, string str)
    {
        if (type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }
        else if (type == 2)
        {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }
        // Here the waiting overlay is spawned under commentContent when the indicator is hidden,
        // and only if none named Wating(Clone) exists yet.
        if (!flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating", commentContent);
        }
    }

    public void SendCommentClick()
    {
        // Only exactly empty text is skipped; text of spaces alone is still sent.
        if (commentInput.text == string.Empty)
        {
            return;
        }

        WWWForm from = new WWWForm();
        from.AddField("insertId", tieziId);
        from.AddField("type", 2);
        from.AddField("comment", commentInput.text);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.sendComment, from, (int)NetWorkEvent.SendComment);
    }

    public void FollowUpdate()
    {
        WWWForm from = new WWWForm();
        from.AddField("searchId", tieziId);
        from.AddField("type", 2);
        // operateType 0 asks to unfollow an already followed post and 1 asks to follow. The local
        // state changes only in Follow once the reply confirms.
        if (shouCangType)
        {
            from.AddField("operateType", 0);
        }
        else
        {
            from.AddField("operateType", 1);
        }
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.follow, from, (int)NetWorkEvent.Follow);
    }

    //点赞
    public void DianZanClick()
    {
        WWWForm from = new WWWForm();
        from.AddField("id", tieziId);
        // type 2 withdraws an existing praise and type 1 adds one. The reply's own type field
        // decides the update in UpdatePostPraiseNum.
        if (dianZanType)
        {
            from.AddField("type", 2);
        }
        else
        {
            from.AddField("type", 1);
        }

        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.updatePostPraiseNum, from, (int)NetWorkEvent.UpdatePostPraiseNum);
    }

    //点赞请求结果 
    private void UpdatePostPraiseNum(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        
        //1 成功。2 未登录
        int resutl = int.Parse(json["resultType"].ToString());
        switch (resutl)
        {
            case 1:
                // Reply type "1" counts as a new praise and any other value as a withdrawn one.
                // Example: 5 praises with type "1" show 6 and turn on dianZanImageObj.
                if (json["type"].ToString() == "1")
                {
                    TipsManagerScript.getInstance().SetTipsTrue("点赞成功");
                    dianZanNumber++;
                    dianZanType = true;
                }
                else
                {
                    TipsManagerScript.getInstance().SetTipsTrue("取消点赞成功");
                    dianZanNumber--;
                    dianZanType = false;
                }
                dianzanText.text = dianZanNumber.ToString();
                dianZanImageObj.SetActive(dianZanType);
                break;

            case 2:
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged.Invoke(true);
                }
                break;
            case 12:
                TipsManagerScript.getInstance().SetTipsFalse("没有这个帖子!");
                break;
            case 13:
                TipsManagerScript.getInstance().SetTipsFalse("修改失败!");
                break;
        }

    }

    /// <summary>
    /// 分享按钮事件
    /// </summary>
    public void shareClick()
    {       
        if (tieZiVo == null)
        {
            return;
        }
     
        // The share dialog and the server share record are both started here. The shown share
        // count rises only when the record request returns 0.
        GlobalData.getInstance().wechatOperate.shareTiezi(tieZiVo.title, "（" + tieZiVo.title + "）有很多人跟帖，赶紧围观",tieZiVo.id);
        uploadSahreData();
    }

    private void uploadSahreData()
    {
        WWWForm from = new WWWForm();
        from.AddField("searchId", tieZiVo.id);
        from.AddField("type", 2); 
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.share, from, (int)NetWorkEvent.Share);
    }

    //分享请求结果
    private void Share(ResponseMsg response)
    {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        int resutl = int.Parse(json["resultType"].ToString());
        // Here resultType 0 means success while 1 and 2 are errors, unlike the follow and praise
        // replies, where 1 is success.
        switch (resutl)
        {
            case 1:
                TipsManagerScript.getInstance().SetTipsFalse("分享id错误!!");                
                break;
            case 2:
                TipsManagerScript.getInstance().SetTipsFalse("保存数据失败!!");
                break;
            case 0:
                TipsManagerScript.getInstance().SetTipsTrue("分享成功");
                fenxiangNumber++;
                fenxiangText.text = fenxiangNumber.ToString();
                break;
        }
    }

    /// <summary>
    /// 点击跳转到活动页
    /// </summary>
    public void Click()
    {
        // orderId is set only for type 2 posts, so other posts open nothing.
        if (orderId != null && orderId != string.Empty)
        {
            Debug.Log(orderId);
            GameObject obj = PrefabManage.loadPerfab("Prefab/Activity/ActivityPage");
            obj.GetComponent<ActivityScript>().getMatchInfo(orderId);
        }
    }

    public void backBtnClick()
    {
        ClosePage();
    }
    
    public void jubao()
    {
        PrefabManage.loadPerfab("Prefab/Panel_jubao");
    }
}
