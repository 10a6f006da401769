/*
 * Confirm-order page for a fishing-farm order. It loads a pre-order by id, shows the farm, price
 * and coupons, lets the user pick one platform and one merchant coupon, then submits the order.
 * The order either completes directly or starts payment through the Android activity. setOrderId
 * posts the request, and GetPreOrderInfo passes the parsed PreOrderVo to SetData, which resets
 * coupon choices and styles the page by orderType. sureClick sends the chosen coupon ids, the
 * wallet toggle and the IP fetched in Start; preOrderResponse then either calls PaySuccessful or
 * opens payment, whose result comes back to ReturnWechatPay as a string. After success, GetQRCode
 * requests the ticket code and opens the electronic ticket page. All HTTP replies arrive through
 * handlers subscribed in AddListener and removed by ClosePage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;


/*
*渔场确认订单
*
*/
public class ConfirmOrderPageScript : MonoBehaviour, PageInterface
{
    [Header("渔场信息")]
    public Image backgroundImage;
    //渔场名称
    public Text fisheriesNameText;
    public Text fisheriesNameText2;
    //渔场地址
    public Text fisheriesAddressText;
    //渔场时间
    public Text useYourTime;
    //渔场票价
    public Text fisheriesFares;
    public Image piao;

    [Header("订单信息和红包使用")]
    //订单号
    public Text orderNoText;
    //平台红包
    public Text platformRedEnvelopeText;
    //商家红包
    public GameObject merchantsRedEnvelopeObj;
    public Text merchantsRedEnvelopeText;
    //应付金额
    public Text amountPayableText;

    [Header("选择支付方式")]
    //钱包余额
    public Toggle userLeftAmountToggle;
    public Text walletBalanceText;
    //垂钓券
    public GameObject butTheObj;
    public GameObject warningObj;
    public Text butTheText;

    [Header("拼团信息")]
    //拼团信息
    public GameObject spellGroupInformationObj;
    //最少单数
    public Text minimumSingularText;
    //每单助减
    public Text everySingleHelpReduceText;
    //最低价格
    public Text lowestPriceText;
    //已拼单数
    public Text spellListTotalNumber;

    [Header("按键")]
    public GameObject makeSureOrderButObj;
    public GameObject spellGroupButtonObj;

    [Header("红包界面相关")]
    public GameObject redEnvelopeInterfaceObj;
    //红包滑动内容器
    public GameObject redEnvelopelnterfaceContent;
    //红包界面的标题
    public Text redEnvelopeTitleText;

    //平台红包价格，用作后面计算使用
    private double platformRedEnvelopeMoney = 0;
    //商家红包价格，用作后面计算使用
    private double merchantsRedEnvelopeMoney = 0;
    //平台红包id
    private int platformRedEnvelopeId;
    //平台红包关联了用户表的id
    private int redMonryUserId;
    //商家红包id
    private int merchantsRedEnvelopeId;
    //支付类型
    private string payMethod;

    /// <summary>
    /// Current Android activity, fetched in Start and called by ShowWeChatPay; being static, it is
    /// shared by every instance of this page.
    /// </summary>
    public static AndroidJavaObject activity;

    /// <summary>
    /// Id given to setOrderId; kept apart from orderId, which GetQRCode stores.
    /// </summary>
    string orderid;

    /*实例话类对象*/
    private PreOrderVo preOrder = new PreOrderVo();
    //微信预订单id
    private string wechatPreOrderId = string.Empty;
    //微信支付的appid
    string openid = "YOUR_WECHAT_APP_ID";
    //微信支付的商户id
    string mch_id = "YOUR_WECHAT_MCH_ID";
    string noncestr = string.Empty;
    string timestamp = string.Empty;
    string wxSign = string.Empty;

    string orderId = string.Empty;
    /// <summary>
    /// Filled by GetIpAddrResponse; sureClick sends it as it is, so it is still empty if the IP
    /// reply has not arrived.
    /// </summary>
    string userIp = string.Empty;

