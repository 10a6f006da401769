/*
 * Shows the user's red packets as a paged, scrollable list: platform packets for page type 1 and
 * merchant packets for page type 2. setPageType picks the title, URL and request code and sends
 * the first request. After that, scroll pull-down and pull-up call UpdateAll and UpdateNextPage,
 * and ChangeOrderType switches the tab. The reply handlers registered in AddListener clear the
 * rows on a page-0 reply, append the new items and take currentPage from the reply. Leave through
 * ClosePage, because it unsubscribes from the shared event singletons before destroying the
 * object.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class MyCouponScript : MonoBehaviour, PageInterface
{
	public Toggle Toggle;
	public Toggle Toggle2;
	public Image lineAniImg;
	public Text titleText;
	/// <summary>
	/// 1 selects platform packets and 2 selects merchant packets. Other values are stored but
	/// trigger no request.
	/// </summary>
	private int pageType = 1;

	public GameObject upMoreObj;
	public GameObject downMoreObj;
	public GameObject content;
	public ScrollRectRef scrollRect;
	public GameObject nodataObj;
	/// <summary>
	/// Zero-based page number. It is posted with each request and then overwritten by the page the
	/// reply reports.
	/// </summary>
	private int currentPage = 0;
	private int totalPage = 0;
	/// <summary>
	/// Tab index set by ChangeOrderType. It is posted as "pastDue" and decides which toggle the
	/// underline sits under.
	/// </summary>
	private int redmoneyType = 0;

	/// <summary>
	/// requestCode and requestUrl are filled in only by setPageType, so getPageData needs
	/// setPageType to have run with 1 or 2 first.
	/// </summary>
	private int requestCode = 0;
	private string requestUrl = string.Empty;

	public void setPageType (int pageType)
	{
		this.pageType = pageType;
		// An unsupported type returns here. The title and URL stay as they were, and nothing is
		// requested.
		if(!(pageType == 1 || pageType == 2)) {
			return;
		}

		if (pageType == 1) {
			titleText.text = "平台红包";
			requestUrl = "https://api.fishing-venue.example:8082/syratixServer/controller/DiscountController/getRedPackSystemUserListPagingPro";
			requestCode = Api.GET_SYSTEM_REDMONEY_USER_HAVE_GET;
		} else if (pageType == 2) {
			titleText.text = "商家红包";
			requestUrl = "https://api.fishing-venue.example:8082/syratixServer/controller/DiscountController/getRedPackMerchantUserListPagingPro";
			requestCode = Api.GET_FISHFARM_REDMONEY_USER_HAVE_GET;
		}
		getPageData ();
	}

	public void getPageData ()
	{
		// The placeholder is hidden before every request. The handlers show it again only when a
		// page-0 reply is empty.
		nodataObj.SetActive (false);
		WWWForm form = new WWWForm ();
		form.AddField ("page", currentPage);
		form.AddField ("pastDue", redmoneyType);
		WWWUtil.getInstance ().HttpsPostAsyn (requestUrl, form, requestCode);
	}

	/// <summary>
	/// Closes this page, then asks the "HomePage" object to show page 0. That object must exist in
	/// the scene, or Find returns null.
	/// </summary>
	void clickRedMoneyCallback()
	{
		ClosePage();
		GameObject.Find("HomePage").GetComponent<HomeScript>().pageClick(0);
	}
	/// <summary>
	/// Posts the farm id. GetFishpondInfo uses the detail reply to open a farm page.
	/// </summary>
	void clickItemCallback(int fishFarmId)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("fishFarmId", fishFarmId);
		WWWUtil.getInstance ().HttpsPostAsyn ("https://api.fishing-venue.example:8082/syratixServer/controller/FishFarmUserController/getFishFarmDetail", form, Api.GETFISHPONDINFO);    
    }

	private void GetFishpondInfo (ResponseMsg responseMsg)
	{
		LitJson.JsonData json = LitJson.JsonMapper.ToObject (responseMsg.mesgContent);
		// A loginState of "0" means not logged in. In that case the login prompt is raised and no
		// farm page opens.
		if (json["loginState"].ToString () == "0") {
			//打开登陆页面
			CommonEvent.getInstance ().notLogged (true);
			return;
		}

		GameObject fishpondPage = PrefabManage.loadPerfab ("Prefab/Home/FishpondPage");
		fishpondPage.GetComponent<FishpondPageScript> ().SetData (responseMsg);
		// Closed after the farm page has its data, so the farm page replaces this one.
		ClosePage ();
    }

    /// <summary>
    /// 待支付订单
    /// </summary>
    /// <param name="responseMsg"></param>
    private void GetWaitForPayOrderByPage(ResponseMsg responseMsg)
    {
        // Reacts to any such reply without reading it: HomePage is switched to tab 0, its first
        // toggle is set on, and this page closes. MyDidNotPayOrderFormPageScript subscribes to the
        // same event, so its replies also trigger this while both pages are open.
        GameObject homePage = GameObject.Find("HomePage");
        homePage.GetComponent<HomeScript>().pageClick(0);
        homePage.GetComponent<HomeScript>().toggles[0].isOn = true;

        ClosePage();
    }

    void Start ()
	{
		AddListener ();
	}

	void Update ()
	{
	
	}

	public void AddListener ()
	{
		// Every += here has a matching -= in RemoveListner. The singletons hold these delegates,
		// and without the removal they would keep calling into this page after it is destroyed.
		scrollRect.ShowMoreObjEvent += new ScrollRectRef.ShowMoreCallBackEvent (ShowMoreObj);
		scrollRect.DownUpdateEvent += new ScrollRectRef.UpdateCallBackEvent (UpdateNextPage);
		scrollRect.UpUpdateEvent += new ScrollRectRef.UpdateCallBackEvent (UpdateAll);
        HttpEventHandle.getInstance().getSystemRedMoneyUserHaveGot += new HttpEventHandle.ServerCallBackEvent(getSystemRedMoneyUserHaveGot);
        HttpEventHandle.getInstance().getFishFarmRedMoneyUserHaveGot += new HttpEventHandle.ServerCallBackEvent(getFishFarmRedMoneyUserHaveGot);
        HttpEventHandle.getInstance().GetFishpondInfo += new HttpEventHandle.ServerCallBackEvent(GetFishpondInfo);
        HttpEventHandle.getInstance().GetWaitForPayOrderByPage += new HttpEventHandle.ServerCallBackEvent(GetWaitForPayOrderByPage);

    }

	public void RemoveListner ()
	{
		// A new delegate removes the earlier one because delegates compare equal by target and
		// method.
		scrollRect.ShowMoreObjEvent -= new ScrollRectRef.ShowMoreCallBackEvent (ShowMoreObj);
		scrollRect.DownUpdateEvent -= new ScrollRectRef.UpdateCallBackEvent (UpdateNextPage);
		scrollRect.UpUpdateEvent -= new ScrollRectRef.UpdateCallBackEvent (UpdateAll);
        HttpEventHandle.getInstance().getSystemRedMoneyUserHaveGot -= new HttpEventHandle.ServerCallBackEvent(getSystemRedMoneyUserHaveGot);
        HttpEventHandle.getInstance().getFishFarmRedMoneyUserHaveGot -= new HttpEventHandle.ServerCallBackEvent(getFishFarmRedMoneyUserHaveGot);
        HttpEventHandle.getInstance().GetFishpondInfo -= new HttpEventHandle.ServerCallBackEvent(GetFishpondInfo);
        HttpEventHandle.getInstance().GetWaitForPayOrderByPage -= new HttpEventHandle.ServerCallBackEvent(GetWaitForPayOrderByPage);
    }

	public void ClosePage ()
	{
		// Unsubscribing has to come before Destroy so no reply reaches a destroyed page.
		RemoveListner ();
		Destroy (this.gameObject);
	}

	private void GetTieziList (ResponseMsg responseMsg)
	{
		// Only clears TieziItemScript rows when on page 0. It adds nothing.
		if (currentPage == 0) {
			foreach (Transform child in content.transform) {
				if (child.GetComponent<TieziItemScript> ()) {
					Destroy (child.gameObject);
				}
			}
		}
	}

	public void UpdateAll ()
	{
		// Pull-down refresh. The page-0 reply then clears the existing rows.
		currentPage = 0;
		getPageData ();
	}

	public void UpdateNextPage ()
	{
		// Example: after page 2 has loaded, this requests page 3.
		currentPage++;
		if (currentPage > 0) {
			getPageData ();
		}
	}

	public void ShowMoreObj (int type, bool flag, string str)
	{
		// Type 1 is the top indicator and type 2 the bottom one. Other types change neither.
		if (type == 1) {
			upMoreObj.gameObject.SetActive (flag);
			upMoreObj.GetComponentInChildren<Text> ().text = str;
		} else if (type == 2) {
			downMoreObj.gameObject.SetActive (flag);
			downMoreObj.GetComponentInChildren<Text> ().text = str;
		}

		// Hiding an indicator adds a "Wating" prefab under content, unless one named
		// "Wating(Clone)" already exists anywhere, so repeated hides do not stack spinners.
		if (flag == false) {
			if (GameObject.Find ("Wating(Clone)")) {
				return;
			}
			PrefabManage.loadPerfab ("Prefab/Wating", content);
		}
	}

	/// <summary>
	/// 关闭页面动画
	/// </summary>
	public void StartClosePageAni ()
	{
		// Only sets the Animator flag, so an Animator must be on this object. Closing itself
		// depends on the animation.
		this.gameObject.GetComponent<Animator> ().SetBool ("IsClose", true);
	}

	public void ChangeOrderType (int index)
	{
		// Clicking the tab that is already selected is ignored, so no duplicate request goes out.
		if (redmoneyType != index) {
			redmoneyType = index;
			UpdateAll ();
			PlayLineAni ();
		}      
	}
	public void PlayLineAni ()
	{
		// Index 0 moves the underline under Toggle and index 1 under Toggle2. Any other index
		// keeps the current parent but still tweens.
		if (redmoneyType == 0) {
			lineAniImg.transform.SetParent (Toggle.transform);
		} else if (redmoneyType == 1) {
			lineAniImg.transform.SetParent (Toggle2.transform);
		}
		// Slides to local (0, -50) inside the new parent over 0.1 seconds.
		Tweener t = lineAniImg.transform.DOLocalMove (new Vector3 (0f, -50), 0.1f);
		t.SetEase (Ease.OutQuad);
		t.SetLoops (0);
	}

    private void getSystemRedMoneyUserHaveGot(ResponseMsg response)
    {
        RedPackSystemUserListPagingProVo RedPackSystemUserListPagingProVo
        = JsonUtility.FromJson<RedPackSystemUserListPagingProVo>(response.mesgContent);

        // A page-0 reply destroys every child except those tagged "Player".
        if (RedPackSystemUserListPagingProVo.page == 0)
        {
            foreach (Transform child in content.transform)
            {
                if (child.tag != "Player")
                {
                    Destroy(child.gameObject);
                }
            }
        }
        // When the list is null, nothing is added and currentPage is not updated.
        if (RedPackSystemUserListPagingProVo.redPackSystemProList != null)
        {
            // The placeholder appears only for an empty first page. An empty later page leaves the
            // existing rows visible.
            if (RedPackSystemUserListPagingProVo.page == 0 && RedPackSystemUserListPagingProVo.redPackSystemProList.Count == 0)
            {
                nodataObj.SetActive(true);
            }
            else
            {
                nodataObj.SetActive(false);
            }
            for (int i = 0; i < RedPackSystemUserListPagingProVo.redPackSystemProList.Count; i++)
            {
                GameObject discount = PrefabManage.loadPerfab("Prefab/Myself/MyPlatformCouponItem", content);
                discount.GetComponent<MyPlatformCouponItemScript>().SetData(RedPackSystemUserListPagingProVo.redPackSystemProList[i]);
            }
            // Keeps the bottom indicator below the appended rows. The forced rebuild updates the
            // content size in the same frame.
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());

            // currentPage still holds the requested page at this point. Example: a request for
            // page 4 with totalPage 3 shows the end-of-list tip, and then the page from the reply
            // is stored.
            if (currentPage > RedPackSystemUserListPagingProVo.totalPage)
            {
                TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }
            currentPage = RedPackSystemUserListPagingProVo.page;
        }
    }

    private void getFishFarmRedMoneyUserHaveGot(ResponseMsg response)
    {
        MyAllOrderVo MyAllOrderVo
        = JsonUtility.FromJson<MyAllOrderVo>(response.mesgContent);
        if (MyAllOrderVo != null)
        {
            if (MyAllOrderVo.page == 0)
            {
                foreach (Transform child in content.transform)
                {
                    if (child.tag != "Player")
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            if (MyAllOrderVo.redPackMerchantProList != null)
            {
                if(MyAllOrderVo.page == 0 && MyAllOrderVo.redPackMerchantProList.Count == 0)
                {
                    nodataObj.SetActive(true);
                }
                else
                {
                    nodataObj.SetActive(false);
                }

                // Groups this reply's packets by fishFarmId. Example: ids 7, 9, 7 give two parent
                // items, one holding two packets and one holding one. The grouping covers one
                // reply only, so the same farm appearing on two pages gets two parent items.
                Dictionary<int, List<RedPackMerchantUserPro>> dictionary = new Dictionary<int, List<RedPackMerchantUserPro>>();          

                for (int i = 0; i < MyAllOrderVo.redPackMerchantProList.Count; i++)
                {
                    int fishFarmId = MyAllOrderVo.redPackMerchantProList[i].fishFarmId;
                    if (!dictionary.ContainsKey(fishFarmId))
                    {
                        dictionary.Add(fishFarmId, new List<RedPackMerchantUserPro>());
                    }
                    dictionary[fishFarmId].Add(MyAllOrderVo.redPackMerchantProList[i]);
                }

                foreach (List<RedPackMerchantUserPro> list in dictionary.Values)
                {
                    GameObject FishFarmRedMoneyParentItem = PrefabManage.loadPerfab("Prefab/Myself/MyCouponParent_Item", content);
                    FishFarmRedMoneyParentItem.GetComponent<FishFarmRedMoneyItemScript>().setData(list);
                } 

                downMoreObj.transform.SetAsLastSibling();
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());

                if (currentPage > MyAllOrderVo.totalPage)
                {
                    TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
                }
             }
            // Unlike the platform handler, this runs even when the list is null.
            currentPage = MyAllOrderVo.page;
        }

    }

    /// <summary>
    /// Closes immediately, without the close animation.
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }

}
