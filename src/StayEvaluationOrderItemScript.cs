/*
 * Shows one order awaiting a review and opens its comment or details page. SetData stores the
 * order and fills the texts. OrderInfoClick asks the server for details, and the list page's
 * GetOrderDetailsMy handles the reply. OpenSendCommentPage creates the comment page for this
 * order.
 */
using UnityEngine;
using UnityEngine.UI;


using LitJson;

public class StayEvaluationOrderItemScript : MonoBehaviour
{
    public Image backgroundImage;
    public Image piao;
    public Text fisherieNameOneText;				//钓场名称
    public Text fisherieNameTwoText;				//钓场名称
    public Text fisherieNameTwoText2;				//钓场名称
    public Text fisherieAddressText;				//钓场地址
    public Text useTimeText;						//使用时间
    public Text fisherieFareText;					//钓场单票单价

    public Image image;

    private OrderVo ordervo;



    void Start () {
		
	}
	void Update () {
		
	}

    public void SetData(OrderVo orderVo)
    {
        ordervo = orderVo;
        fisherieNameOneText.text = orderVo.fishFarmName;
        fisherieNameTwoText.text = orderVo.fishFarmName;
        fisherieAddressText.text = orderVo.fishFarmAddress;
        useTimeText.text = TimeToolScript.getTimeStr3(orderVo.startTime) + "--" + TimeToolScript.getTimeStr3(orderVo.endTime);
        if (orderVo.ticketNum > 0)
        {
            // fee is in hundredths, so fee 1500 with ticketNum 3 gives 15元/<size=70>3张</size>. A
            // ticketNum of 0 or less shows only 15元.
            fisherieFareText.text = (orderVo.fee / 100.0) + "元/<size=70>" + orderVo.ticketNum + "张</size>";
        }
        else
        {
            fisherieFareText.text = orderVo.fee / 100.0 + "元";
        }
	}


    //点击订单详情获取详情
    #region

   //订单详情获取
   public void OrderInfoClick()
   {
       WWWForm post = new WWWForm();
       // The order id goes in the msg field. The reply arrives through the GetOrderDetails event,
       // not here.
       post.AddField("msg", ordervo.orderId);
       WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing.example:8082/appServer/controller/OrderController/getOrderDetails", post, (int)Const.MessageID.GetOrderDetails);
   }

	public void OpenSendCommentPage()
	{
		GameObject go=PrefabManage.loadPerfab("Prefab/Myself/SendCommentPage");
		// SetData is called at once because the comment page needs the order before its send
		// button can be used.
		go.GetComponent<SendCommentPageScript>().SetData(ordervo);
	}
    #endregion
}