    void Start()
    {
        // Renames this GameObject to a fixed name so it can be found by name; ReturnWechatPay
        // takes its result as a string, which is the form in which messages addressed to a named
        // object arrive.
        name = "AndroidManager";
        AddListener();
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");


        // Started here so the IP can arrive before sureClick needs it.
        Getip();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //设置界面数据
    /*
    *渔场插线
    */
    public void setOrderId(string orderId)
    {
        orderid = orderId;
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/OrderController/getPreOrderInfo", form, Api.GETPREORDERINFO);
    }


    public void SetData(PreOrderVo preOrderVo)
    {
        // Coupon money is reset to 0 and the ids to -1, which clears any earlier choice; -1 is
        // what sureClick sends when no coupon is picked. The payment method defaults to wxPay.
        preOrder = preOrderVo;
        platformRedEnvelopeMoney = 0;
        merchantsRedEnvelopeMoney = 0;
        platformRedEnvelopeId = -1;
        redMonryUserId = -1;
        merchantsRedEnvelopeId = -1;
        payMethod = "wxPay";
        fisheriesNameText.text = preOrderVo.fishFarmName;
        fisheriesAddressText.text = preOrderVo.fishFarmAddr;
        fisheriesFares.text = preOrderVo.des;
        orderNoText.text = preOrderVo.orderId;
        
        platformRedEnvelopeText.text = "可使用 " + preOrder.systemRedMoneyPros.Count + " 张";
        amountPayableText.text = "￥" + preOrderVo.totalFee / 100.0;

        // The balance is shown in whole units, because the int cast drops any fraction.
        walletBalanceText.text = "(" + (int)(preOrderVo.amount / 100) + ")";

        makeSureOrderButObj.SetActive(true);
        // orderType picks the look: types 1 and 2 share one style, type 3 also enables merchant
        // coupons and shows a start-to-end range, and type 4 shows group-buy figures. Any other
        // value keeps the prefab defaults.
        switch (preOrderVo.orderType)
        {
            //趣垂钓乙单
            case 1:
            case 2:
                backgroundImage.sprite = Resources.Load<Sprite>("Image/MySelf/huodong3");
                useYourTime.text = TimeToolScript.getTimeStr3(preOrderVo.startTime);
                fisheriesNameText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                fisheriesNameText2.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                useYourTime.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                fisheriesFares.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
                piao.sprite = Resources.Load<Sprite>("Image/MySelf/huodong2");
                butTheObj.SetActive(true);
                butTheText.text = "渔乐汇垂钓服务";
                break;
            //渔场乙单
            case 3:
                backgroundImage.sprite = Resources.Load<Sprite>("Image/MySelf/yupiao3");
                //保留时 保留时间-下个时间
                useYourTime.text = TimeToolScript.getTimeStr3(preOrderVo.startTime) + "至" + TimeToolScript.getTimeStr3(preOrderVo.endTime);
                merchantsRedEnvelopeObj.SetActive(true);
                merchantsRedEnvelopeText.text = "可使用 " + preOrder.fishFarmRedMoneyBaseList.Count + " 张";
                fisheriesNameText.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                fisheriesNameText2.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                useYourTime.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                fisheriesFares.GetComponent<Text>().color = new Color32(253, 56, 40, 255);
                piao.sprite = Resources.Load<Sprite>("Image/MySelf/yupiao2");
                butTheObj.SetActive(true);
                butTheText.text = "渔乐汇垂钓服务";
                break;
            case 4:
                backgroundImage.sprite = Resources.Load<Sprite>("Image/MySelf/tuangou3");
                spellGroupInformationObj.SetActive(true);
                useYourTime.text = TimeToolScript.getTimeStr3(preOrderVo.startTime);
                //拼团信息
                minimumSingularText.text = preOrderVo.fishFarmGroupBuy.minGroupBuyNum + "单";
                // Group-buy amounts are in hundredths: everyCut 250 shows as 2.5元.
                everySingleHelpReduceText.text = preOrderVo.fishFarmGroupBuy.everyCut / 100.0 + "元";
                lowestPriceText.text = preOrderVo.fishFarmGroupBuy.minPrice / 100.0 + "元";
                spellListTotalNumber.text = preOrderVo.fishFarmGroupBuy.orderCount + "单";
                fisheriesNameText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                fisheriesNameText2.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                useYourTime.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                fisheriesFares.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
                piao.sprite = Resources.Load<Sprite>("Image/MySelf/tuangou2");
                break;
        }

        // On Android, a warning appears when DetermineWhetherAPP finds no matching installed
        // package.
        if(Application.platform == RuntimePlatform.Android)
        {
            if(!DetermineWhetherAPP())
            {
                warningObj.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 点平台红包进来后继续执行其他动作
    /// </summary>
    public void PlatformRedEnvelopeClick()
    {
        redEnvelopeTitleText.text = "平台红包";
        redEnvelopeInterfaceObj.SetActive(true);
        // Platform coupons wrap their base data; only redMoneyBase is passed on, with type 1
        // marking them as platform coupons for GetRedEnvelopeID.
        List<RedMoneyBaseVo> redMoneyBaseVoLists = new List<RedMoneyBaseVo>();
        for (int x = 0; x < preOrder.systemRedMoneyPros.Count;x++)
        {
            redMoneyBaseVoLists.Add(preOrder.systemRedMoneyPros[x].redMoneyBase);
        }
        RedEnvelopeSetData(redMoneyBaseVoLists, 1);
    }

    public void MerchantsRedEnvelopeClick()
    {
        redEnvelopeTitleText.text = "商家红包";
        redEnvelopeInterfaceObj.SetActive(true);
        RedEnvelopeSetData(preOrder.fishFarmRedMoneyBaseList, 2);
    }

    /// <summary>
    /// 选择红包的关闭按钮响应
    /// </summary>
    public void ShutDownRedEnvelopeInterfaceClick()
    {
        redEnvelopeInterfaceObj.SetActive(false);
        // Each item's GetRedEnvelopeID subscription is removed before the item is destroyed, so no
        // handler on this page stays attached to discarded items.
        foreach (Transform child in redEnvelopelnterfaceContent.transform)
        {
            child.GetComponent<UseCoupondItemScript>().GetRedEnvelopeID -= this.GetRedEnvelopeID;
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    ///选择红包界面添加
    /// </summary>
    /// <param name="redMoneyBaseVos"></param>
    public void RedEnvelopeSetData(List<RedMoneyBaseVo> redMoneyBaseVos, int redmoneyType)
    {
        if (redMoneyBaseVos != null)
        {
            for (int x = 0; x < redMoneyBaseVos.Count; x++)
            {
                // Each coupon item is created under the scroll content and subscribed to
                // GetRedEnvelopeID; when the item is selected, it reports its id, type and amount
                // back here.
                GameObject usecouponItem = PrefabManage.loadPerfab("Prefab/Home/UseCoupondItem", redEnvelopelnterfaceContent);
                usecouponItem.GetComponent<UseCoupondItemScript>().SetData(redMoneyBaseVos[x], redmoneyType);
                usecouponItem.GetComponent<UseCoupondItemScript>().GetRedEnvelopeID += this.GetRedEnvelopeID;
            }
        }

    }

    /// <summary>
    /// 获取子控件红包的id
    /// </summary>
    /// <param name="id"></param>
    void GetRedEnvelopeID(int id,int type,long money)
    {
        // The list is closed first, which destroys every item, including the one that raised this
        // call.
        ShutDownRedEnvelopeInterfaceClick();
        switch(type)
        {
            //平台红包
            case 1:
                // Amounts arrive in hundredths, and the platform text keeps fractions: money 1550
                // shows -15.5元.
                platformRedEnvelopeText.text = "-" + (money * 1.0 / 100) + "元";
                platformRedEnvelopeMoney = money / 100.0;
                platformRedEnvelopeId = id;
                // Finds the user-coupon link id of the chosen platform coupon. If the id appears
                // more than once, the last match wins; with no match, the previous value stays.
                for(int x = 0;x < preOrder.systemRedMoneyPros.Count;x++)
                {
                    if(preOrder.systemRedMoneyPros[x].redMoneyBase.id == id)
                    {
                        redMonryUserId = preOrder.systemRedMoneyPros[x].redMonryUserId;
                    }
                }
                break;
            case 2:
                // Here money / 100 is integer division of a long, so 1550 shows -15元 while
                // merchantsRedEnvelopeMoney holds 15.5.
                merchantsRedEnvelopeText.text = "-"+ (int)(money / 100) + "元";
                merchantsRedEnvelopeMoney = money / 100.0;
                merchantsRedEnvelopeId = id;
                break;
        }

        // The payable amount is recomputed from the total with both current choices, so a new pick
        // replaces the earlier one of its type. Example: totalFee 2000 with 5.0 platform and 3.0
        // merchant gives 12元; when the coupons exceed the total, 0元 is shown.
        double totalMoney = (preOrder.totalFee / 100.0) - platformRedEnvelopeMoney - merchantsRedEnvelopeMoney;
        if (totalMoney < 0)
        {
            amountPayableText.text = "0元";
        }
        else
        {
            amountPayableText.text = (preOrder.totalFee / 100.0) - platformRedEnvelopeMoney - merchantsRedEnvelopeMoney + "元";
        }
        ShutDownRedEnvelopeInterfaceClick();
    }
    //获取用户Ip地址
    void Getip()
    {
        WWWForm form = new WWWForm();
        form.AddField("00", "");
        // Passes the numeric code 8001 rather than an Api constant; GetIpAddrResponse reads the ip
        // field from the reply.
        WWWUtil.getInstance().HttpsPostAsyn("https://api.ip138.com/ipv4/?oid=YOUR_IP138_OID&mid=YOUR_IP138_MID&token=YOUR_IP138_TOKEN", form, 8001);
    }
    /// <summary>
    /// 确定下订单响应
    /// </summary>
    public void sureClick()
    {
        Debug.Log("userIp===="+userIp);
        WWWForm form = new WWWForm();
        form.AddField("orderId", preOrder.orderId);
        // Coupons not picked send -1, as set by SetData; userLeftAmount sends the toggle state as
        // the text of a bool.
        form.AddField("systemRedMoneyId", platformRedEnvelopeId);
        form.AddField("redMoneyUserId", redMonryUserId);
        form.AddField("fishFarmRedMoneyId", merchantsRedEnvelopeId);
        form.AddField("userLeftAmount", userLeftAmountToggle.isOn+"");
        form.AddField("payMethod", payMethod);
        form.AddField("ip", userIp);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/OrderController/prePayOrder", form, 4009);
    }

    /*
*提交订单返回
*/
    void preOrderResponse(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);

        int loginState = int.Parse(json["loginState"].ToString());

        // A loginState of 0 is treated as logged out and handed to the shared notLogged handler.
        if (loginState == 0)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }

        // A nonzero flag means the order was not paid now: 100 shows an expiry tip, and any other
        // value tells the user the order is waiting for payment.
        if (int.Parse(json["flag"].ToString()) != 0)
        {
            if(int.Parse(json["flag"].ToString()) == 100)
            {
                TipsManagerScript.getInstance().SetTipsFalse("订单已过期");
            }else
            {
                TipsManagerScript.getInstance().SetTipsFalse("订单已提交,请到待支付订单去支付");
            }
        }
        else
        {
            //如果不需要三方支付
            if (int.Parse(json["needOpenPayUtil"].ToString()) == 0)
            {
                TipsManagerScript.getInstance().SetTipsTrue("支付成功");
               
                int orderType = int.Parse(json["orderType"].ToString());
                string orderId = json["orderId"].ToString();
                PaySuccessful(orderId);
            }
            else
            {
                //支付三方            
                if (json.Keys.Contains("wechatPreOrderInfo"))
                {
                    wechatPreOrderId = json["wechatPreOrderInfo"]["prepayid"].ToString();
                    timestamp = json["wechatPreOrderInfo"]["dateStamp"].ToString();
                    wxSign = json["wechatPreOrderInfo"]["sign"].ToString();
                    noncestr = json["wechatPreOrderInfo"]["nonceStr"].ToString();
                    ShowWeChatPay(openid, mch_id, wechatPreOrderId, noncestr, timestamp, wxSign);
                }
            }
        }
    }

    /// <summary>
    /// The result arrives as a numeric string cast to PayResultState. Success goes on to
    /// PaySuccessful, failure and cancel close the page, and other values do nothing; int.Parse
    /// throws on non-numeric text.
    /// </summary>
    public void ReturnWechatPay(string result)
    {
        Debug.LogError("ReturnWechatPay======="+result);
        switch ((PayResultState)int.Parse(result))
        {
            case PayResultState.Succeed:
                Debug.Log("支付成功");
                TipsManagerScript.getInstance().SetTipsTrue("支付成功");
                PaySuccessful(preOrder.orderId);
                break;
            case PayResultState.Fail:
                Debug.Log("支付失败");
                TipsManagerScript.getInstance().SetTipsTrue("支付失败");
                ClosePage();
                break;
            case PayResultState.Cancel:
                Debug.Log("取消支付");
                TipsManagerScript.getInstance().SetTipsTrue("取消支付");
                ClosePage();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 支付成功后的操作
    /// </summary>
    private void PaySuccessful(string orderId)
    {
        // Types 2, 3 and 4 fetch the ticket code; type 1 ends here.
        switch (preOrder.orderType)
        {
            case 1:
                break;
            case 2:
            //渔场
            case 3:
            case 4:
                Debug.Log("orderId======="+orderId);
                GetQRCode(orderId);
                break;
        }
    }

    /// <summary>
    /// 获取券码
    /// </summary>
    /// <param name="orderId"></param>
    void GetQRCode(string orderId)
    {
        // This overload, which takes an order id, sends the request; the overload taking
        // ResponseMsg handles the reply.
        this.orderId = orderId;
        WWWForm form = new WWWForm();
        form.AddField("orderId",orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/OrderController/getQRCode", form, Api.GET_QRCODE);
        Debug.Log("orderId2===="+orderId);
    }

    /// <summary>
    /// 展示电子票
    /// </summary>
    /// <param name="response"></param>
    void GetQRCode(ResponseMsg response)
    {
        Debug.Log("获取二维码返回");
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        // An empty ticketActivationCode sends the request again through PaySuccessful, repeating
        // until a code comes back for types 2 to 4. Otherwise the ticket page receives the raw
        // reply and the pre-order, and this page closes.
        if (json["ticketActivationCode"].ToString().Trim() == string.Empty)
        {
            Debug.Log("ticketActivationCode" + json["ticketActivationCode"].ToString().Trim());
            PaySuccessful(preOrder.orderId);
        }
        else
        {
            Debug.Log("OrderElectronicTicket=======");
            GameObject OrderElectronicTicket = PrefabManage.loadPerfab("Prefab/Myself/OrderElectronicTicket");
            OrderElectronicTicketScript orderElectronicTicketScript = OrderElectronicTicket.GetComponent<OrderElectronicTicketScript>();
            orderElectronicTicketScript.GetQRCode(response, preOrder);
            ClosePage();
        }
    }

    private void GetIpAddrResponse(ResponseMsg response)
    {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        userIp = json["ip"].ToString();
        Debug.LogError("userIp==" + userIp);
    }

    /// <summary>
    /// 微信预支付
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="partnerId"></param>
    /// <param name="prepayId"></param>
    /// <param name="nonceStr"></param>
    /// <param name="timeStamp"></param>
    /// <param name="sign"></param>
    private void ShowWeChatPay(string appId, string partnerId, string prepayId, string nonceStr, string timeStamp, string sign)
    {
        // Builds the JSON that the activity's openWechatPay method receives; appid takes the
        // openid field, and mch_id comes from the partnerId argument.
        Dictionary<string, string> requestDic = new Dictionary<string, string>();
        requestDic["appid"] = openid;
        requestDic["mch_id"] = partnerId;
        requestDic["prepay_id"] = prepayId;
        requestDic["nonce_str"] = nonceStr;
        requestDic["timestamp"] = timeStamp;
        requestDic["wxSign"] = sign;

        string requestStr = JsonMapper.ToJson(requestDic);
        activity.Call("openWechatPay", requestStr);
    }

    /// <summary>
    /// 获取预支付订单详情
    /// </summary>
    /// <param name="response"></param>
    private void GetPreOrderInfo(ResponseMsg response)
    {
        JsonData json = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(json["loginState"].ToString());
        // A loginState of 1 means logged in; any other value goes to notLogged.
        if (loginState == 1)
        {
            if (json["preOrderVo"].ToJson() != null)
            {
                // LitJson re-serialises the nested object to text so that JsonUtility can map it
                // into PreOrderVo.
                PreOrderVo preOrderVo = JsonUtility.FromJson<PreOrderVo>(json["preOrderVo"].ToJson());             
                SetData(preOrderVo);
            }
            else
            {
                TipsManagerScript.getInstance().SetTipsFalse("orderId不正确");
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

    public void AddListener()
    {
        HttpEventHandle.getInstance().preOrderResponse += this.preOrderResponse;
        HttpEventHandle.getInstance().GetPreOrderInfo += this.GetPreOrderInfo;
        HttpEventHandle.getInstance().GetQRCode += this.GetQRCode;
        HttpEventHandle.getInstance().GetIpAddrResponse += this.GetIpAddrResponse;
    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().preOrderResponse -= this.preOrderResponse;
        HttpEventHandle.getInstance().GetPreOrderInfo -= this.GetPreOrderInfo;
        HttpEventHandle.getInstance().GetQRCode -= this.GetQRCode;
        HttpEventHandle.getInstance().GetIpAddrResponse -= this.GetIpAddrResponse;
    }

    /// <summary>
    /// Unsubscribes before destroying so that HttpEventHandle cannot call back into a destroyed
    /// page; closing the coupon list also unhooks its items.
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        ShutDownRedEnvelopeInterfaceClick();
        Destroy(this.gameObject);        
    }

    /// <summary>
    /// Also destroys an object named CommitOrderPage(Clone) if one exists, which is the name Unity
    /// gives an instantiated copy of a prefab.
    /// </summary>
    public void ClosePage2()
    {
        RemoveListner();
        ShutDownRedEnvelopeInterfaceClick();
        if (GameObject.Find("CommitOrderPage(Clone)") != null)
        {
            Destroy(GameObject.Find("CommitOrderPage(Clone)").gameObject);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Lists installed packages through the Android PackageManager and returns true as soon as one
    /// is named com.tencent.mm; it logs each index it checks.
    /// </summary>
    bool DetermineWhetherAPP()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
        //获得当前应用程序中的包  
        AndroidJavaObject packageList = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        //int flag为0时不能获取所有应用信息 为128时获取所有应用信息  
        int packageListSize = packageList.Call<int>("size")/*获得应用程序个数*/;
        for (int i = 0; i < packageListSize; i++)
        {
            //打印程序中包名下标 测试验证  
            Debug.Log(i);
            AndroidJavaObject packageInfo = packageList.Call<AndroidJavaObject>("get", i);
            string packageName = packageInfo.Get<string>("packageName");
            if (packageName.CompareTo("com.tencent.mm") == 0) {
                return true;
            }

        }
        return false;

    }

    public void backBtnClick() {
        ClosePage();
    }
}
