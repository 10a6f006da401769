/*
 * Lists the user's own published activities (orderType 1) and posts (orderType 2) in one scroll
 * view with refresh and load-more. AddListener connects the HTTP reply events and the
 * ScrollRectRef events. UpUpdateEvent calls UpdateAll, DownUpdateEvent calls UpdateNextPage, and
 * ShowMoreObjEvent sets the header or footer hint. Requests go out from MyReleaseActivity or
 * ObtainMyPost. The matching handler clears rows only for the first page, appends the new items
 * and then syncs currentPage to the page the server reports. The delete and cancel handlers reload
 * the whole list after a success.
 */
using AssemblyCSharp;
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 我发布的活动和帖子
/// </summary>
public class MyPublishScript : MonoBehaviour,PageInterface
{
    public Toggle ActivityToggle;
    public Toggle TieziToggle;

    public Image lineAniImg;

    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    
    public ScrollRectRef scrollRect;
    public GameObject nodataObj;
    /// <summary>
    /// 0-based page index. The post API receives it as it is, while the activity API receives it
    /// plus one.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Starts on the activity tab. ChangeOrderType switches it, and each request branches on it.
    /// </summary>
    private int orderType = 1;  // 1:活动订单   2:帖子 
    
    /// <summary>
    /// Start loads the first page of activities without playing the underline animation.
    /// </summary>
    void Start () {
        AddListener();
        UpdateAll();
    }
    void Update () {
		
	}

    public void AddListener()
    {

        HttpEventHandle.getInstance().GetMyPublishPostListPagingPro += GetMyPublishPostListPagingPro;
        HttpEventHandle.getInstance().DeleteMyPublishPost += DeleteMyPublishPost;
        HttpEventHandle.getInstance().GetSelfPublishMatchByPage += GetSelfPublishMatchByPage;
        HttpEventHandle.getInstance().CancelSignUpMatch += CancelSignUpMatch;
        HttpEventHandle.getInstance().CancelMatch += CancelMatch;
        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }
    public void RemoveListner()
    {

        HttpEventHandle.getInstance().GetMyPublishPostListPagingPro -= GetMyPublishPostListPagingPro;
        HttpEventHandle.getInstance().DeleteMyPublishPost -= DeleteMyPublishPost;
        HttpEventHandle.getInstance().GetSelfPublishMatchByPage -= GetSelfPublishMatchByPage;
        HttpEventHandle.getInstance().CancelSignUpMatch -= CancelSignUpMatch;
        HttpEventHandle.getInstance().CancelMatch -= CancelMatch;
        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides the empty-state object before requesting, and the first-page reply shows it again if
    /// the list is empty. Old rows stay until that reply arrives.
    /// </summary>
    public void UpdateAll()
    {
        currentPage = 0;
        nodataObj.SetActive(false);
        if (orderType == 1)
        {
            MyReleaseActivity(0);
        }
        else if (orderType == 2)
        {
            ObtainMyPost(0);
        }
    }
    public void UpdateNextPage()
    {
        // Raised before the reply comes back. Each list handler later overwrites it with the page
        // the server returns.
        currentPage++;
        if (currentPage > 0)
        {
            if (orderType == 1)
            {
                MyReleaseActivity(currentPage);
            }
            else if (orderType == 2)
            {
                ObtainMyPost(currentPage);
            }
        }
    }
    public void ShowMoreObj(int type, bool flag, String str)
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

        // When a hint is hidden, a waiting prefab is added under content, unless an active object
        // named Wating(Clone) already exists. This keeps repeated calls from stacking copies.
        if (!flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            GameObject Wating = PrefabManage.loadPerfab("Prefab/Wating", content);
        }
    }


    public void StartClosePageAni()
    {
        this.gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void MyReleaseActivity(int page)
    {
        WWWForm wf = new WWWForm();
        // The field is named msg and takes a 1-based page, so page 0 is sent as 1.
        wf.AddField("msg", page + 1);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/MatchController/getSelfPublishMatchByPage", wf, Api.GETSELFPUBLISHMATCHBYPAGE);
    }

    public void ObtainMyPost(int page)
    {
        WWWForm wf = new WWWForm();
        // Posts use a 0-based page field, unlike activities.
        wf.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/PostController/getMyPublishPostListPagingPro", wf, Api.GET_MY_PUBLISH_POST_LIST_PAGING_PRO);

    }

    private void GetMyPublishPostListPagingPro(ResponseMsg response)
    {
        // This reply is read directly into PostListPagingProVo. A resultType of 2 means the user
        // is not logged in.
        PostListPagingProVo data = JsonUtility.FromJson<PostListPagingProVo>(response.mesgContent);
        if (data.resultType == 2)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged.Invoke(true);
            }

            return;
        }
        // Only page 0 resets the view. It sets the empty state and removes every child not tagged
        // Player, so later pages append below the rows already shown.
        if (data.page == 0)
        {
            if (data.postProList == null || data.postProList.Count == 0)
            {
                nodataObj.SetActive(true);
            }
            else
            {
                nodataObj.SetActive(false);
            }
            
            foreach (Transform child in content.transform)
            {
                if (child.tag != "Player")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        // A null postProList (a user with no posts) adds no row.
        for (int i = 0; data.postProList != null && i < data.postProList.Count; i++)
        {
            GameObject Tiezi = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
            Tiezi.GetComponent<TieziItemScript>().SetData(data.postProList[i],0);
        }
        downMoreObj.transform.SetAsLastSibling();
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());

        // currentPage still holds the requested index here. For example, a request for page 4 with
        // totalPage 3 shows the end tip. The index is then replaced by the page the server
        // reports.
        if (currentPage > data.totalPage)
        {
            TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
        }
        currentPage = data.page;
    }

