/*
 * Shows the user's orders in two tabs, activity sign-up orders (orderType 1) and fish-farm orders
 * (orderType 2), and reports the results of refund requests. Start subscribes four handlers to the
 * shared HttpEventHandle events and then posts a request. Replies arrive asynchronously in those
 * handlers, which check login state, parse the JSON and rebuild the order rows under content from
 * prefabs. orderType is the shared state: it picks the endpoint in RequestOrder and decides which
 * list handler accepts a reply. ClosePage has to unsubscribe before destroying the page, because
 * the singleton's events would otherwise keep calling these handlers.
 */
using AssemblyCSharp;
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyOrderFormScript : MonoBehaviour, PageInterface
{
    public Toggle ActivityToggle;
    public Toggle ShopOrderToggle;

    public Image lineAniImg;

    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;

    public ScrollRectRef scrollRect;
    public GameObject nodataObj;
    /// <summary>
    /// Page index that UpdateAll resets to 0 and UpdateNextPage raises. It is passed to
    /// RequestOrder.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Starts at 2, so the page opens on fish-farm orders. ChangeOrderType sets it from the
    /// toggles.
    /// </summary>
    private int orderType = 2;  // 1:活动订单  2：鱼坊订单

    /// <summary>
    /// Subscribes first, then asks for the list of the starting fish-farm tab.
    /// </summary>
    void Start()
    {
        AddListener();
        getPageData();
    }
    void Update()
    {
    }

    public void AddListener()
    {
        HttpEventHandle.getInstance().GetMatchSignUpOrderByPage += GetMatchSignUpOrderByPage;
        HttpEventHandle.getInstance().GetFishFarmOrderByPage += GetFishFarmOrderByPage;
        HttpEventHandle.getInstance().GetOrderDetails += GetOrderDetailsMy;
        HttpEventHandle.getInstance().refoundOrderResponse += refoundOrderResponse;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetMatchSignUpOrderByPage -= GetMatchSignUpOrderByPage;
        HttpEventHandle.getInstance().GetFishFarmOrderByPage -= GetFishFarmOrderByPage;
        HttpEventHandle.getInstance().GetOrderDetails -= GetOrderDetailsMy;
        HttpEventHandle.getInstance().refoundOrderResponse -= refoundOrderResponse;
    }

    /// <summary>
    /// Unsubscribing before Destroy stops the HttpEventHandle singleton from calling handlers on a
    /// page whose objects are gone.
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    private void GetMatchSignUpOrderByPage(ResponseMsg responseMsg)
    {
        // A reply that comes after the user left the activity tab is dropped.
        if (orderType != 1)
        {
            return;
        }
        // The reply is JSON with loginState and dataList. An expired login raises notLogged, if
        // anything listens to it, and returns without touching the list.
        JsonData data = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
			if (CommonEvent.getInstance ().notLogged != null) {
                CommonEvent.getInstance().notLogged.Invoke( true);
            }

            return;
        }

        // JsonUtility cannot read a bare top-level array, so dataList is wrapped as {"list":
        // [...]} to fit ResponseVo<OrderVo>.
        String res = "{ \"list\": " + data["dataList"].ToJson() + "}";
        ResponseVo<OrderVo> orderList = JsonUtility.FromJson<ResponseVo<OrderVo>>(res);
        // An empty list only shows nodataObj and leaves any existing rows in place. A non-empty
        // list replaces every order row.
        if (orderList != null && orderList.list.Count > 0) {
            nodataObj.SetActive(false);
            foreach (Transform child in content.transform) {
                // Only children that carry an order item script are removed. Others, such as
                // downMoreObj, stay.
                if (child.GetComponent<ShopOrderItemScript>() || child.GetComponent<ActivityOrderItemScript>()) {
                    Destroy(child.gameObject);
                }
            }
            for (int i = 0; i < orderList.list.Count; i++) {
                GameObject order = PrefabManage.loadPerfab("Prefab/Myself/ActivityOrder_Item", content);
                order.GetComponent<ActivityOrderItemScript>().SetData(orderList.list[i]);
            }
            // Moves the load-more footer below the rows just added. The immediate layout rebuild
            // then sizes content in this frame, so the scroll view sees the new height.
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        } else { 
            nodataObj.SetActive(true);
        }
    }

    private void GetFishFarmOrderByPage(ResponseMsg responseMsg)
    {
        // A reply that comes after the user left the fish-farm tab is dropped.
        if (orderType != 2)
        {
            return;
        }
        JsonData data = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
			if (CommonEvent.getInstance ().notLogged != null) {
                CommonEvent.getInstance().notLogged.Invoke( true);
            }

            return;
        }

        String res = "{ \"list\": " + data["dataList"].ToJson() + "}";
        ResponseVo<OrderVo> orderList = JsonUtility.FromJson<ResponseVo<OrderVo>>(res);
        // This handler toggles nodataObj from the count and always clears the old rows, so an
        // empty reply leaves the tab empty.
        if (orderList.list != null) {

            nodataObj.SetActive(orderList.list.Count == 0);

            foreach (Transform child in content.transform) {
                if (child.GetComponent<ShopOrderItemScript>() || child.GetComponent<ActivityOrderItemScript>()) {
                    Destroy(child.gameObject);
                }
            }
            for (int i = 0; i < orderList.list.Count; i++) {
                GameObject order = PrefabManage.loadPerfab("Prefab/Myself/ShopOrder_Item", content);
                order.GetComponent<ShopOrderItemScript>().SetData(orderList.list[i]);
            }
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
    }

    private void GetOrderDetailsMy(ResponseMsg responseMsg)
    {
        JsonData data = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
			if (CommonEvent.getInstance ().notLogged != null) {
                CommonEvent.getInstance().notLogged.Invoke( true);
            }

            return;
        }

        // A reply that carries errorMsg is shown as a tip and opens no page.
        if ((data as IDictionary).Contains("errorMsg"))
        {
            string errorMsg = data["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }

        // orderDetails is parsed on its own. The details page is loaded as a new prefab with no
        // parent and receives the data along with a second argument of 1.
        OrderDetailsVo orderDetailsVo = JsonUtility.FromJson<OrderDetailsVo>(data["orderDetails"].ToJson());
        if(orderDetailsVo != null)
        {
            GameObject myOrderDetails = PrefabManage.loadPerfab("Prefab/Myself/OrderFormDetailsPage");
            myOrderDetails.GetComponent<OrderFormDetailsPageScript>().SetData(orderDetailsVo, 1);
        }


    }

    /// <summary>
    /// Clears the rows at once instead of waiting for the reply, so the list stays empty while the
    /// new tab loads.
    /// </summary>
    public void UpdateAll()
    {
        currentPage = 0;
        foreach (Transform child in content.transform)
        {
            if (child.GetComponent<ShopOrderItemScript>() || child.GetComponent<ActivityOrderItemScript>())
            {
                Destroy(child.gameObject);
            }
        }
        RequestOrder(currentPage);
    }
    public void UpdateNextPage()
    {
        // Only this method raises the index, and only UpdateAll resets it.
        currentPage++;
        if (currentPage > 0)
        {
            RequestOrder(currentPage);

        }
    }

    /// <summary>
    /// Type 1 drives the header hint and type 2 the footer hint. Any other type changes nothing.
    /// Each hint object needs a Text child, because GetComponentInChildren returns null when there
    /// is none.
    /// </summary>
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
    }



    /// <summary>
    /// Only sets the Animator's IsClose bool. The page is not destroyed here.
    /// </summary>
    public void StartClosePageAni()
    {
        this.gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    /// <summary>
    /// 请求订单
    /// </summary>
    public void getPageData()
    {
        RequestOrder(2);
    }
    /// <summary>
    /// Posts an empty form to the endpoint of the current orderType. Any other orderType value
    /// sends nothing.
    /// </summary>
    public void RequestOrder(int page)
    {
        if (orderType == 1) {
            WWWForm wf = new WWWForm();
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/OrderController/getUserMatchSignUpOrder", wf, Api.GETMATCHSIGNUPORDERBYPAGE);
        } else if (orderType == 2) {
            WWWForm wf = new WWWForm();
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/OrderController/getUserFishFarmOrder", wf, Api.GETFISHFARMORDERBYPAGE);
        }
    }
    /// <summary>
    /// 活动订单和商店订单切换
    /// </summary>
    public void ChangeOrderType()
    {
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
    /// <summary>
    /// Reparents the underline to the chosen toggle, then tweens its local position to (0, -50)
    /// over 0.1 s.
    /// </summary>
    public void PlayLineAni()
    {
        if (orderType == 1)
        {
            // SetParent keeps the world position by default, so the tween slides the line from
            // under the old tab to the new one.
            lineAniImg.transform.SetParent(ActivityToggle.transform);
        }
        else if (orderType == 2)
        {
            lineAniImg.transform.SetParent(ShopOrderToggle.transform);
        }
        Tweener tweener1 = lineAniImg.transform.DOLocalMove(new Vector3(0, -50, 0), 0.1f);
        tweener1.SetEase(Ease.OutQuad);
        tweener1.SetLoops(0);
    }

    /// <summary>
    /// 查看全部订单
    /// </summary>
    public void AllOrderClick()
    {
        // Opens the all-orders page before this page closes. The returned object is not used
        // further.
        GameObject myAllOrder = PrefabManage.loadPerfab("Prefab/Myself/MyAllOrder");
        ClosePage();
    }

    /// <summary>
    /// 退票处理完成返回结果
    /// </summary>
    /// <param name="responseMsg"></param>
    private void refoundOrderResponse(ResponseMsg responseMsg)
    {
        JsonData data = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(data["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
			if (CommonEvent.getInstance ().notLogged != null) {
                CommonEvent.getInstance().notLogged.Invoke( true);
            }

            return;
        }
        // operateType 0 means success and 1 to 8 are failures, each shown as a tip. Any other
        // value shows nothing, but the list is still reloaded below.
        int operateType = int.Parse(data["operateType"].ToString());
        //1,2,3,4,5,6,7无法退票
        // 1代表退票请求有误。
        // 2代表用户id不匹配。
        // 3代表订单类型错误。
        // 6代表退票失败。
        switch (operateType)
        {
            case 1:
                Debug.Log(string.Empty);

                TipsManagerScript.getInstance().SetTipsFalse("orderId错误!");
                break;
            case 2:
                TipsManagerScript.getInstance().SetTipsFalse("userId此票不是玩家的");
                break;

            case 3:
                TipsManagerScript.getInstance().SetTipsFalse("订单类型不对");
                break;
            case 4:
                TipsManagerScript.getInstance().SetTipsFalse("票已经被使用或者已经失效");
                break;
            case 5:
                TipsManagerScript.getInstance().SetTipsFalse("表示订单已使用");
                break;
            case 6:
                TipsManagerScript.getInstance().SetTipsFalse("更新订单状态失败");
                break;
            case 7:
                TipsManagerScript.getInstance().SetTipsFalse("鱼票状态错误");
                break;
            case 8:
                TipsManagerScript.getInstance().SetTipsFalse("更新用户数据失败");
                break;
            case 0:
                TipsManagerScript.getInstance().SetTipsTrue("退票成功,请到个人账户查看");
                
                break;
        }
        // Reloads the list after every handled result, success or not, so the order states on
        // screen come from the server again.
        UpdateAll();
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
