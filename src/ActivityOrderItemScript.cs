/*
 * Fills one order row in an order list from an OrderVo and handles that row's buttons for details,
 * refund and electronic ticket. SetData must run first, because it stores the order that every
 * click handler reads. The details and refund handlers post that order's orderId, and the ticket
 * handler opens a ticket prefab with the same order.
 */
using UnityEngine;
using UnityEngine.UI;


public class ActivityOrderItemScript : MonoBehaviour
{
    public Text useSituationText;
    public Text fisherieNameOneText;
    public Text fisherieNameTwoText;
    public Text fisherieAddressText;
    public Text useTimeText;
    public Text fisherieFareText;
    public Text trueFeeText;
    public GameObject tuiButton;

    /// <summary>
    /// Set by SetData; the click handlers dereference it, so they rely on SetData having run first.
    /// </summary>
    private OrderVo ordervo;

    public void SetData(OrderVo orderVo)
    {
        ordervo = orderVo;
        fisherieNameOneText.text = orderVo.fishFarmName;
        fisherieNameTwoText.text = orderVo.fishFarmName;
        fisherieAddressText.text = orderVo.fishFarmAddress;
        // Start and end times go through the same formatter and are joined with a dash.
        useTimeText.text = "使用时间：" + TimeToolScript.getTimeStr3(orderVo.startTime) + "-" + TimeToolScript.getTimeStr3(orderVo.endTime);

        if (orderVo.useStatus == 0)
        {
            useSituationText.text = "未使用";
        }
        else
        {
            useSituationText.text = "已使用";
        }

        // Money fields are in hundredths: fee 1500 with ticketNum 2 shows as 15/<size=70>2</size>,
        // with the count drawn smaller by rich text; with ticketNum 0 only 15 is shown.
        if (orderVo.ticketNum > 0)
        {
            fisherieFareText.text = (orderVo.fee / 100.0) + "/<size=70>" + orderVo.ticketNum + "</size>";
        }
        else
        {
            fisherieFareText.text = (orderVo.fee / 100.0) + "";
        }

        trueFeeText.text = (orderVo.trueFee / 100.0) + "";
        // Orders of type 4 hide the refund button; SetData never turns it back on.
        if (orderVo.type == 4)
        {
            tuiButton.gameObject.SetActive(false);
        }
    }

    public void GetOrderDetailsClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("msg", ordervo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/OrderController/getOrderDetails", form, Api.GETORDERDETAILS);
    }

    public void refoundTicketClick()
    {
        // A refund needs confirmation: the dialog shows the fee rate from GlobalData, then calls
        // okClick to post the refund or cancleClick, which does nothing.
        TipsManagerScript.getInstance().loadDialog("退票系统将收取" + GlobalData.shouxufeeRate + "%手续费", "", okClick, cancleClick);
    }
    public void okClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", ordervo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/OrderController/refoundTicket", form, Api.REFOUND_ORDER);
    }
    public void cancleClick()
    {

    }

    public void ElectronicTicketClick()
    {
        // A ticketStatus of 0 means the ticket is used, so only a tip is shown; any other value
        // opens the ticket page with this order.
        if(ordervo.ticketStatus == 0)
        {
            TipsManagerScript.getInstance().SetTipsFalse("电子票已使用");
        }else
        {
            GameObject selectElectronicTicket = PrefabManage.loadPerfab("Prefab/Myself/ElectronicTicket");
            ElectronicTicketScript selectElectronicScript = selectElectronicTicket.GetComponent<ElectronicTicketScript>();
            selectElectronicScript.SetData(ordervo);
        }
     
    }
}
