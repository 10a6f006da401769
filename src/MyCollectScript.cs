/*
 * Two-tab post list page that loads nothing on Start. Start only registers the post-list reply and
 * the ScrollRectRef pull events. A pull-down calls UpdateAll and a pull-up calls UpdateNextPage,
 * and each posts a page request whose reply comes back through GetTieziList. orderType is 1 or 2
 * and is set by ChangeOrderType; it picks the request method. currentPage is shared by the request
 * and reply sides and decides whether a reply replaces the rows or adds to them. ClosePage must
 * run before the object goes, so the shared event sources stop calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using AssemblyCSharp;

public class MyCollectScript : MonoBehaviour, PageInterface
{
    public Toggle ActivityToggle;
    public Toggle TieziToggle;
    public Image lineAniImg;
    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    public ScrollRectRef scrollRect;

    /// <summary>
    /// Zero-based page last requested. GetTieziList reads this counter, not anything in the reply,
    /// to decide whether to clear the rows.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// 1 selects RequestActivityOrder and 2 selects RequestShopOrder. Any other value makes
    /// UpdateAll and UpdateNextPage send nothing.
    /// </summary>
    private int orderType = 1;
    // Start is called before the first frame update
    void Start()
    {
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void AddListener()
    {
        // HttpEventHandle is a shared instance that outlives this page, so every += here needs the
        // matching -= in RemoveListner.
        HttpEventHandle.getInstance().GetTieziList += GetTieziList;
        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetTieziList -= GetTieziList;
        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }
    public void ClosePage()
    {
        // Unsubscribing first keeps the shared handlers from calling into a destroyed page when a
        // late reply or scroll event arrives.
        RemoveListner();
        Destroy(gameObject);
    }
    /// <summary>
    /// The post list reply (id 2000) of both tabs, shown as MyRedPaperScript shows it: page 0
    /// replaces the post rows, later pages are appended.
    /// </summary>
    private void GetTieziList(ResponseMsg responseMsg)
    {
        if (currentPage == 0)
        {
            // Only children carrying TieziItemScript are removed; other children, such as the
            // loading indicators, stay.
            foreach (Transform child in content.transform)
            {
                if (child.GetComponent<TieziItemScript>())
                {
                    Destroy(child.gameObject);
                }
            }
        }
        // The reply is a bare JSON array, wrapped so JsonUtility can read it as the list field.
        string res = "{ \"list\": " + responseMsg.mesgContent + "}";
        ResponseVo<PostProVo> tieziList = JsonUtility.FromJson<ResponseVo<PostProVo>>(res);
        if (tieziList != null)
        {
            for (int i = 0; i < tieziList.list.Count; i++)
            {
                GameObject item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                item.GetComponent<TieziItemScript>().SetData(tieziList.list[i]);
            }
            // Keeps the bottom loading indicator below the rows just appended.
            downMoreObj.transform.SetAsLastSibling();
            // Rebuilding at once makes the content size, and so the scroll range, count the new
            // rows in this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
    }
    /// <summary>
    /// 刷新所有数据
    /// </summary>
    public void UpdateAll()
    {
        currentPage = 0;
        if (orderType == 1)
        {
            RequestActivityOrder(0);
        }
        else if (orderType == 2)
        {
            RequestShopOrder(0);
        }
    }
    /// <summary>
    /// 下一页
    /// </summary>
    public void UpdateNextPage()
    {
        // The counter goes up before the request, so from page 0 the first pull-up asks for page
        // 1. It stays raised whatever the reply turns out to be.
        currentPage++;
        if (currentPage > 0)
        {
            if (orderType == 1)
            {
                RequestActivityOrder(currentPage);
            }
            else if (orderType == 2)
            {
                RequestShopOrder(currentPage);
            }
        }
    }
    /// <summary>
    /// 顶部或底部是否显示加载中
    /// </summary>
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
        // A false flag means an indicator was hidden. A waiting prefab is then spawned under
        // content, unless an active object named Wating(Clone) is already found in the scene.
        if (!flag)
        {
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating", content);
        }
    }
    //关闭当前界面
    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }
    /// <summary>
    /// 请求帖子列表
    /// </summary>
    public void RequestShopOrder(int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/PostController/getPostList", form, Api.GETTIEZILIST);
    }

    /// <summary>
    /// 请求帖子列表
    /// </summary>
    public void RequestActivityOrder(int page)
    {
        WWWForm form = new WWWForm();
        form.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/PostController/getPostList", form, Api.GETTIEZILIST);
    }

    public void ChangeOrderType()
    {
        // An on ActivityToggle gives type 1; anything else, including both toggles off, gives type
        // 2. The list is refetched from page 0 even when the type did not change.
        if (ActivityToggle.isOn)
        {
            orderType = 1;
        }
        else
        {
            orderType = 2;
        }
        UpdateAll();
        PlayLineAni();
    }

    public void PlayLineAni()
    {
        if (orderType == 1)
        {
            // Setting parent keeps the world position, so the tween below slides the underline
            // from where it was to (0, -50) under the chosen toggle over 0.1 seconds.
            lineAniImg.transform.parent = ActivityToggle.transform;
        }
        else if (orderType == 2)
        {
            lineAniImg.transform.parent = TieziToggle.transform;
        }
        Tweener move = lineAniImg.transform.DOLocalMove(new Vector3(0, -50), 0.1f);
        move.SetEase(Ease.OutQuad).SetLoops(0);
    }
    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
