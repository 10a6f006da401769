/*
 * Shows the amount due for an order and pays it, handing off to WeChat Pay through Android native
 * code when the server asks for it. Start captures the current Android activity, subscribes to
 * three server replies and requests the device's public IP. setOrderId then requests the pre-order
 * amounts. sureClick posts the payment request with the stored orderId and IP. preOrderResponse
 * then reports a failure, closes the page when no payment app is needed, or passes the signed
 * prepay data to ShowWeChatPay. ReturnWechatPay takes the payment outcome as a numeric string and
 * closes the page for the three known results.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPreOderInfoScript : MonoBehaviour
{
    public Text totalFeeText;
    public Text selfLeftAmountText;
    public Toggle useSelfAmountToggle;

    string orderId;

    /// <summary>
    /// Static, so each Start overwrites it; ShowWeChatPay calls into whichever activity was
    /// captured last.
    /// </summary>
    public static AndroidJavaObject activity;
    /// <summary>
    /// These prepay fields are filled by preOrderResponse and passed on to ShowWeChatPay.
    /// </summary>
    string wechatPreOrderId = string.Empty;
    string openid = "YOUR_WECHAT_APP_ID";
    string mch_id = "YOUR_WECHAT_MCH_ID";
    string noncestr = string.Empty;
    string timestamp = string.Empty;
    string wxSign = string.Empty;

    /// <summary>
    /// Stays empty until GetIpAddrResponse arrives; sureClick sends whatever value it holds at
    /// click time.
    /// </summary>
    string userIp = string.Empty;


    // Use this for initialization
    void Start()
    {
        // Gives the GameObject a fixed name. UnitySendMessage from native code reaches Unity
        // objects by name.
        base.name = "AndroidManager";
        // AndroidJavaClass works only in an Android player; currentActivity is the running
        // UnityPlayer activity.
        AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = cls.GetStatic<AndroidJavaObject>("currentActivity");

        AddListener();
        Getip();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //添加监听
    public void AddListener()
    {
        HttpEventHandle.getInstance().GetPreOrderInfo += GetPreOrderInfo;
        HttpEventHandle.getInstance().preOrderResponse += preOrderResponse;
        HttpEventHandle.getInstance().GetIpAddrResponse += GetIpAddrResponse;
    }

    //移除监听
    public void removeListener()
    {
        HttpEventHandle.getInstance().GetPreOrderInfo -= GetPreOrderInfo;
        HttpEventHandle.getInstance().preOrderResponse -= preOrderResponse;
        HttpEventHandle.getInstance().GetIpAddrResponse -= GetIpAddrResponse;
    }

    //关闭页面
    public void closePage()
    {
        // Listeners are removed before destruction so the shared HttpEventHandle no longer calls
        // into this page.
        removeListener();
        Destroy(gameObject);
    }

    public void setOrderId(string orderId)
    {
        this.orderId = orderId;
        // Each new order id triggers a fresh amount request.
        getOrderPreInfo();
    }

    /// <summary>
    /// 获取订单预信息
    /// </summary>
    public void getOrderPreInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderId);

        WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/OrderController/getPreOrderInfo", form, Api.GETPREORDERINFO);

    }

    private void GetPreOrderInfo(ResponseMsg responseMsg)
    {
        Debug.Log("活动");
        JsonData jd = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(jd["loginState"].ToString());

        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
            return;
        }
        PreOrderVo preOrder = JsonUtility.FromJson<PreOrderVo>(jd["preOrderVo"].ToJson());

        // Amounts are in hundredths: an amount of 1250 shows as (12.5元) and a totalFee of 9900 as
        // ￥99.
        selfLeftAmountText.text = "(" + (preOrder.amount / 100.00) + "元)";
        totalFeeText.text = "￥" + (preOrder.totalFee / 100.00);
    }

    public void sureClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderId);

        //红钻ID
        form.AddField("systemRedMoneyId", -1);
        // Both red-money ids are sent as -1 on every payment.
        form.AddField("fishFarmRedMoneyId", -1);

        // A bool joined with an empty string gives True or False.
        form.AddField("userLeftAmount", useSelfAmountToggle.isOn + string.Empty);
        form.AddField("payMethod", "wxPay");
        form.AddField("ip", userIp);
        // The reply is tagged 4009 rather than with an Api constant.
        WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/OrderController/prePayOrder", form, 4009);

    }


    private void preOrderResponse(ResponseMsg responseMsg)
    {
        JsonData jd = JsonMapper.ToObject(responseMsg.mesgContent);

        int loginState = int.Parse(jd["loginState"].ToString());

        if (loginState == 0)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
            return;
        }
        int flag = int.Parse(jd["flag"].ToString());


        #region 业务判断
        // Any non-zero flag is a failure. 100 gets its own message, every other value a general
        // one, and the page stays open.
        if (flag != 0)
        {

            //订单已失效
            if (flag == 100)
            {
                TipsManagerScript.getInstance().SetTipsFalse("订单已失效");
            }
            else
            {
                TipsManagerScript.getInstance().SetTipsFalse("提交预订单信息失败");
            }
            return;
        }


        int needOpenPayUtil = int.Parse(jd["needOpenPayUtil"].ToString());


        // needOpenPayUtil 0 means no payment app is launched: success is shown and the page closes
        // at once.
        if (needOpenPayUtil == 0)
        {
            TipsManagerScript.getInstance().SetTipsTrue("支付成功");

            int orderType = int.Parse(jd["orderType"].ToString());

            string orderID = jd["orderId"].ToString();

            closePage();


            return;
        }

        #endregion

        #region 拉取支付插件
        #region 微信支付
        // Without wechatPreOrderInfo the method ends with no message and the page stays open.
        if (jd.Keys.Contains("wechatPreOrderInfo"))
        {
            wechatPreOrderId = jd["wechatPreOrderInfo"]["prepayid"].ToString();

            timestamp = jd["wechatPreOrderInfo"]["dateStamp"].ToString();

            wxSign = jd["wechatPreOrderInfo"]["sign"].ToString();

            noncestr = jd["wechatPreOrderInfo"]["nonceStr"].ToString();

            ShowWeChatPay(openid, mch_id, wechatPreOrderId, noncestr, timestamp, wxSign);
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// 支付返回结果
    /// </summary>
    /// <param name="result"></param>
    public void ReturnWechatPay(string result)
    {
        // int.Parse throws on a non-numeric result, and a number outside the three handled states
        // leaves the page open.
        switch ((PayResultState)int.Parse(result))
        {
            case PayResultState.Succeed:
                Debug.Log("支付成功");
                closePage();
                break;
            case PayResultState.Fail:
                TipsManagerScript.getInstance().SetTipsFalse("支付失败");
                closePage();
                break;
            case PayResultState.Cancel:
                TipsManagerScript.getInstance().SetTipsFalse("取消支付");
                closePage();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 拉取微信支付
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="partnerId"></param>
    /// <param name="prepayId"></param>
    /// <param name="nonceStr"></param>
    /// <param name="timeStamp"></param>
    /// <param name="sign"></param>
    private void ShowWeChatPay(string appId, string partnerId,
        string prepayId, string nonceStr, string timeStamp, string sign)
    {
        Dictionary<string, string> keyValue = new Dictionary<string, string>();
        // appid is fixed in the map and the other keys come from the arguments. JsonMapper turns
        // the map into one JSON object string for the native call.
        keyValue["appid"] = "YOUR_WECHAT_APP_ID";
        keyValue["mch_id"] = partnerId;
        keyValue["prepay_id"] = prepayId;
        keyValue["nonce_str"] = nonceStr;
        keyValue["timestamp"] = timeStamp;
        keyValue["wxSign"] = sign;
        string paramJsonStr = JsonMapper.ToJson(keyValue);
        //调用Android原生，打开微信支付
        activity.Call("openWechatPay", paramJsonStr);
    }

    /// <summary>
    /// 获取Ip地址接口
    /// </summary>
    /// <param name="response"></param>
    void GetIpAddrResponse(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);

        // Only the ip field of the lookup reply is kept.
        userIp = jd["ip"].ToString();

        Debug.LogError("userIp==" + userIp);
    }

    //获取IP 
    void Getip()
    {
        WWWForm form = new WWWForm();
        form.AddField("00", string.Empty);

        // The lookup is tagged 8001, and its reply fills userIp in GetIpAddrResponse.
        WWWUtil.getInstance().HttpsPostAsyn("https://api.ip138.com/ipv4/?oid=YOUR_IP138_OID&mid=YOUR_IP138_MID&token=YOUR_IP138_TOKEN", form, 8001);
    }

    /// <summary>
    /// 取消创建活动
    /// </summary>
    public void cancelCreateActivity()
    {
        // Confirming closes the page and so removes its listeners; cancelling does nothing.
        TipsManagerScript.getInstance().loadDialog("确认取消创建活动",
          string.Empty, new DialogPanelScript.ButtonOnClick(trueExitClick), new DialogPanelScript.ButtonOnClick(cancelExitClick));
    }

    public void trueExitClick()
    {
        closePage();
    }

    public void cancelExitClick()
    {

    }
}
