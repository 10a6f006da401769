/*
 * Lists the user's unpaid orders. Start subscribes to HttpEventHandle and CommonEvent and calls
 * getPageData, which posts through RequestOrder with request code 4002 and an empty form.
 * GetWaitForPayOrderByPage replaces every order row, choosing a prefab by order type. The refund
 * and delete/cancel handlers report results through tips or the log. A successful delete or an
 * orderPayStatusChange event requests the list again. Leave through ClosePage so the singleton
 * subscriptions are removed before the object is destroyed.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MyDidNotPayOrderFormPageScript : MonoBehaviour, PageInterface
{
    public GameObject upMoreObj;
    public GameObject downMoreObj;
    public GameObject content;
    public ScrollRectRef scrollRect;
    public GameObject nodataContent;

    /// <summary>
    /// Reset by UpdateAll, raised by UpdateNextPage and read by GetFishFarmOrderByPage.
    /// RequestOrder accepts a page number but adds no fields to its form.
    /// </summary>
    private int currentPage = 0;

    void Start()
    {
        AddListener();
        getPageData();
    }

    void Update()
    {

    }

    /// <summary>
    /// Every += here is reversed in RemoveListner, since the singletons would otherwise keep
    /// calling this page after it is destroyed.
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().GetWaitForPayOrderByPage += new HttpEventHandle.ServerCallBackEvent(GetWaitForPayOrderByPage);
        HttpEventHandle.getInstance().refoundOrderResponse += new HttpEventHandle.ServerCallBackEvent(refoundOrderResponse);
        HttpEventHandle.getInstance().DeleteOrCancleOrder += new HttpEventHandle.ServerCallBackEvent(DeleteOrCancleOrder);
        HttpEventHandle.getInstance().preOrderResponse += new HttpEventHandle.ServerCallBackEvent(preOrderResponse);
        // Reloads the list from page 0 whenever an order's pay status changes.
        CommonEvent.getInstance().orderPayStatusChange += new CommonEvent.commonEventTriger1(orderPayStatusChange);
    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetWaitForPayOrderByPage -= new HttpEventHandle.ServerCallBackEvent(GetWaitForPayOrderByPage);
        HttpEventHandle.getInstance().refoundOrderResponse -= new HttpEventHandle.ServerCallBackEvent(refoundOrderResponse);
        HttpEventHandle.getInstance().DeleteOrCancleOrder -= new HttpEventHandle.ServerCallBackEvent(DeleteOrCancleOrder);
        HttpEventHandle.getInstance().preOrderResponse -= new HttpEventHandle.ServerCallBackEvent(preOrderResponse);
        CommonEvent.getInstance().orderPayStatusChange -= new CommonEvent.commonEventTriger1(orderPayStatusChange);
    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    void preOrderResponse(ResponseMsg response)
    {
      
    }

    void GetWaitForPayOrderByPage(ResponseMsg responseMsg)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        // int.Parse throws if loginState is missing or not numeric. A value of 0 raises the login
        // prompt, but only if it has a subscriber, because invoking a null delegate would throw.
        int status = int.Parse(json["loginState"].ToString());
        if (status == 0)
        {
            //打开登陆页面
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }

        // Each reply replaces all existing rows instead of appending a page.
        foreach (Transform child in content.transform)
        {
            if (child.GetComponent<DidNotPayOrderItemScript>())
            {
                Destroy(child.gameObject);
            }
        }

        // dataList is a JSON array. It is wrapped as {"list": ...} because Unity's JsonUtility
        // cannot parse a top-level array.
        string myJson = "{ \"list\": " + json["dataList"].ToJson() + "}";
        ResponseVo<OrderVo> listResult = JsonUtility.FromJson<ResponseVo<OrderVo>>(myJson);
        // A null result or an empty list shows the placeholder instead of rows.
        if (listResult != null && listResult.list.Count > 0)
        {
            nodataContent.SetActive(false);
            for (int i = 0; i < listResult.list.Count; i++)
            {
                GameObject orderItem = null;

                // Order type picks the prefab: 1 and 2 are activities, 3 is tickets, 4 is group
                // buys. An order of any other type gets no row.
                if (listResult.list[i].type == 1 || listResult.list[i].type == 2)
                {
                    orderItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_huodong", content);
                }
                else if (listResult.list[i].type == 3)
                {
                    orderItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_yupiao", content);
                }
                else if (listResult.list[i].type == 4)
                {
                    orderItem = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrder_Item_tuangou", content);
                }

                if (orderItem != null)
                {
                    // Each of the three prefabs needs DidNotPayOrderItemScript. That is also the
                    // component the clearing loop looks for, so these rows are removed on the next
                    // reply.
                    orderItem.GetComponent<DidNotPayOrderItemScript>().SetData(listResult.list[i]);
                }
            }

            // Keeps the bottom indicator last and updates the layout in the same frame.
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
        else
        {
            nodataContent.SetActive(true);
        }
    }

    void refoundOrderResponse(ResponseMsg responseMsg)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        int status = int.Parse(json["loginState"].ToString());
        if (status == 0)
        {
            //打开登陆页面
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }

        // 0 shows the refund-success tip. Codes 1 through 8 are only logged, and any other code
        // does nothing.
        int operateType = int.Parse(json["operateType"].ToString());

        switch (operateType)
        {
            case 1:
                Debug.Log("orderId错误");
                break;
            case 2:
                Debug.Log("userId此票不是玩家的");
                break;
            case 3:
                Debug.Log("订单类型不对");
                break;
            case 4:
                Debug.Log("票已经被使用或者已经失效");
                break;
            case 5:
                Debug.Log("表示订单已使用");
                break;
            case 6:
                Debug.Log("更新订单状态失败");
                break;
            case 7:
                Debug.Log("鱼票状态错误");
                break;
            case 8:
                Debug.Log("更新用户数据失败");
                break;
            case 0:
                TipsManagerScript.getInstance().SetTipsTrue("退票成功,请到个人账户查看");
                break;

        }
    }

    /// <summary>
    /// After the login and errorMsg checks, it parses "pageVo" and on page 0 removes shop and
    /// activity order rows. It then appends one ShopOrder_Item per order.
    /// </summary>
    void GetFishFarmOrderByPage(ResponseMsg responseMsg)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        int status = int.Parse(json["loginState"].ToString());
        if (status == 0)
        {
            //打开登陆页面
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }
        if (json.Keys.Contains("errorMsg"))
        {
            string errorMsg = json["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }

        // The LitJson node is converted back to text so that JsonUtility can fill OrderPageVo.
        OrderPageVo orderPageVo = JsonUtility.FromJson<OrderPageVo>(json["pageVo"].ToJson());

        List<OrderVo> list = orderPageVo.orderVos;
        if (list != null)
        {
            if (currentPage == 0)
            {
                foreach (Transform child in content.transform)
                {
                    if ((child.GetComponent<ShopOrderItemScript>() || child.GetComponent<ActivityOrderItemScript>()))
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                GameObject orderItem = PrefabManage.loadPerfab("Prefab/Myself/ShopOrder_Item", content);

                orderItem.GetComponent<ShopOrderItemScript>().SetData(list[i]);
            }

            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }
    }


    /// <summary>
    /// After the same checks, a non-null "orderDetails" adds one ShopOrder_Item row. No data is
    /// passed to that row.
    /// </summary>
    void GetOrderDetails(ResponseMsg responseMsg)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        int status = int.Parse(json["loginState"].ToString());
        if (status == 0)
        {
            //打开登陆页面
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }

            return;
        }
        if (json.Keys.Contains("errorMsg"))
        {
            string errorMsg = json["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }

        OrderDetailsVo orderDetailsVo = JsonUtility.FromJson<OrderDetailsVo>(json["orderDetails"].ToJson());

        if (orderDetailsVo != null)
        {
            GameObject orderItem = PrefabManage.loadPerfab("Prefab/Myself/ShopOrder_Item", content);         
        }
    }

    public void UpdateAll()
    {
        // Resets to the first page before requesting.
        currentPage = 0;
        RequestOrder(currentPage);
    }

    public void UpdateNextPage()
    {
        // Example: from page 0 this moves to 1 and requests again.
        currentPage++;
        if (currentPage > 0)
        {
            RequestOrder(currentPage);
        }
    }

    public void ShowMoreObj(int type, bool flag, string str)
    {
        // Type 1 toggles the top indicator and type 2 the bottom one. Unlike MyCouponScript, no
        // waiting prefab is loaded.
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

    public void getPageData()
    {
        RequestOrder(currentPage);
    }

    public void RequestOrder(int page)
    {
        WWWForm form = new WWWForm();

        // The form is posted with no fields. Request code 4002 travels with it to WWWUtil.
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-venue.example:8082/syratixServer/controller/OrderController/getWaitForPayOrder", form, 4002);
    }

    private void DeleteOrCancleOrder(ResponseMsg response)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(response.mesgContent);
        int status = int.Parse(json["loginState"].ToString());
        // Here a loginState of 1 means logged in, and every other value raises the login prompt.
        // The other handlers instead check for 0.
        if (status == 1)
        {
            // 0 shows a success tip and reloads the list. Flags 1 to 3 show error tips, and any
            // other flag does nothing.
            switch (int.Parse(json["operateFlag"].ToString()))
            {
                case 0:
                    TipsManagerScript.getInstance().SetTipsTrue("操作成功!");
                    RequestOrder(0);
                    break;
                case 1:
                    TipsManagerScript.getInstance().SetTipsFalse("订单号错误");
                    break;
                case 2:
                    TipsManagerScript.getInstance().SetTipsFalse("您没有权限删除此订单");
                    break;
                case 3:
                    TipsManagerScript.getInstance().SetTipsFalse("保存数据库错误");
                    break;
            }
        }
        else
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
        }
    }

    void orderPayStatusChange()
    {
        // Reloads from page 0.
        UpdateAll();
    }

    public void backBtnClick()
    {
        ClosePage();
    }

}
