/*
 * Drives a two-tab scroll list of posts. Both tabs request the post list page by page, and the
 * GetTieziList handler turns each reply into TieZi_Item rows. Start only connects the reply event
 * and the ScrollRectRef refresh, load-more and hint events. No list is requested until UpdateAll
 * runs from a tab change or a refresh. currentPage is the shared state: a reply that arrives while
 * it is 0 replaces the rows, and any later page appends.
 */
using AssemblyCSharp;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyRedPaperScript : MonoBehaviour,PageInterface {

    public Toggle Toggle;
    public Toggle Toggle2;

    public Image lineAniImg;

    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;

    public ScrollRectRef scrollRect;
    private int currentPage;
    /// <summary>
    /// 1 selects the first tab and 2 the second. Requests branch on it.
    /// </summary>
    private int orderType = 1;

    void Start () {
        AddListener();

    }
	
	
	void Update () {
		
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
        Destroy(this.gameObject);
    }

    private void GetTieziList(ResponseMsg responseMsg)
    {
        // Rows are cleared only while currentPage is 0, which UpdateAll sets before it requests.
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
        // The reply is a bare JSON array, so it is wrapped in a list object for JsonUtility.
        String res = "{ \"list\": " + responseMsg.mesgContent + "}";
        ResponseVo<PostProVo> tieziList = JsonUtility.FromJson<ResponseVo<PostProVo>>(res);
        if (tieziList!= null)
        {
            for (int i = 0; i < tieziList.list.Count; i++) {
                GameObject item = PrefabManage.loadPerfab("Prefab/Tiezi/TieZi_Item", content);
                item.GetComponent<TieziItemScript>().SetData(tieziList.list[i]);
            }
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }

    }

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
    public void UpdateNextPage()
    {
        // Raised before the request, so the page sent is the next one. For example, 0 becomes 1.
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

        // Hiding a hint adds one waiting prefab under content, unless an active Wating(Clone) is
        // already found.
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

    public void RequestShopOrder(int page)
    {
        WWWForm wf = new WWWForm();
        wf.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/PostController/getPostList", wf, Api.GETTIEZILIST);
    }
    public void RequestActivityOrder(int page)
    {
        WWWForm wf = new WWWForm();
        wf.AddField("page", page);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/PostController/getPostList", wf, Api.GETTIEZILIST);
    }

    /// <summary>
    /// Only Toggle is read, and when it is off the second tab is chosen. The type changes before
    /// UpdateAll, so the request matches the new tab.
    /// </summary>
    public void ChangeOrderType()
    {
        if (Toggle.isOn)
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

            // Assigning parent keeps the world position, so the tween below slides the line from
            // its old spot to (0, -50) under the new toggle.
            lineAniImg.transform.parent = Toggle.transform;

        }
        else if (orderType == 2)
        {

            lineAniImg.transform.parent = Toggle2.transform;
        }
        Tweener tweener1 = lineAniImg.transform.DOLocalMove(new Vector3(0, -50, 0), 0.1f);
        tweener1.SetEase(Ease.OutQuad);
        tweener1.SetLoops(0);
    }


    public void backBtnClick()
    {
        ClosePage();
    }
}
