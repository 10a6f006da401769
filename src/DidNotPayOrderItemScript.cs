/*
 * Fills one unpaid-order row from an OrderVo and keeps that order for the row's buttons. SetData
 * must run before paymentClick or OkClick, because both read the stored orderId. Paying opens the
 * confirm-order page for that id. Cancelling first shows a dialog whose confirm callback posts the
 * id, tagged Api.DELETE_OR_CANCLE_ORDER.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class DidNotPayOrderItemScript : MonoBehaviour {
    public Image piao;
    public Image imageback;//图片背景色
    public Text fisheriesNameOneText;
    public Text fisheriesNameTwoText;
    public Text fisheriesNameTwoText2;
    public Text regionText;
    public Text useTimeText;
    public Text fareAndNumberText;//票价及票数
    public Text actualAmountText;//实际支付金额
    private OrderVo ordervo;
    public Image image;

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="orderVo">参数</param>
    public void SetData(OrderVo orderVo)
    {
        ordervo = orderVo;
        fisheriesNameOneText.text = orderVo.fishFarmName;
        fisheriesNameTwoText.text = orderVo.fishFarmName;
        regionText.text = orderVo.fishFarmAddress;
        useTimeText.text = TimeToolScript.getTimeStr3(orderVo.startTime) + "-" + TimeToolScript.getTimeStr3(orderVo.endTime);
        // Amounts are in cents. fee 2550 with ticketNum 3 gives "￥25/<size=70>3张</size>" because
        // the int cast drops the 0.5, while trueFee 2550 on the next line shows as "￥25.5".
        fareAndNumberText.text = "￥" + (int)(orderVo.fee / 100.0) + "/<size=70>" + orderVo.ticketNum + "张</size>";   
        actualAmountText.text = "￥" + orderVo.trueFee / 100.0;
    }

    public void paymentClick()
    {
        Debug.Log("DidNotPayOrderItemScript");
        //获取确定订单界面
        GameObject conformOrderPage = PrefabManage.loadPerfab("Prefab/Myself/ConfirmOrderPage");
        //初始化界面
        conformOrderPage.GetComponent<ConfirmOrderPageScript>().setOrderId(ordervo.orderId);               
    }
    public void CancelOrdercClick()
    {
        // Confirming runs OkClick, which posts the cancel; dismissing runs the empty CancleClick,
        // so nothing is sent.
        TipsManagerScript.getInstance().loadDialog("取消订单", string.Empty, OkClick, CancleClick);
    }

    private void OkClick()
    {
        WWWForm sendData = new WWWForm();
        sendData.AddField("orderId", ordervo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/OrderController/deleteOrCancleOrder", sendData, Api.DELETE_OR_CANCLE_ORDER);
    }

    private void CancleClick()
    {

    }
}
