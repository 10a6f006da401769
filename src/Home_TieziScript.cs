/*
 * Drives the home posts tab, which has two scroll lists, one per post type, switched by two
 * toggles. OnEnable subscribes to the list, praise, follow and share responses and asks the first
 * list to request currentPage; OnDisable removes those subscriptions. GetTieziList routes each
 * list response by its type to the matching list and toggle. Praise, follow and share results are
 * forwarded to both lists, since the affected post may sit in either one.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Home_TieziScript : MonoBehaviour
{
    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    public ScrollRectRef scrollRect;
    public ScrollRectRef scrollRect2;
    public GameObject nodataObj;
    public Toggle jiaoliutie;
    public Toggle huodongtie;

    /// <summary>
    /// Stays 0 here and is passed to the first list's Request on every enable.
    /// </summary>
    int currentPage = 0;
    int tieziType = 1;
    // Use this for initialization
    void Start()
    {



    }

    void OnEnable()
    {
        // Pairing subscription with OnEnable and removal with OnDisable keeps the handlers active
        // only while the tab is shown; each re-enable also re-requests the list.
        AddListener();
        scrollRect.GetComponent<TieZiListContentScript>().Request(currentPage);
    }
    private void OnDisable()
    {
        RemoveListner();
    }

    void Update()
    {
    }
    /// <summary>
    /// 添加请求监听
    /// </summary>
    public void AddListener()
    {

        HttpEventHandle.getInstance().GetTieziList += GetTieziList;
        HttpEventHandle.getInstance().UpdatePostPraiseNum += UpdatePostPraiseNum;
        HttpEventHandle.getInstance().Follow += Follow;
        HttpEventHandle.getInstance().Share += Share;

    }
    /// <summary>
    /// 移除请求监听
    /// </summary>
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetTieziList -= GetTieziList;
        HttpEventHandle.getInstance().UpdatePostPraiseNum -= UpdatePostPraiseNum;
        HttpEventHandle.getInstance().Follow -= Follow;
        HttpEventHandle.getInstance().Share -= Share;
    }
    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {

    }
    /// <summary>
    /// 创建帖子
    /// </summary>
    public void CreateTieziClick()
    {

        // The created page runs its own Start, which subscribes and fetches the user's matches.
        GameObject createTieziPageObj = PrefabManage.loadPerfab("Prefab/Tiezi/CreateTieziPage");
    }

    private void GetTieziList(ResponseMsg responseMsg)
    {
        // The message is parsed here only to read its type; the raw response is passed on for the
        // list to parse.
        PostListPagingProVo postListPagingProVo = JsonUtility.FromJson<PostListPagingProVo>(responseMsg.mesgContent);

        // Type 1 goes to the first list and the jiaoliutie toggle; any other type goes to the
        // second list and huodongtie.
        if (postListPagingProVo.type == 1)
        {
            jiaoliutie.isOn = true;
            scrollRect.gameObject.SetActive(true);
            scrollRect2.gameObject.SetActive(false);
            scrollRect.GetComponent<TieZiListContentScript>().GetTieziList(responseMsg);
        }
        else
        {

            huodongtie.isOn = true;
            scrollRect2.gameObject.SetActive(true);
            scrollRect.gameObject.SetActive(false);
            scrollRect2.GetComponent<TieZiListContentScript>().GetTieziList(responseMsg);
        }
    }

    private void UpdatePostPraiseNum(ResponseMsg responseMsg)
    {
        JsonData jd = JsonMapper.ToObject(responseMsg.mesgContent);
        int requestResult = int.Parse(jd["resultType"].ToString());
        switch (requestResult)
        {
            case 1:
                // A "type" of 1 means the praise was added, anything else that it was removed.
                if (jd["type"].ToString() == "1")
                {
                    TipsManagerScript.getInstance().SetTipsTrue("点赞成功");
                }
                else
                {
                    TipsManagerScript.getInstance().SetTipsTrue("取消点赞成功");
                }
                int postId = int.Parse(jd["id"].ToString());
                // The third argument is 1 here and 0 in Follow, which tells the lists a praise
                // change from a follow change.
                scrollRect.GetComponent<TieZiListContentScript>().UpdatePostPraiseNum(postId, int.Parse(jd["type"].ToString()), 1);
                scrollRect2.GetComponent<TieZiListContentScript>().UpdatePostPraiseNum(postId, int.Parse(jd["type"].ToString()), 1);
                break;
            case 2:
                if (CommonEvent.getInstance().notLogged != null)
                    CommonEvent.getInstance().notLogged(true);
                break;
            case 12:
                TipsManagerScript.getInstance().SetTipsFalse("没有这个帖子!");
                break;
            case 13:

                TipsManagerScript.getInstance().SetTipsFalse("修改失败!");
                break;
        }
    }

    private void Follow(ResponseMsg responseMsg)
    {
        JsonData jd = JsonMapper.ToObject(responseMsg.mesgContent);
        string resultType = jd["resultType"].ToString();


        // Unlike the other handlers, resultType is compared as a string, so the case labels are
        // string literals.
        switch (resultType)
        {
            case "1":
                // operateType 1 means the post was followed; any other value means the follow was
                // removed.
                int type = int.Parse(jd["operateType"].ToString());
                string tip = string.Empty;
                if (type == 1)
                    tip = "收藏成功";
                else
                    tip = "取消收藏成功";
                int postId = int.Parse(jd["id"].ToString());
                scrollRect.GetComponent<TieZiListContentScript>().UpdatePostPraiseNum(postId, type, 0);
                scrollRect2.GetComponent<TieZiListContentScript>().UpdatePostPraiseNum(postId, type, 0);
                TipsManagerScript.getInstance().SetTipsTrue(tip);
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

    private void Share(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        // Here 0 is success and 1 and 2 are errors, the reverse of the praise and follow handlers
        // where 1 is success.
        int resultType = int.Parse(jd["resultType"].ToString());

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
                // searchId identifies the shared post so both lists can raise its share count.
                int searchId = int.Parse(jd["searchId"].ToString());
                scrollRect.GetComponent<TieZiListContentScript>().share(searchId);
                scrollRect2.GetComponent<TieZiListContentScript>().share(searchId);
                break;
        }
    }
    /// <summary>
    /// :点击事件
    /// </summary>
    /// <param name="index"></param>
    public void HotAndLatestToggleClick(int index)
    {
        // Index 1 shows and reloads the first list; any other index shows and reloads the second.
        if (index == 1)
        {
            scrollRect.gameObject.SetActive(true);
            scrollRect.GetComponent<TieZiListContentScript>().initLoadData();
            scrollRect2.gameObject.SetActive(false);
        }
        else
        {
            scrollRect.gameObject.SetActive(false);
            scrollRect2.gameObject.SetActive(true);
            scrollRect2.GetComponent<TieZiListContentScript>().initLoadData();
        }

    }

    public void backBtnClick()
    {
        ClosePage();
    }




}
