/*
 * Fills one order row from an OrderVo and handles its buttons. SetData sets the names, address,
 * time, prices and a status label. The status decides whether the refund and electronic-ticket
 * buttons show, and type 4 then restyles the row. The click handlers post requests through
 * WWWUtil, and their replies come back through HttpEventHandle events keyed by message id rather
 * than here. Refunds go through a confirmation dialog first, and the electronic ticket opens in
 * its own prefab.
 */
using UnityEngine;
using UnityEngine.UI;


using LitJson;

public class ShopOrderItemScript : MonoBehaviour
{

    public Image bgImage;

    public Image PIAO, imageback;

    public Text useSituationText;

    public Text fisherieNameOneText;				//钓场名称
    public Text fisherieNameTwoText;				//钓场名称
    public Text fisherieNameTwoText2;				//钓场名称
    public Text fisherieAddressText;				//钓场地址
    public Text useTimeText;						//使用时间
    public Text fisherieFareText;					//钓场单票单价
    public Text trueFeeText;						//实际支价格
    public Button tuikuanBtn;                    //退款
    public Button dianzipiaoBtn;                //电子票

    /// <summary>
    /// Kept by SetData for the click handlers, which read orderId and ticketStatus from it.
    /// </summary>
    private OrderVo OrderVo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //设置钓场信息
    public void SetData(OrderVo orderVo)
    {
        if (orderVo != null)
        {
            this.OrderVo = orderVo;
            fisherieNameOneText.text = orderVo.fishFarmName;
            fisherieNameTwoText.text = orderVo.fishFarmName;
            fisherieAddressText.text = orderVo.fishFarmAddress;
            // Both buttons start hidden so that only status 1 shows them. Status 3 sets no label
            // and leaves the prefab text as it is.
            tuikuanBtn.gameObject.SetActive(false);                  //起始都不显示
            dianzipiaoBtn.gameObject.SetActive(false);
            switch (orderVo.status)
            {
                case 0:
                    useSituationText.text = "未支付";
                    break;
                case 1:
                    tuikuanBtn.gameObject.SetActive(true);                     //已支付
                    dianzipiaoBtn.gameObject.SetActive(true);
                    // For a paid order, useStatus 0 reads as unused and any other value as used.
                    if (orderVo.useStatus == 0)
                    {
                        useSituationText.text = "未使用";
                    }
                    else
                    {
                        useSituationText.text = "已使用";
                    }
                    break;
                case 2:
                    useSituationText.text = "已退款";
                    break;
                case 3:
                    break;
                case 4:
                    useSituationText.text = "订单已过期";
                    break;
                case 5:
                    useSituationText.text = "已检票";
                    break;
                case 6:
                    useSituationText.text = "已评价";
                    break;
            }
            useTimeText.text = "使用时间：" + TimeToolScript.getTimeStr3(orderVo.startTime) + "至" + TimeToolScript.getTimeStr3(orderVo.endTime);
            if (orderVo.ticketNum > 0)
            {
                // fee is in hundredths, and the ticket count is drawn smaller with a rich-text
                // size tag. For example, fee 3000 and ticketNum 2 give 30元/<size=70>2张</size>.
                fisherieFareText.text = (orderVo.fee / 100.0) + "元/<size=70>" + orderVo.ticketNum + "张</size>";
            }
            else
            {
                fisherieFareText.text = orderVo.fee / 100.0 + "元";
            }
            // The actual paid amount comes from trueFee, separate from the list fee, and is also
            // in hundredths.
            trueFeeText.text = (orderVo.trueFee / 100.0) + "元";
        }
        else
        {
            // A null order removes the row. The return keeps the type check below from reading a
            // null order.
            Destroy(this.gameObject);
            return;
        }
        // This runs after the status switch, so type 4 hides the refund button even for a paid
        // order. fisherieNameTwoText2 is only recoloured here and gets no text.
        if (orderVo.type == 4)
        {
            bgImage.sprite = Resources.Load<Sprite>("Image/MySelf/tuangou3");
            PIAO.sprite = Resources.Load<Sprite>("Image/MySelf/pintuan1");
            imageback.sprite = Resources.Load<Sprite>("Image/MySelf/1");

            fisherieFareText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
            useTimeText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
            fisherieNameTwoText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
            fisherieNameTwoText2.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
            tuikuanBtn.gameObject.SetActive(false);
        }
    }


    //-------点击事件
    #region

    //点击订单详情获取详情
    //订单详情获取
    public void OrderInfoClick()
    {
        WWWForm post = new WWWForm();
        post.AddField("msg", OrderVo.orderId);
        // The reply comes through the shared GetOrderDetails event.
        // StayEvaluationOrderFormPageScript is one subscriber and opens the details page from it.
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing.example:8082/appServer/controller/OrderController/getOrderDetails", post, (int)Const.MessageID.GetOrderDetails);
    }

    //退款
    public void refoundTicketClick()
    {
        Debug.Log("GlobalData.shouxufeeRate:" + GlobalData.shouxufeeRate);
        // The refund request is sent only from okClick, after the user accepts the dialog that
        // shows the fee rate. Cancelling does nothing.
        TipsManagerScript.getInstance().loadDialog("退票系统将收取" + GlobalData.shouxufeeRate + "%手续费", "", okClick, cancleClick);
    }
    public void okClick()
    {
        WWWForm post = new WWWForm();
        post.AddField("orderId", OrderVo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing.example:8082/appServer/controller/OrderController/refoundTicket", post, (int)Const.MessageID.RefoundTicket);
    }
    public void cancleClick()
    {

    }

    public void ElectronicTicketClick()
    {
        // A ticketStatus of 0 shows a used-ticket tip. Any other value loads the ElectronicTicket
        // prefab and hands it this order.
        if (OrderVo.ticketStatus == 0)
        {
            TipsManagerScript.getInstance().SetTipsFalse("电子票已使用");
            return;
        }
        GameObject go = PrefabManage.loadPerfab("Prefab/Myself/ElectronicTicket");
        go.GetComponent<ElectronicTicketScript>().SetData(OrderVo);
    }


    #endregion
}
