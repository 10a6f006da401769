/*
 * Fills one row of the all-orders list from an OrderVo and keeps that order for the details
 * button. SetData first styles the row by order type unless the status is 5 or 6. It then writes
 * the names, a status label looked up in orderTypeStr, the address, the time range, and cent
 * prices divided by 100. OrderInfoClick posts the stored orderId to the order-details endpoint,
 * tagged Api.GETORDERDETAILS.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class MyAllOrderItemScript : MonoBehaviour {
   public Image piao;
    public Text useSituationText;
    public Text fisheriesNameOneText;
    public Text fisheriesNameTwoText;
    public Text fisheriesNameTwoText2;
    public Text regionText;
    public Text useTimeText;
    public Text fareAndNumberText;//票价及票数
    public Text actualAmountText;//实际支付金额
    public GameObject spellGroupInformationObj;
    public Text initialPaymentAmountText;//初始支付金额
    public Text refundAmountText;
    public Image image;
    private OrderVo ordervo;

    /// <summary>
    /// Indexed directly by orderVo.status, so status must run from 0 to 6. Any other value throws
    /// IndexOutOfRangeException in SetData after the farm names are set but before the region, time
    /// and prices.
    /// </summary>
    private string[] orderTypeStr = { "未支付", "支付成功", "退款", "支付中", "订单失效", "已经检票", "订单已经评价" };

    void Start()
	{
		
	}
	
	void Update()
	{
		
	}

    public void SetData(OrderVo orderVo)
    {
        // A null order is ignored: no text is touched, and ordervo keeps whatever order was set
        // before.
        if(orderVo!=null)
        {
            ordervo = orderVo;
            // Statuses 5 and 6 skip styling, as do types other than 2, 3 and 4, so those rows keep
            // whatever sprites and colours they already have.
            if (orderVo.status != 5 && orderVo.status != 6)
            {
                switch (orderVo.type)
                {
                    case 2://1 为体验券 2为活动券  用来做判断资源是否是体验券还是活动券
                        piao.sprite = Resources.Load<Sprite>("Image/MySelf/huodong2");
                        image.sprite = Resources.Load<Sprite>("Image/MySelf/huodong1");
                        fareAndNumberText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                        useTimeText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                        fisheriesNameTwoText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                        fisheriesNameTwoText2.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                        break;
                    case 3:
                        piao.sprite = Resources.Load<Sprite>("Image/MySelf/yupiao2");
                        image.sprite = Resources.Load<Sprite>("Image/MySelf/yuchang1");
                        fareAndNumberText.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                        useTimeText.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                        fisheriesNameTwoText.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                        fisheriesNameTwoText2.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                        break;
                    case 4://1 为体验券 2为活动券 3 为预约券 4拼团券
                        piao.sprite = Resources.Load<Sprite>("Image/MySelf/tuangou2");
                        image.sprite = Resources.Load<Sprite>("Image/MySelf/pintuan1");
                        fareAndNumberText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                        useTimeText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                        fisheriesNameTwoText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                        fisheriesNameTwoText2.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                        // The type-4 branch is the only one that shows spellGroupInformationObj.
                        spellGroupInformationObj.SetActive(true);
                        break;
                }
            }
            fisheriesNameOneText.text = orderVo.fishFarmName;
            fisheriesNameTwoText.text = orderVo.fishFarmName;
            useSituationText.text = orderTypeStr[orderVo.status];
            regionText.text = orderVo.fishFarmAddress;
            useTimeText.text = "使用时间：" + TimeToolScript.getTimeStr3(orderVo.startTime) + "-" + TimeToolScript.getTimeStr3(orderVo.endTime);
            // fee 2550 with 3 tickets gives "￥25元/<size=70>3张</size>" because the int cast drops
            // the fraction, and the size tag draws the count at another font size. trueFee 2550 on
            // the next line shows as "￥25.5".
            fareAndNumberText.text = "￥" + (int)(orderVo.fee / 100.0) + "元/<size=70>" + orderVo.ticketNum + "张</size>";
            actualAmountText.text = "￥" + orderVo.trueFee / 100.0;
        }
    }

    //查看订单详情按钮
    public void OrderInfoClick()
    {
        WWWForm sendData = new WWWForm();
        // The order id goes in the form field named msg. SetData must have stored an order first,
        // because ordervo is read here.
        sendData.AddField("msg", ordervo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/OrderController/getOrderDetails", sendData, Api.GETORDERDETAILS);
    }
}
