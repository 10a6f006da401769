/*
 * Order list page. On Start it subscribes to the order-list and order-detail replies and requests
 * all of the user's orders. Each list reply rebuilds the rows, using the grey row prefab for
 * orders with status 5 or 6, and a detail reply opens an OrderFormDetailsPage. closePage
 * unsubscribes before destroying the page, so HttpEventHandle holds no handler to it.
 */
using System;
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class MyAllOrderScript : MonoBehaviour {
    public GameObject content;
    public GameObject nodataObj;
    void Start() {
        AddListener();
        GetUserAllOrderResponseClick();
    }

    void Update() {

    }

    /*
     * 关闭页面
     */
    public void closePage() {
        removeListener();
        Destroy(this.gameObject);
    }

    /*
     * 增加事件监听
     */
    private void AddListener() {
        HttpEventHandle.getInstance().getUserAllOrderResponse += getUserAllOrderResponse;
        HttpEventHandle.getInstance().GetOrderDetails += GetOrderDetailsMy;
    }

    private void removeListener() {
        HttpEventHandle.getInstance().getUserAllOrderResponse -= getUserAllOrderResponse;
        HttpEventHandle.getInstance().GetOrderDetails -= GetOrderDetailsMy;
    }

    public void GetUserAllOrderResponseClick() {
        // The no-data object is hidden while the request is pending; the reply decides whether it
        // shows again.
        nodataObj.SetActive(false);
        WWWForm form = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishpond.example:8082/pondServer/controller/OrderController/getUserAllOrder", form, Api.GET_ALL_ORDER);
    }

    private void getUserAllOrderResponse(ResponseMsg responseMsg) {
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
        // An expired login raises notLogged(true) and leaves the current rows in place.
        if (int.Parse(jsonData["loginState"].ToString()) == GlobalData.LLOGIN_EXPIRE) {
            //未登录
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }
        // Each reply replaces the whole list, so a second refresh shows no order twice.
        foreach (Transform child in content.transform) {
            if (child.GetComponent<MyAllOrderItemScript>()) {
                Destroy(child.gameObject);
            }
        }
		// The array is wrapped in an object with a "list" field, because JsonUtility cannot read a
		// bare top-level array.
		String listJson = "{ \"list\": " + jsonData["dataList"].ToJson() + "}";
		ResponseVo<OrderVo> responseVo = JsonUtility.FromJson<ResponseVo<OrderVo>>(listJson);
		// An empty reply shows a tip and the no-data object; the old rows are already gone at this
		// point.
		if (responseVo.list == null||responseVo.list.Count<= 0) {
            TipsManagerScript.getInstance().SetTipsFalse("没有数据");
            nodataObj.SetActive(true);
            return;
        }
        nodataObj.SetActive(false);

		// The rows of an earlier reply were removed above, so these are the only rows.
		for (int i = 0; i < responseVo.list.Count;i++) {
			// Null entries are skipped and get no row.
			if (responseVo.list[i] != null) {

				GameObject go = null;
				// Status 5 or 6 selects the grey row prefab; every other status uses the normal
				// one.
				if(responseVo.list[i].status == 5 || responseVo.list[i].status == 6)
				{
                    go = PrefabManage.loadPerfab("Prefab/Myself/MyAllOrder_Item_grey", content);
                }else
				{
                    go = PrefabManage.loadPerfab("Prefab/Myself/MyAllOrder_Item", content);
                }
				go.GetComponent<MyAllOrderItemScript>().SetData(responseVo.list[i]);
				
			}
		}
    }

	//=================================================================================================订单详情

	private void GetOrderDetailsMy(ResponseMsg responseMsg) {
		JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
		int loginState = int.Parse(jsonData["loginState"].ToString());
		if (loginState == GlobalData.LLOGIN_EXPIRE) {
			if (CommonEvent.getInstance().notLogged != null) {
				CommonEvent.getInstance().notLogged(true);
			}
			return;
		}

		// If the reply holds an errorMsg, that text is shown as a tip and no page opens.
		if (jsonData.Keys.Contains("errorMsg")) {
			string errorMsg = jsonData["errorMsg"].ToString();
			TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
			return;
		}
		OrderDetailsVo orderDetailsVo = JsonUtility.FromJson<OrderDetailsVo>(jsonData["orderDetails"].ToJson());
		if (orderDetailsVo != null) {
            GameObject detailsPage = PrefabManage.loadPerfab("Prefab/Myself/OrderFormDetailsPage");
            detailsPage.GetComponent<OrderFormDetailsPageScript>().SetData(orderDetailsVo, 1);
		}
	}
}
