using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// Single list page; nothing loads until the user pulls to refresh, since Start only registers the
/// reply and scroll events.
/// </summary>
public class MyCommentScript : MonoBehaviour, PageInterface
{
    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    public ScrollRectRef scrollRect;

    private int currentPage;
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
        RemoveListner();
        Destroy(gameObject);
    }
    /// <summary>
    /// The post list reply (id 2000), shown as MyRedPaperScript shows it: page 0 replaces the post
    /// rows, later pages are appended.
    /// </summary>
    private void GetTieziList(ResponseMsg responseMsg)
    {
        if (currentPage == 0)
        {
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
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
    }
    /// <summary>
    /// 刷新所有数据
    /// </summary>
    public void UpdateAll()
    {
        currentPage = 0;
        RequestShopOrder(0);
    }
    /// <summary>
    /// 下一页
    /// </summary>
    public void UpdateNextPage()
    {
        // Counts pages locally with no upper bound; nothing checks a reply's total page count
        // here.
        currentPage++;
        RequestShopOrder(currentPage);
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
        if (!flag)
        {
            // Only one waiting overlay is created when loading ends; it is found by its clone
            // name.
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
        // Reply id 2000 is shared with MyCollectScript, so any listener for that id receives the
        // response.
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/PostController/getPostList", form, Api.GETTIEZILIST);
    }
    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
