/*
 * Three-tab list of what the user has saved: orderType 1 shows fish farms, 2 shows events and 3
 * shows posts. Each tab has its own request method, endpoint and reply handler. Start subscribes
 * to the shared reply events and the ScrollRectRef pull events, then loads page 0 of the farm tab.
 * A pull-down reloads from page 0 and a pull-up asks for the next page. Each reply handler drops
 * replies meant for another tab, clears the rows on page 0, appends rows and records each row in
 * TieZiDic by id, so Follow can remove the matching row after an unsave reply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using AssemblyCSharp;

public class MyCollectionScript : MonoBehaviour, PageInterface
{
    public Toggle FishFarmsToggle;
    public Toggle ActivityToggle;
    public Toggle TieziToggle;
    public Image lineAniImg;
    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    public ScrollRectRef scrollRect;
    /// <summary>
    /// Empty-list marker. Only a page-0 reply can show it, and UpdateAll hides it while a reload is
    /// pending.
    /// </summary>
    public GameObject nodataObj;
    /// <summary>
    /// Zero-based page. UpdateNextPage raises it before requesting, and every reply that is not a
    /// not-logged-in result overwrites it with the page that reply reports.
    /// </summary>
    private int currentPage;
    private int orderType = 1;
    /// <summary>
    /// Maps a shown item's id to its row for the current tab. UpdateAll replaces the whole map, so
    /// ids from an earlier tab or load are dropped.
    /// </summary>
    private Dictionary<int, GameObject> TieZiDic;
    // Start is called before the first frame update
    void Start()
    {
        AddListener();
        // Loads the farm tab first, since orderType starts at 1.
        UpdateAll();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void AddListener()
    {
        // These five reply events live on a shared instance. Each must be removed in
        // RemoveListner, or the instance keeps calling this page after it is gone.
        HttpEventHandle.getInstance().GetMyFollowFishFarmListPagingPro += GetMyFollowFishFarmListPagingPro;
        HttpEventHandle.getInstance().GetMyFollowPostListPaging += GetMyFollowPostListPaging;
        HttpEventHandle.getInstance().GetMyFollowMatchOutLineListPagingPro += GetMyFollowMatchOutLineListPagingPro;
        HttpEventHandle.getInstance().Follow += Follow;
        HttpEventHandle.getInstance().GetFishpondInfo += GetFishpondInfo;
        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetMyFollowFishFarmListPagingPro -= GetMyFollowFishFarmListPagingPro;
        HttpEventHandle.getInstance().GetMyFollowPostListPaging -= GetMyFollowPostListPaging;
        HttpEventHandle.getInstance().GetMyFollowMatchOutLineListPagingPro -= GetMyFollowMatchOutLineListPagingPro;
        HttpEventHandle.getInstance().Follow -= Follow;
        HttpEventHandle.getInstance().GetFishpondInfo -= GetFishpondInfo;
        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }
    public void ClosePage()
    {
        // Unsubscribing before Destroy stops late replies and scroll events from reaching a
        // destroyed page.
        RemoveListner();
        Destroy(gameObject);
    }
    //赛事活动
    private void GetMyFollowMatchOutLineListPagingPro(ResponseMsg response)
    {
        // Events reply: page 0 clears the list and sets the empty marker, later pages append.
        // A reply that comes after the user left the events tab is dropped.
        if (orderType != 2)
            return;
        MatchOutLineListPagingProVo result = JsonUtility.FromJson<MatchOutLineListPagingProVo>(response.mesgContent);
        // resultType 2 is handled as not logged in: the listener is told if one is set, and the
        // rows and currentPage are left as they were.
        if (result.resultType == 2)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
        }
        else
        {
            // The reply's own page, not currentPage, decides between replacing and appending.
            if (result.page == 0)
            {
                if (result.MatchOutLineProList == null || result.MatchOutLineProList.Count == 0)
                {
                    nodataObj.SetActive(true);
                }
                else
                {
                    nodataObj.SetActive(false);
                }
                
                //先删除原有数据
                foreach (Transform child in content.transform)
                {
                    // Children tagged Player are kept. Every other child under content is
                    // destroyed, including rows from another tab.
                    if (child.tag != "Player")
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            //活动
            if (result.MatchOutLineProList != null)
            {
                for (int i = 0; i < result.MatchOutLineProList.Count; i++)
                {
                    GameObject item = PrefabManage.loadPerfab("Prefab/Activity/Activity_Item", content);
                    item.GetComponent<ActivityItemScript>().SetData(result.MatchOutLineProList[i]);
                    // Set by index, not Add, so a second page-0 reply (two quick refreshes) or a
                    // page repeating a shown id points the id at its newest row.
                    TieZiDic[result.MatchOutLineProList[i].id] = item;
                }
                // currentPage still holds the requested page here. With totalPage 3, a pull-up
                // that asked for page 4 gives 4 > 3 and shows the end-of-list tip.
                if (currentPage > result.totalPage)
                {
                    TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
                }
            }
            // Runs even when the list is null, keeping the bottom indicator last.
            downMoreObj.transform.SetAsLastSibling();
            //重置布局
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            // Resyncs the counter to the reply, so the next pull-up asks for result.page + 1.
            currentPage = result.page;
        }

    }
    //帖子列表
    private void GetMyFollowPostListPaging(ResponseMsg response)
    {
        // Dropped when it comes after the user left the posts tab.
        if (orderType != 3)
            return;
        PostListPagingProVo result = JsonUtility.FromJson<PostListPagingProVo>(response.mesgContent);
        if (result.resultType == 2)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
        }
        else
        {
            if (result.page == 0)
            {
                if (result.postProList == null || result.postProList.Count == 0)
                {
                    nodataObj.SetActive(true);
                }
                else
                {
                    nodataObj.SetActive(false);
                }
                //先删除原有数据
                foreach (Transform child in content.transform)
                {
                    if (child.tag != "Player")
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            //设置数据
            if (result.postProList != null)
            {

                for (int i = 0; i < result.postProList.Count; i++)
                {
                    GameObject item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                    item.GetComponent<TieziItemScript>().SetData(result.postProList[i],1);
                    TieZiDic[result.postProList[i].id] = item;
                }
                // In this handler and the farm handler, the indicator move and the layout rebuild
                // happen only when the list is present.
                downMoreObj.transform.SetAsLastSibling();
                //重置布局
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                if (currentPage > result.totalPage)
                {
                    TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
                }
            }
            currentPage = result.page;
        }
    }
    //养殖列表
    private void GetMyFollowFishFarmListPagingPro(ResponseMsg response)
    {
        // Farm reply; farm rows use the Fishpond_Item prefab rather than the post item prefab.
        // Dropped when it comes after the user left the farms tab.
        if (orderType != 1)
            return;
        FishFarmOutlineListPagingProVo result = JsonUtility.FromJson<FishFarmOutlineListPagingProVo>(response.mesgContent);
        if (result.resultType == 2)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
        }
        else
        {
            if (result.page == 0)
            {
                if (result.fishFarmOutlineProList == null || result.fishFarmOutlineProList.Count == 0)
                {
                    nodataObj.SetActive(true);
                }
                else
                {
                    nodataObj.SetActive(false);
                }
                //先删除原有数据
                foreach (Transform child in content.transform)
                {
                    if (child.tag != "Player")
                    {
                        Destroy(child.gameObject);
                    }
                }
            }
            //设置数据
            if (result.fishFarmOutlineProList != null)
            {
                for (int i = 0; i < result.fishFarmOutlineProList.Count; i++)
                {
                    GameObject item = PrefabManage.loadPerfab("Prefab/Home/Fishpond_Item", content);
                    item.GetComponent<FishpondItemScript>().SetData(result.fishFarmOutlineProList[i]);
                    TieZiDic[result.fishFarmOutlineProList[i].id] = item;
                }
                downMoreObj.transform.SetAsLastSibling();
                //重置布局
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                if (currentPage > result.totalPage)
                {
                    TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
                }
            }
            currentPage = result.page;
        }
    }
    private void GetTieziList(ResponseMsg responseMsg)
    {
        if (currentPage == 0)
        {
            foreach (Transform child in content.transform)
            {
                if (child.tag != "Player")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        string jsonStr = "{ \"list\": " + responseMsg.mesgContent + "}";
        ResponseVo<TieziVo> result = JsonUtility.FromJson<ResponseVo<TieziVo>>(jsonStr);
        if (result != null)
        {
            for (int i = 0; i < result.list.Count; i++)
            {
                GameObject item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
            }
            downMoreObj.transform.SetAsLastSibling();
            //重置布局
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Reads the save/unsave reply with LitJson and switches on resultType as a string. Code 1 is
    /// success and 2 is not logged in. Codes 12 to 15 each show a failure tip, and any other code
    /// does nothing.
    /// </summary>
    private void Follow(ResponseMsg responseMsg)
    {
        JsonData result = JsonMapper.ToObject(responseMsg.mesgContent);
        switch (result["resultType"].ToString())
        {
            case "1":
                int type = int.Parse(result["operateType"].ToString());
                string mesg = string.Empty;
                // operateType 1 is a save result. Any other value is taken as an unsave, which
                // also removes the row whose id the reply carries.
                if (type == 1)
                {
                    mesg = "收藏成功";
                }
                else
                {
                    mesg = "取消收藏成功";
                    int iid = int.Parse(result["id"].ToString());
                    // An id not in the current list (unsaved on another page, or after a tab
                    // switch rebuilt the dictionary) has no row to remove.
                    if (TieZiDic.ContainsKey(iid))
                    {
                        Destroy(TieZiDic[iid].gameObject);
                    }
                }
                TipsManagerScript.getInstance().SetTipsTrue(mesg);
                break;
            case "2":

                if (CommonEvent.getInstance().notLogged != null)
                    CommonEvent.getInstance().notLogged(true);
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

    /// <summary>
    /// 刷新所有数据
    /// </summary>
    public void UpdateAll()
    {
        currentPage = 0;
        // A fresh map, so ids from the previous tab or load no longer match any row.
        TieZiDic = new Dictionary<int, GameObject>();
        // Stays hidden until the page-0 reply decides whether the list is empty.
        nodataObj.SetActive(false);
        // Type 1 is farms, 2 events and 3 posts. Any other value sends nothing, leaving the page
        // cleared of nothing and waiting for no reply.
        if (orderType == 1)
        {
            RequestShopOrder(0);
        }
        else if (orderType == 2)
        {
            RequestActivityOrder(0);
        }
        else if (orderType == 3)
        {
            RequestPostOrder(0);
        }
    }
    /// <summary>
    /// 下一页
    /// </summary>
    public void UpdateNextPage()
    {
        // From page 0, the first pull-up asks for page 1. The reply handler later overwrites this
        // count with the page it reports.
        currentPage++;
        if (currentPage > 0)
        {
            if (orderType == 1)
            {
                RequestShopOrder(currentPage);
            }
            else if (orderType == 2)
            {
                RequestActivityOrder(currentPage);
            }
            else if (orderType == 3)
            {
                RequestPostOrder(currentPage);
            }
        }
    }
    /// <summary>
    /// 顶部或底部是否显示加载中
    /// </summary>
    public void ShowMoreObj(int type, bool flag, string str)
    {
        // Type 1 is the top indicator and type 2 the bottom one. Other values touch neither, but
        // the flag check below still runs.
        if (type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }
        else if(type == 2)
        {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }
        // When an indicator is hidden, a waiting prefab is spawned under content, unless an active
        // object named Wating(Clone) is already found.
        if (!flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating",content);
        }
    }
    //关闭当前界面
    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }
    /// <summary>
    /// 请求收藏的养殖场列表
    /// </summary>
    public void RequestShopOrder(int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("page",page);
        // Latitude and longitude from GlobalData.lovationVo become text by appending an empty
        // string. Only the farm request, of the three, sends a position.
        form.AddField("lat", GlobalData.lovationVo.lat+"");
        form.AddField("lon", GlobalData.lovationVo.lon+"");
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowFishFarmListPagingPro", form, Api.GET_MY_FOLLOW_FISH_FARM_LIST_PAGING_PRO);
    }

    /// <summary>
    /// 请求收藏的赛事列表
    /// </summary>
    public void RequestActivityOrder(int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowMatchOutLineListPagingPro", form, Api.GET_MY_FOLLOW_MATCH_OUT_LINE_LIST_PAGING_PRO);
    }

    /// <summary>
    /// 请求收藏的帖子列表
    /// </summary>
    public void RequestPostOrder(int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowPostListPaging", form, Api.GET_MY_FOLLOW_POST_LIST_PAGING);
    }

    public void ChangeOrderType(int index)
    {
        // Choosing the tab that is already shown neither refetches nor moves the underline. An
        // index outside 1 to 3 is stored, but UpdateAll then sends no request.
        if (orderType != index)
        {
            orderType = index;
            UpdateAll();
            PlayLineAni();
        }
    }

    public void PlayLineAni()
    {
        if (orderType == 1)
        {
            // Setting parent keeps the world position, so the tween below slides the underline
            // from its old place to (0, -50) under the chosen toggle over 0.1 seconds.
            lineAniImg.transform.parent = FishFarmsToggle.transform;
        }
        else if (orderType == 2)
        {
            lineAniImg.transform.parent = ActivityToggle.transform;
        }
        else if(orderType == 3)
        {
            lineAniImg.transform.parent = TieziToggle.transform;
        }
        Tweener move = lineAniImg.transform.DOLocalMove(new Vector3(0, -50), 0.1f);
        move.SetEase(Ease.OutQuad).SetLoops(0);
    }

    /// <summary>
    /// 养殖场详情
    /// </summary>
    private void GetFishpondInfo(ResponseMsg responseMsg)
    {
        JsonData result = JsonMapper.ToObject(responseMsg.mesgContent);
        // loginState "0" means not logged in: the listener is called and no detail page opens.
        if (result["loginState"].ToString() == "0")
        {
            CommonEvent.getInstance().notLogged(true);
            return;
        }
        // Loaded without the content parent the list rows use, and handed the whole reply message
        // to read.
        GameObject fishpondPage = PrefabManage.loadPerfab("Prefab/Home/FishpondPage");
        fishpondPage.GetComponent<FishpondPageScript>().SetData(responseMsg);
    }

    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
