/*
 * Keeps a scrolling list of post rows in step with a paged server list. Pull gestures reported by
 * ScrollRectRef either reload from page 0 through UpdateAll or ask for the next page through
 * UpdateNextPage, and both go out through Request. Each reply reaches GetTieziList, which reuses,
 * adds or removes row objects under content and then rebuilds the id-to-row map. Page 0 replies
 * reconcile the existing rows with the new list, while later pages only append. currentPage and
 * totalPage carry paging state between calls, and UpdatePostPraiseNum and share reach single rows
 * through the map built by the last reply.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TieZiListContentScript : MonoBehaviour
{
    public GameObject upMoreObj;

    public GameObject downMoreObj;

    public GameObject content;

    public GameObject nodataObj;

    /// <summary>
    /// Maps a post id to its visible row. It is null until a reply creates it, which is why the
    /// lookups at the end check for null.
    /// </summary>
    private Dictionary<int, TieziItemScript> TieZiDic;

    public int tieziType = 1;//1 帖子 ，2招募

    /// <summary>
    /// -1 means nothing has been requested yet. initLoadData sends only while it holds this value,
    /// and UpdateNextPage turns it into 0 without a request.
    /// </summary>
    private int currentPage = -1;

    private int page;

    private int totalPage;

    void Start()
    {
        // Plain assignment replaces any handler already set on these callbacks instead of adding
        // to them.
        gameObject.GetComponent<ScrollRectRef>().ShowMoreObjEvent = new ScrollRectRef.ShowMoreCallBackEvent(ShowMoreObj);
        gameObject.GetComponent<ScrollRectRef>().DownUpdateEvent = new ScrollRectRef.UpdateCallBackEvent(UpdateNextPage);
        gameObject.GetComponent<ScrollRectRef>().UpUpdateEvent = new ScrollRectRef.UpdateCallBackEvent(UpdateAll);
    }

    void Update()
    {

    }

    public void initLoadData()
    {
        if (this.currentPage == -1)
        {
            currentPage = 0;
            this.Request(currentPage);
        }
    }

    public void GetTieziList(ResponseMsg responseMsg)
    {
        // page and totalPage are stored before the resultType check, so a not-logged-in reply
        // still updates them, though currentPage stays as it was.
        PostListPagingProVo linkList = JsonUtility.FromJson<PostListPagingProVo>(responseMsg.mesgContent);

        page = linkList.page;
        totalPage = linkList.totalPage;
        if (linkList.resultType == 2)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged.Invoke(true);
            }
        }
        else
        {
            // A page 0 reply replaces the list by reusing existing rows in order, destroying
            // surplus ones and creating missing ones.
            if (linkList.page == 0)
            {
                //如果没有数据锁定无数据的节点
                if (linkList.postProList == null || linkList.postProList.Count == 0)
                {
                    nodataObj.SetActive(true);

                    TieZiDic = new Dictionary<int, TieziItemScript>();
                    //确认无贴子了 清空列表
                    foreach (Transform item in content.transform)
                    {
                        if (item.GetComponent<TieziItemScript>())
                        {
                            // Destroy takes effect only at the end of the frame, so the row is
                            // hidden first. The map rebuild below skips inactive children, which
                            // keeps these rows out of it.
                            item.gameObject.SetActive(false);
                            Destroy(item.gameObject);
                        }
                    }
                }
                else
                {
                    nodataObj.SetActive(false);
                }

                //如果加载到贴子信息
                if (linkList.postProList != null)
                {
                    //删除多余的
                    if (content.transform.childCount > 2)
                    {
                        // The first and last children are not rows, so childCount - 2 is the row
                        // count and row n is child n + 1.
                        if (linkList.postProList.Count < content.transform.childCount - 2)
                        {
                            int count = content.transform.childCount;
                            // Destroys children from the last row down to Count + 1, keeping
                            // children 1..Count. Example: 5 rows give childCount 7, and 3 posts
                            // destroy children 5 and 4.
                            for (int i = count - 2; i > linkList.postProList.Count; i--)
                            {
                                content.transform.GetChild(i).gameObject.SetActive(false);
                                Destroy(content.transform.GetChild(i).gameObject);
                            }
                        }

                        // Destroyed children still count until the frame ends, so each n below the
                        // old row count updates an existing row and later ones create new prefabs.
                        // Only rows whose postPro differs under != get SetData again.
                        for (int n = 0; n < linkList.postProList.Count; n++)
                        {
                            if (n >= content.transform.childCount - 2)
                            {
                                GameObject TieZi_Item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                                TieZi_Item.GetComponent<TieziItemScript>().SetData(linkList.postProList[n]);
                            }
                            else
                            {
                                TieziItemScript oldTieziItemScript = content.transform.GetChild(n+1).GetComponent<TieziItemScript>();
                                if (linkList.postProList[n] != oldTieziItemScript.postPro)
                                {
                                    oldTieziItemScript.SetData(linkList.postProList[n]);
                                }
                            }
                        }
                    }
                    else
                    {
                        //根据数据添加Item
                        for (int i = 0; i < linkList.postProList.Count; i++)
                        {
                            GameObject TieZi_Item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                            TieZi_Item.GetComponent<TieziItemScript>().SetData(linkList.postProList[i]);
                        }
                    }

                    // Rows are appended after the footer, so the footer is moved back to the end.
                    // The layout is rebuilt now so content has its new size in this frame.
                    downMoreObj.transform.SetAsLastSibling();
                    LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
                }
            }

            if (linkList.page != 0)
            {
                for (int i = 0; i < linkList.postProList.Count; i++)
                {
                    GameObject TieZi_Item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                    TieZi_Item.GetComponent<TieziItemScript>().SetData(linkList.postProList[i]);
                }

                downMoreObj.transform.SetAsLastSibling();
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            }

            // Only shown when a requested page lies past totalPage, as when the list shrank since
            // the last reply; UpdateNextPage shows it when no request is sent.
            if (currentPage > linkList.totalPage)
            {
                TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }
            // currentPage follows the page the server returned, so a later UpdateNextPage
            // continues from it.
            currentPage = linkList.page;
        }


        // Rebuilds the id-to-row map that UpdatePostPraiseNum and share use, skipping the header
        // and footer children and the rows hidden above for destroying. A repeated id keeps the
        // later row.
        if (content.transform.childCount > 2)
        {
            TieZiDic = new Dictionary<int, TieziItemScript>();
            for (int i = 1; i < content.transform.childCount - 1; i++)
            {
                if (content.transform.GetChild(i).GetComponent<TieziItemScript>() != null && content.transform.GetChild(i).gameObject.activeSelf)
                {
                    if (TieZiDic.ContainsKey(content.transform.GetChild(i).GetComponent<TieziItemScript>().postPro.id))
                    {
                        TieZiDic[content.transform.GetChild(i).GetComponent<TieziItemScript>().postPro.id] = content.transform.GetChild(i).GetComponent<TieziItemScript>();
                    }
                    else
                    {
                        TieZiDic.Add(content.transform.GetChild(i).GetComponent<TieziItemScript>().postPro.id, content.transform.GetChild(i).GetComponent<TieziItemScript>());
                    }
                }
            }
        }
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
        // Only one waiting overlay is spawned while an indicator shows; the lookup by clone name
        // prevents a second.
        if (flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating");
        }
    }

    /// <summary>
    /// Increments before checking the range, so currentPage stays advanced even when no request is
    /// sent; past the last page the end-of-list tip shows instead.
    /// </summary>
    public void UpdateNextPage()
    {
        this.currentPage++;
        // A pull before any load turns -1 into 0 and sends nothing. Example: with totalPage 3,
        // currentPage 3 becomes 4, which fails the check and shows the tip.
        if (currentPage > 0)
        {
            if (totalPage >= currentPage)

            {

                Request(currentPage);
            }
            else
            {
                TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }
        }
    }

    public void UpdateAll()
    {
        // A page 0 reply with no posts shows the placeholder again.
        nodataObj.SetActive(false);
        currentPage = 0;
        Request(currentPage);
    }

    public void Request(int page)
    {
        // Set at send time; GetTieziList later overwrites it with the page in the reply.
        currentPage = page;
        WWWForm from = new WWWForm();
        from.AddField("page", page);
        from.AddField("type", tieziType);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.getTieziList, from, (int)NetWorkEvent.GetTieziList);
    }

    public void UpdatePostPraiseNum(int postId, int type, int operateType)
    {
        // Ids without a visible row are ignored, as are calls made before any reply has built the
        // map. share uses the same lookup.
        if (TieZiDic != null)
        {
            if (TieZiDic.ContainsKey(postId))
            {
                TieZiDic[postId].UpdatePostPraiseNum(type, operateType);
            }
        }
    }

    public void share(int postId)
    {
        if (TieZiDic != null)
        {
            if (TieZiDic.ContainsKey(postId))
            {
                TieZiDic[postId].Share();
            }
        }
    }

}
