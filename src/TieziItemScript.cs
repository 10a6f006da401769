/*
 * Shows one post row and sends that row's actions. SetData(post) fills a normal list row;
 * SetData(post, index) fills a personal-collection row and stores index in type, which decides
 * what CancelCollectionClick sends. The follow, praise and share buttons post requests;
 * UpdatePostPraiseNum and Share change the cached postPro counts and labels locally, without
 * refetching the post.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TieziItemScript : MonoBehaviour
{
    public RawImage headImg;
    public Image tieziTypeImg;
    public List<GameObject> rawImageObjs;
    public List<RawImage> rawImages;
    public Text nickNameText;
    public Text titleText;
    public Text pinglunText;
    public Text dianzanText;
    public Text shoucangText;
    public Text fenxiangText;
    public Text timeText;
    public GameObject tieZiButtonObj;
    public GameObject myCollectionButtonObj;

    public GameObject followImageObj;
    public GameObject dianZanImageObj;
    public GameObject picContaner;
    int fishopenId;
    /// <summary>
    /// Set only by the two-argument SetData: 0 deletes the user's own post, 1 removes a follow; it
    /// defaults to 0.
    /// </summary>
    int type;
    public PostProVo postPro;
    /// <summary>
    /// MinValue lets the first Click through the two-second check.
    /// </summary>
    private System.DateTime lastClickTime = System.DateTime.MinValue;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 帖子详情
    /// </summary>
    /// <param name="postProVo"></param>
    public void SetData(PostProVo postProVo)
    {
        this.postPro = postProVo;
        tieZiButtonObj.SetActive(true);
        // Counts are turned into text by concatenating with an empty string.
        pinglunText.text = postProVo.commentCount + "";
        shoucangText.text = postProVo.followCount + "";
        dianzanText.text = postProVo.praiseNum + "";
        fenxiangText.text = postProVo.shareCount + "";
        nickNameText.text = postProVo.creatorNickname;
        titleText.text = postProVo.title;
        followImageObj.SetActive(postProVo.follow);
        dianZanImageObj.SetActive(postProVo.praise);
        timeText.text = TimeToolScript.getTimeStr3(postProVo.createTime);
        // Types 1 and 2 pick a badge sprite; any other type keeps the current sprite.
        if (postProVo.type == 1)
        {
            tieziTypeImg.sprite = Resources.Load<Sprite>("Image/User/putong");
        }
        else if (postProVo.type == 2)
        {
            tieziTypeImg.sprite = Resources.Load<Sprite>("Image/User/zhaomu");
        }
        CacheImage.getInstance().DownLoad(this, postProVo.creatorHeadIconPath, headImg);
        // With no pictures the container is hidden and the method returns before touching the
        // slots.
        if (postProVo.picpathList == null || postProVo.picpathList.Count == 0)
        {
            picContaner.SetActive(false);
            return;
        }
        picContaner.SetActive(true);
        // Hiding every slot first keeps a reused row from showing pictures left over from an
        // earlier post.
        for (int i = 0; i < this.rawImageObjs.Count; i++)
        {
            this.rawImageObjs[i].SetActive(false);
        }
        for (int i = 0; i < postProVo.picpathList.Count; i++)
        {
            // At most the first three pictures are shown. An entry whose picPath is null is
            // skipped and its slot stays hidden, while the download uses listPicPath sized to the
            // slot's width.
            if (postProVo.picpathList[i].picPath != null && i < 3)
            {
                this.rawImageObjs[i].SetActive(true);
                CacheImage.getInstance().DownLoadBig(this, Config.servUrl + postProVo.picpathList[i].listPicPath,
                  rawImages[i],this.rawImages[i].GetComponent<RectTransform>().rect.width);
            }
        }
    }
    /// <summary>
    /// 个人收藏
    /// </summary>
    /// <param name="postProVo"></param>
    /// <param name="index"></param>
    public void SetData(PostProVo postProVo, int index)
    {
        this.type = index;
        this.postPro = postProVo;
        // The collection variant swaps button sets and never sets the type badge.
        myCollectionButtonObj.SetActive(true);
        tieZiButtonObj.SetActive(false);
        pinglunText.text = postProVo.commentCount + "";
        shoucangText.text = postProVo.followCount + "";
        dianzanText.text = postProVo.praiseNum + "";
        fenxiangText.text = postProVo.shareCount + "";
        nickNameText.text = postProVo.creatorNickname;
        titleText.text = postProVo.title;
        followImageObj.SetActive(postProVo.follow);
        dianZanImageObj.SetActive(postProVo.praise);
        timeText.text = TimeToolScript.getTimeStr3(postProVo.createTime);
        CacheImage.getInstance().DownLoad(this, postProVo.creatorHeadIconPath, headImg);
        Debug.Log("postProVo.picpathList " + (postProVo.picpathList == null ? 0 : postProVo.picpathList.Count));
        if (postProVo.picpathList == null || postProVo.picpathList.Count == 0)
        {
            picContaner.SetActive(false);
            return;
        }
        picContaner.SetActive(true);
        for (int i = 0; i < this.rawImageObjs.Count; i++)
        {
            this.rawImageObjs[i].SetActive(false);
        }
        for (int i = 0; i < postProVo.picpathList.Count; i++)
        {
            if (postProVo.picpathList[i].picPath != null && i < 3)
            {
                this.rawImageObjs[i].SetActive(true);
                CacheImage.getInstance().DownLoadBig(this, Config.servUrl + postProVo.picpathList[i].listPicPath,
                    this.rawImages[i], this.rawImages[i].GetComponent<RectTransform>().rect.width);
            }
        }
    }
    /// <summary>
    /// 取消收藏
    /// </summary>
    public void CancelCollectionClick()
    {

        WWWForm form = new WWWForm();
        // Type 0 deletes the post, type 1 sends a follow request with operateType 0; any other
        // type sends nothing.
        if (this.type == 0)
        {
            form.AddField("id", this.postPro.id);
            WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl
                + Config.deleteMyPublishPost, form, Api.DELETE_MY_PUBLISH_POST);
        }
        else if (this.type == 1)
        {
            form.AddField("searchId", this.postPro.id);
            form.AddField("type", 2);
            form.AddField("operateType", 0);
            WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl
                + Config.follow, form, Api.FOLLOW);
        }

    }
    /// <summary>
    /// 点击事件
    /// </summary>
    public void Click()
    {
        System.DateTime now = System.DateTime.Now;
        // Taps less than two seconds after the last accepted tap are ignored, so one burst opens
        // only one detail page.
        if ((now - lastClickTime).TotalSeconds < 2)
        {
            return;
        }
        else
        {
            lastClickTime = now;
        }

        GameObject tieziPageObj = PrefabManage.loadPerfab("Prefab/Tiezi/TieziPage");
        // The detail page loads its content from the post id.
        tieziPageObj.GetComponent<TieziPageScript>().GetPostDetail(postPro.id);

    }
    /// <summary>
    /// 收藏帖子
    /// </summary>
    public void FollowUpdate()
    {
        WWWForm form = new WWWForm();
        form.AddField("searchId", postPro.id);
        form.AddField("type", 2);
        // Sends 0 for a post that is already followed and 1 otherwise, so each tap toggles the
        // follow state.
        if (postPro.follow)
        {
            form.AddField("operateType", 0);
        }
        else
        {
            form.AddField("operateType", 1);
        }
        WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl + Config.follow, form, Api.FOLLOW);

    }
    /// <summary>
    /// 点赞评论
    /// </summary>
    public void DianZanClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("id", postPro.id);
        // Sends 2 for a post that is already praised and 1 otherwise; the home handler treats a
        // type of 1 in its reply as praise added.
        if (postPro.praise)
        {
            form.AddField("type", 2);
        }
        else
        {
            form.AddField("type", 1);
        }
        WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl + Config.updatePostPraiseNum, form, Api.UP_DATE_POST_PRAISE_NUM);
    }
    /// <summary>
    /// 收藏和点赞完成后的事件
    /// </summary>
    /// <param name="typel"></param>
    /// <param name="index"></param>
    public void UpdatePostPraiseNum(int typel, int index)
    {
        // Index 1 updates praise and any other index updates follow. A typel of 1 adds one and
        // sets the flag; any other value subtracts one and clears it. For example, praiseNum 5
        // with typel 1 becomes 6 and the icon is shown.
        if (index == 1)
        {
            if (typel == 1)
            {
                this.postPro.praiseNum++;
                this.postPro.praise = true;
            }
            else
            {
                this.postPro.praiseNum--;
                this.postPro.praise = false;
            }
            dianzanText.text = this.postPro.praiseNum + "";
            this.dianZanImageObj.SetActive(this.postPro.praise);
        }
        else
        {
            if (typel == 1)
            {
                this.postPro.followCount++;
                this.postPro.follow = true;
            }
            else
            {
                this.postPro.followCount--;
                this.postPro.follow = false;
            }
            shoucangText.text = this.postPro.followCount + "";
            this.followImageObj.SetActive(this.postPro.follow);
        }

    }

    /// <summary>
    /// :分享帖子
    /// </summary>
    public void shareClick()
    {
        // Returns when no post has been set yet, before any share or request.
        if (this.postPro == null)
        {
            return;
        }
        // The post title is used both as the share title and inside the share text, and the share
        // count is reported to the server right after.
        GlobalData.getInstance().wechatOperate.shareTiezi(postPro.title, "（" + postPro.title + "）有很多人跟帖，赶紧围观", postPro.id);
        uploadSahreData();

    }
    private void uploadSahreData()
    {
        WWWForm form = new WWWForm();
        form.AddField("searchId", postPro.id);
        form.AddField("type", 2);
        WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl + Config.share, form, Api.SHARE);
    }
    /// <summary>
    /// :增加分享次数
    /// </summary>
    public void Share()
    {
        // Raises only the local count and label.
        this.postPro.shareCount++;
        this.fenxiangText.text = this.postPro.shareCount.ToString();
    }


}
