/*
 * Lists the orders still waiting for a review and reloads that list after a comment is sent. Start
 * subscribes three handlers and then requests the list. GetDisEvaluateOrder rebuilds the rows
 * under Content from the reply, choosing a prefab per order type. Details requests from the rows
 * come back to GetOrderDetailsMy, which opens the details page. orderEvaluationStatus, raised by
 * SendCommentPageScript on success, triggers the reload. ClosePage removes all three subscriptions
 * before destroying the page.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System.Linq;

public class StayEvaluationOrderFormPageScript : MonoBehaviour,PageInterface
{
	public GameObject Content;
	public GameObject noDataObj;
	void Start () {
		AddListener();
		// Listeners are added before the first request so that its reply has a handler.
		GetDisEvaluateOrderClick();
    }
    void Update () {
		
	}

    public void AddListener()
    {
		HttpEventHandle.getInstance().GetOrderDetails += new HttpEventHandle.ServerCallBackEvent(GetOrderDetailsMy);
		HttpEventHandle.getInstance().GetDisEvaluateOrder += new HttpEventHandle.ServerCallBackEvent(GetDisEvaluateOrder);
		CommonEvent.getInstance().orderEvaluationStatus += new CommonEvent.commonEventTriger1(orderEvaluationStatus);
	}
	public void RemoveListner()
    {
		HttpEventHandle.getInstance().GetOrderDetails -= new HttpEventHandle.ServerCallBackEvent(GetOrderDetailsMy);
		HttpEventHandle.getInstance().GetDisEvaluateOrder -= new HttpEventHandle.ServerCallBackEvent(GetDisEvaluateOrder);
		CommonEvent.getInstance().orderEvaluationStatus -= new CommonEvent.commonEventTriger1(orderEvaluationStatus);
	}
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

	#region 订单详情
	//获取订单详情返回
	private void GetOrderDetailsMy(ResponseMsg response)
	{
		JsonData json = JsonMapper.ToObject(response.mesgContent);
		int loginState = int.Parse(json["loginState"].ToString());
		// An expired login raises notLogged, and the reply is not parsed further.
		if (loginState == GlobalData.LLOGIN_EXPIRE)
		{
			if (CommonEvent.getInstance().notLogged != null)
			{
				CommonEvent.getInstance().notLogged(true);
			}
		}
		else
		{
			if (json.Keys.Contains("errorMsg"))
			{
				string errorMsg = json["errorMsg"].ToString();
				TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
				return;
			}
			// orderDetails is turned back into JSON and parsed with JsonUtility into
			// OrderDetailsVo. The details page is then opened with 2 as its second argument.
			OrderDetailsVo orderdetailsvo = JsonUtility.FromJson<OrderDetailsVo>(json["orderDetails"].ToJson());
			if (orderdetailsvo != null)
			{
				GameObject go = PrefabManage.loadPerfab("Prefab/Myself/OrderFormDetailsPage");
				go.GetComponent<OrderFormDetailsPageScript>().SetData(orderdetailsvo,2);
			}
		}
	}
    #endregion
    //获取待评价的订单
    public void GetDisEvaluateOrderClick()
	{
		WWWForm post = new WWWForm();
		WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing.example:8082/appServer/controller/OrderController/getDisEvaluateOrder", post, (int)Const.MessageID.GetDisEvaluateOrder);
	}

	private void GetDisEvaluateOrder(ResponseMsg response)
	{
		JsonData json = JsonMapper.ToObject(response.mesgContent);
		int loginState = int.Parse(json["loginState"].ToString());
		if (loginState == GlobalData.LLOGIN_EXPIRE)
		{
			if (CommonEvent.getInstance().notLogged != null)
			{
				CommonEvent.getInstance().notLogged(true);
			}
		}
		else
		{
			if (json.Keys.Contains("errorMsg"))
			{
				string errorMsg = json["errorMsg"].ToString();
				TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
				return;
			}
			// JsonUtility cannot parse a top-level array, so dataList is wrapped in an object
			// whose list field ResponseVo reads.
			string str = "{ \"list\": " + json["dataList"].ToJson() + "}";
			ResponseVo<OrderVo> list = JsonUtility.FromJson<ResponseVo<OrderVo>>(str);
			if (list != null && list.list.Count > 0)
			{
				// Old rows are destroyed first so a reload does not duplicate entries. Destroy is
				// deferred to the end of the frame, so iterating the transform while destroying is
				// not disturbed.
				foreach (Transform oldTrans in Content.transform)
				{
					Destroy(oldTrans.gameObject);
				}
				noDataObj.SetActive(false);
				for (int i = 0; i < list.list.Count; i++)
				{
					// Each order type picks its own row prefab, with types 1 and 2 sharing one.
					// Types outside 1 to 4 add no row.
					switch (list.list[i].type)
					{
						case 1:
						case 2:
						GameObject huodongItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_huodong", Content);
						huodongItem.GetComponent<StayEvaluationOrderItemScript>().SetData(list.list[i]);
						break;
						case 3:
						GameObject yupiaoItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_yupiao", Content);
						yupiaoItem.GetComponent<StayEvaluationOrderItemScript>().SetData(list.list[i]);
						break;
						case 4:
						GameObject tuangouItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_tuangou", Content);
						tuangouItem.GetComponent<StayEvaluationOrderItemScript>().SetData(list.list[i]);
						break;
					}
				}
			}else
			{
				// A null or empty list clears the rows and shows noDataObj instead.
				foreach (Transform childTrans in Content.transform)
				{
					Destroy(childTrans.gameObject);
				}
				noDataObj.SetActive(true);
			}
		}
	}
	private void orderEvaluationStatus()
	{
		// Raised after a comment succeeds, so the pending list is requested again.
		GetDisEvaluateOrderClick();
	}
    public void backBtnClick()
    {
        ClosePage();
    }
}