    /// <summary>
    /// 删除自己发布的帖子的回调
    /// </summary>
    /// <param name="response"></param>
    private void DeleteMyPublishPost(ResponseMsg response)
    {
        JsonData data = JsonMapper.ToObject(response.mesgContent);
        // Codes 3 and any other unlisted code fall through the switch without any tip.
        int resultType = int.Parse(data["resultType"].ToString());
        switch (resultType)
        {
            //1代表删除成功。
            //2代表用户未登入。
            //3代表参数错误。
            //10代表该帖子不存在。
            //11代表该帖子不是你发布的,你无权删除。
            //12代表修改失败。
            case 1:
                TipsManagerScript.getInstance().SetTipsTrue("删除成功");
                // A successful delete reloads from page 0, so the removed post disappears and
                // paging starts over.
                UpdateAll();
                break;
            case 2:
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged.Invoke(true);
                }

                break;
            case 10:
                TipsManagerScript.getInstance().SetTipsFalse("没有这个帖子");
                break;
            case 11:
                TipsManagerScript.getInstance().SetTipsFalse("不是你的帖子");
                break;
			case 12:
				TipsManagerScript.getInstance().SetTipsFalse("修改失败");
				break;
        }

    }

    private void GetSelfPublishMatchByPage(ResponseMsg response)
    {
        // The activity reply is LitJson with loginState, an optional errorMsg and pageVo. It is
        // checked in that order.
        JsonData data = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
               CommonEvent.getInstance().notLogged.Invoke(true);
            }
            return;
        }
        if ((data as IDictionary).Contains("errorMsg"))
        {
            string errorMsg = data["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }

        MatchPageVo matchPageVo = JsonUtility.FromJson<MatchPageVo>(data["pageVo"].ToJson());
        // Activity pages are 1-based, so page 1 here does what page 0 does for posts: it sets the
        // empty state and clears the rows not tagged Player.
        if (matchPageVo.currentPage == 1)
        {
            if (matchPageVo.matchBases == null || matchPageVo.matchBases.Count == 0)
            {
                nodataObj.SetActive(true);
            }
            else
            {
                nodataObj.SetActive(false);
            }
          
            foreach (Transform child in content.transform)
            {
                if (child.tag != "Player")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        for (int i = 0; matchPageVo.matchBases != null && i < matchPageVo.matchBases.Count; i++)
        {
            GameObject ActivityItem = PrefabManage.loadPerfab("Prefab/Activity/Activity_Item", content);
            ActivityItem.GetComponent<ActivityItemScript>().SetData(matchPageVo.matchBases[i]);
        }
        // currentPage counts from 0 and the server from 1, so the page asked for is currentPage + 1.
        if (currentPage + 1 > matchPageVo.totalPage)
        {
            TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
        }
        downMoreObj.transform.SetAsLastSibling();
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        // The 1-based server page is stored 0-based, as the request adds 1 to it.
        currentPage = matchPageVo.currentPage - 1;
    }

    /// <summary>
    /// Any reply without errorMsg counts as success and reloads the current tab from the start.
    /// </summary>
    private void CancelSignUpMatch(ResponseMsg response)
    {
        JsonData data = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
            CommonEvent.getInstance().notLogged.Invoke(true);
            }
            return;
        }
        if ((data as IDictionary).Contains("errorMsg"))
        {
            string errorMsg = data["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }
        TipsManagerScript.getInstance().SetTipsTrue("删除成功!");
        UpdateAll();
    }

    /// <summary>
    /// index becomes the new orderType. Choosing the tab already shown does nothing, so no reload
    /// or animation runs.
    /// </summary>
    public void ChangeOrderType(int index)
    {
        if (index != orderType)
        {
            orderType = index;
            UpdateAll();
            PlayLineAni();
        }
    }
    /// <summary>
    /// Reparents the underline while keeping its world position, then tweens its local position to
    /// (0, -50) over 0.1 s, so it slides under the chosen toggle.
    /// </summary>
    public void PlayLineAni()
    {
        if (orderType == 1)
        {
            lineAniImg.transform.SetParent(ActivityToggle.transform);
        }
        else if (orderType == 2)
        {
            lineAniImg.transform.SetParent(TieziToggle.transform);
        }
        Tweener tweener1 = lineAniImg.transform.DOLocalMove(new Vector3(0, -50, 0), 0.1f);
        tweener1.SetEase(Ease.OutQuad);
        tweener1.SetLoops(0);
    }

    /// <summary>
    /// 删除订单结果
    /// </summary>
    /// <param name="response"></param>
    private void CancelMatch(ResponseMsg response)
    {
        JsonData data = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged.Invoke(true);
            }
            return;
        }

        // flag is compared as text, so only the string "0" counts as success. Any other flag shows
        // the reply's errorMsg.
        String flag = data["flag"].ToString();
        if (flag == "0")
        {
            TipsManagerScript.getInstance().SetTipsTrue("成功!!");
            UpdateAll();
        }
        else
        {
            String errorMsg = data["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
        }
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
