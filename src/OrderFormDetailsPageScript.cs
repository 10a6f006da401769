/*
 * Shows the details of one order: the fishery, the times, the payment breakdown and an electronic
 * ticket with a QR code. SetData takes the details and an index for where the page was opened
 * from, toggles buttons, then picks one of three layouts by order type. Each layout fills the
 * shared fields, its own amount block, the sprites and a theme color. Opening the ticket draws the
 * activation code into the texture made in Start and starts a half-second status poll whose
 * replies hide the ticket once it is checked. The cancel dialog posts a delete-or-cancel request,
 * and ClosePage releases the listeners and the texture.
 */
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class OrderFormDetailsPageScript : MonoBehaviour,PageInterface
{
    [Header("公共相关-渔场信息")]
    public GameObject subscriptObj;//预约按钮
    public GameObject deleteOrderButtonObj;//删除订单按钮
    public GameObject evaluationButtonObj;//评价按钮（活动订单）->分享按钮
    public Text ElectronicTicketTypeText;//电子票状态（已完成,未完成）
    public Image fishPondsBackgroundImage;//背景图
    public Text fisheriesNameText;//渔场名称
    public Text fisheriesNameText2;//渔场名称
    public Text fisheriesAddressText;//渔场地址
    public Text TimeText;//活动时间
    public Text amountText;//活动金额
    public Image piao;//票背景
    
    [Header("公共相关-支付信息")]
    public Text orderNumberText;//订单编号
    public Text payWayText;//支付方式
    public Text placeOrderTimeText;//下单时间
    public Text payTimeText;//支付时间

    [Header("活动订单相关")]
    public GameObject amountDetailsHObj;//活动金额
    public Text goodAmountTextH;//商品金额
    public Text platformEnvelopeTextH;//平台红包
    public Text walletAmountTextH;//钱包金额
    public Text actualPayAmountTextH;//实际支付

    [Header("普通订单相关")]
    public GameObject amountDetailsDObj;//普通金额
    public Text goodAmountTextD;//商品金额
    public Text platformEnvelopeTextD;//平台红包
    public Text merchantsRedEnvelopeTextD;//商家红包
    public Text walletAmountTextD;//钱包金额
    public Text actualPayAmountTextD;//实际支付

    [Header("拼团订单相关")]
    public GameObject amountDetailsPObj;//拼团金额
    public Text goodAmountTextP;//商品金额
    public Text platformEnvelopeTextP;//平台红包
    public Text walletAmountTextP;//钱包金额
    public Text startPlayTextP;//拼单快开
    public Text refundAmountTextP;//不退款
    public Text actualPayAmountTextP;//实际支付

    [Header("拼团信息")]
    public GameObject pingTuanformationObj;//拼团信息
    public Text minimumSingularTextP;//最低拼单
    public Text everySingleHelpReductionTextP;//每单立减
    public Text minimumPriceTextP;//最低价
    public Text spellListTotalNumberTextP;//拼单共计

    [Header("电子票相关")]
    public GameObject electronicTicketsObj;//电子票
    public GameObject electronicTicketsInformationObj;//电子票信息
    public Text electronicTicketsUseTimeNYR;//电子票使用时间
    public Text electronicTicketsUseTimeSF;//电子票使用时间
    public RawImage qrCodeImg;
    Texture2D encoded;//二维票
    public GameObject checkInMarkObj;
    /// <summary>
    /// Built only when SetData gets index 2, copied from the details and handed to the comment
    /// page.
    /// </summary>
    OrderVo orderVo;
    /// <summary>
    /// Kept for the ticket, poll and cancel requests, which all read it, so SetData has to run
    /// before any of those buttons work.
    /// </summary>
    OrderDetailsVo orderdetailsVo;
    string ticketActivationCode;
    int checkedReplyCount = -1;
    // Use this for initialization
    void Start()
    {
        AddListener();
        // Made in Start, so createCode can draw only after Start has run. Its 256×256 size also
        // sets the QR resolution.
        encoded = new Texture2D(256, 256);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Two handlers take check-state replies. Both parse the body as an integer where 0 means
    /// checked in: GheckMatchTicket stops the poll and shows a tip, and getTicketCheckStaus hides
    /// the ticket.
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().GheckMatchTicket += GheckMatchTicket;
        HttpEventHandle.getInstance().getTicketCheckStaus += getTicketCheckStaus;
    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GheckMatchTicket -= GheckMatchTicket;
        HttpEventHandle.getInstance().getTicketCheckStaus -= getTicketCheckStaus;
    }

    public void ClosePage()
    {
        RemoveListner();
        // The QR texture made in Start goes with the page.
        Destroy(encoded);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// A 0 shows the checked tip and cancels the half-second poll started by
    /// OpenElectronicTicketsClick. Any other value leaves the poll running.
    /// </summary>
    void GheckMatchTicket(ResponseMsg response)
    {
        int checkState = int.Parse(response.mesgContent);
        if (checkState == 0)
        {
            TipsManagerScript.getInstance().SetTipsTrue("已检票");
            CancelInvoke("getTicketCheckStatus");
        }
    }

    /// <summary>
    /// Index 1 with ticketStatus 0 and payStatus 0 marks the order done and shows the subscribe,
    /// delete and check-in controls. Other index 1 cases show unfinished, and a ticketStatus other
    /// than 0 or 1 changes nothing. Index 2 shows subscribe, share and the mark, and copies the
    /// fields into orderVo with ticketNum 0. Any other index skips both branches. The type switch
    /// then applies a layout, and types outside 1 to 4 get none.
    /// </summary>
    public void SetData(OrderDetailsVo orderDetailsVo, int index)
    {
        orderdetailsVo = orderDetailsVo;
        ticketActivationCode = orderDetailsVo.ticketActivationCode;
        if (index == 1)
        {
            if (orderDetailsVo.ticketStatus == 0)
            {
                if (orderdetailsVo.payStatus == 0)
                {
                    subscriptObj.SetActive(true);
                    deleteOrderButtonObj.SetActive(true);
                    checkInMarkObj.SetActive(true);
                    ElectronicTicketTypeText.text = "已完成";
                }
                else
                {
                    checkInMarkObj.SetActive(false);
                    ElectronicTicketTypeText.text = "未完成";
                }

            }
            else if (orderDetailsVo.ticketStatus == 1)
            {
                checkInMarkObj.SetActive(false);
                ElectronicTicketTypeText.text = "未完成";
            }
        }
        else if (index == 2)
        {
            orderVo = new OrderVo();
            subscriptObj.SetActive(true);
            evaluationButtonObj.SetActive(true);
            checkInMarkObj.SetActive(true);
            orderVo.type = orderDetailsVo.type;
            orderVo.fishFarmId = orderDetailsVo.fishFarmId;
            orderVo.fishFarmName = orderDetailsVo.fishFarmName;
            orderVo.fishFarmAddress = orderDetailsVo.fishFarmAddress;
            orderVo.startTime = orderDetailsVo.startTime;
            orderVo.endTime = orderDetailsVo.endTime;
            orderVo.orderId = orderDetailsVo.orderId;
            orderVo.fee = orderDetailsVo.fee;
            orderVo.ticketNum = 0;
            orderVo.trueFee = orderDetailsVo.trueFee;
        }
        switch (orderDetailsVo.type)
        {
            case 1:
            case 2:
                SetDataH(orderDetailsVo);
                break;
            case 3:
                SetDataD(orderDetailsVo);
                break;
            case 4:
                SetDataP(orderDetailsVo);
                break;
        }
        // Runs after the layout, because every layout fills the pay time; an unpaid order
        // (payStatus 1) has it blanked here.
        if (orderdetailsVo.payStatus == 1)
        {
            payTimeText.text = string.Empty;
        }
    }

    /// <summary>
    /// Activity layout for types 1 and 2. It hides the subscribe button even when SetData has just
    /// shown it, because it runs later. Amounts arrive in hundredths, so a fee of 5000 shows as
    /// 50元, and the discounts carry a leading minus.
    /// </summary>
    public void SetDataH(OrderDetailsVo orderDetailsVo)
    {
        subscriptObj.SetActive(false);
        fishPondsBackgroundImage.sprite = Resources.Load("Image/MySelf/huodong3", typeof(Sprite)) as Sprite;//背景图
        fisheriesNameText.text = orderDetailsVo.fishFarmName;
        fisheriesAddressText.text = orderDetailsVo.fishFarmAddress;
        TimeText.text = "比赛时间：" + TimeToolScript.getTimeStr3(orderDetailsVo.startTime)+ "-"+ TimeToolScript.getTimeStr3(orderDetailsVo.endTime); ;
        amountText.text = "￥" + orderDetailsVo.des;
        orderNumberText.text = orderDetailsVo.orderId;
        payWayText.text = orderDetailsVo.payMethod;
        placeOrderTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.orderTime);
        payTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.payTime);
        amountDetailsHObj.SetActive(true);
        goodAmountTextH.text = ((double)orderDetailsVo.fee / (double)100).ToString() + "元";//商品金额
        platformEnvelopeTextH.text = "-" + ((double)orderdetailsVo.systemRedMoneyFee / (double)100).ToString() + "元";//平台红包
        walletAmountTextH.text = "-" + ((double)orderDetailsVo.selfAmountFee / (double)100).ToString() + "元";//钱包金额
        actualPayAmountTextH.text = ((double)orderDetailsVo.trueFee / (double)100).ToString() + "元";//实际支付
        piao.sprite = Resources.Load("Image/MySelf/huodong2", typeof(Sprite)) as Sprite;
        // Red theme for activity orders, set on the name, second name, time and amount texts.
        fisheriesNameText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
        fisheriesNameText2.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
        TimeText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
        amountText.GetComponent<Text>().color = new Color32(196, 13, 34, 255);
    }

    /// <summary>
    /// Regular ticket layout for type 3. It is the only layout with a merchant red-envelope line,
    /// and it joins the two times with 至 instead of a dash.
    /// </summary>
    public void SetDataD(OrderDetailsVo orderDetailsVo)
    {
        fishPondsBackgroundImage.sprite = Resources.Load("Image/MySelf/yupiao3", typeof(Sprite)) as Sprite;//背景图
        fisheriesNameText.text = orderDetailsVo.fishFarmName;
        fisheriesAddressText.text = orderDetailsVo.fishFarmAddress;
        TimeText.text = "使用时间：" + TimeToolScript.getTimeStr3(orderDetailsVo.startTime) + "至"+ TimeToolScript.getTimeStr3(orderDetailsVo.endTime);
        amountText.text = "￥" + orderDetailsVo.des;
        orderNumberText.text = orderDetailsVo.orderId;
        payWayText.text = orderDetailsVo.payMethod;
        placeOrderTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.orderTime);
        payTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.payTime);
        amountDetailsDObj.SetActive(true);
        goodAmountTextD.text = ((double)orderDetailsVo.fee / (double)100).ToString() + "元";//商品金额
        platformEnvelopeTextD.text = "-" + ((double)orderdetailsVo.systemRedMoneyFee / (double)100).ToString() + "元";//平台红包
        merchantsRedEnvelopeTextD.text = "-" + ((double)orderdetailsVo.fishFarmRedMoneyFee / (double)100).ToString() + "元";//商家红包
        walletAmountTextD.text = "-" + ((double)orderDetailsVo.selfAmountFee / (double)100).ToString() + "元";//钱包金额
        actualPayAmountTextD.text = ((double)orderDetailsVo.trueFee / (double)100).ToString() + "元";//实际支付
        piao.sprite = Resources.Load("Image/MySelf/yupiao2", typeof(Sprite)) as Sprite;
        fisheriesNameText.GetComponent<Text>().color = new Color32(253,56,40, 255);
        fisheriesNameText2.GetComponent<Text>().color = new Color32(253,56,40, 255);
        TimeText.GetComponent<Text>().color = new Color32(253,56,40, 255);
        amountText.GetComponent<Text>().color = new Color32(253,56,40, 255);
    }

    /// <summary>
    /// Group-buy layout for type 4. It shares the basic fields with the other layouts, adds the
    /// refund line and the group rules, and fills the actual payment after the group check.
    /// </summary>
    public void SetDataP(OrderDetailsVo orderDetailsVo)
    {
        fishPondsBackgroundImage.sprite = Resources.Load("Image/MySelf/tuangou3", typeof(Sprite)) as Sprite;
        fisheriesNameText.text = orderDetailsVo.fishFarmName;
        fisheriesAddressText.text = orderDetailsVo.fishFarmAddress;
        TimeText.text = "使用时间：" + TimeToolScript.getTimeStr3(orderDetailsVo.startTime) + "-"+ TimeToolScript.getTimeStr3(orderDetailsVo.endTime);
        amountText.text = "￥" + orderDetailsVo.des;
        orderNumberText.text = orderDetailsVo.orderId;
        payWayText.text = orderDetailsVo.payMethod;
        placeOrderTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.orderTime);
        payTimeText.text = TimeToolScript.getTimeStr(orderDetailsVo.payTime);
        amountDetailsPObj.SetActive(true);
        goodAmountTextP.text = ((double)orderDetailsVo.fee / (double)100).ToString() + "元";//商品金额
        platformEnvelopeTextP.text = "-" + ((double)orderdetailsVo.systemRedMoneyFee / (double)100).ToString() + "元";//平台红包
        walletAmountTextP.text = "-" + ((double)orderDetailsVo.selfAmountFee / (double)100).ToString() + "元";//钱包金额
        piao.sprite = Resources.Load("Image/MySelf/tuangou2", typeof(Sprite)) as Sprite;
        fisheriesNameText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
        fisheriesNameText2.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
        TimeText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
        amountText.GetComponent<Text>().color = new Color32(16, 29, 194, 255);
        // A groupBuyNum of -1 means the group is still forming, so the refund and total fields
        // show a placeholder. Otherwise refundFee and the count appear, for example 12 shows as
        // 12单.
        if (orderDetailsVo.groupBuyNum!=-1)
        {
            refundAmountTextP.text = ((double)orderDetailsVo.refundFee / (double)100).ToString() + "元"; //不退款
            spellListTotalNumberTextP.text = orderDetailsVo.groupBuyNum + "单";//拼单完成
        }
        else
        {
            refundAmountTextP.text = "拼团中"; //不退款
            spellListTotalNumberTextP.text = "拼团中";//拼单完成
        }
        actualPayAmountTextP.text = ((double)orderDetailsVo.trueFee / (double)100).ToString() + "元";//实际支付
        pingTuanformationObj.SetActive(true);//拼团信息
        // The group rules are always shown. An everyCut of 250 shows as 2.5元.
        minimumSingularTextP.text = orderDetailsVo.minGroupBuyNum + "单";//最低拼单
        everySingleHelpReductionTextP.text = ((double)orderDetailsVo.everyCut / (double)100).ToString() + "元";//每单立减
        minimumPriceTextP.text = ((double)orderDetailsVo.minPrice / (double)100).ToString() + "元";//最低价
    }

    /// <summary>
    /// Passes the orderVo that SetData builds for index 2.
    /// </summary>
    public void OpenSendCommentPage()
    {
        GameObject sendCommentPage = PrefabManage.loadPerfab("Prefab/Myself/SendCommentPage");
        sendCommentPage.GetComponent<SendCommentPageScript>().SetData(orderVo);
    }

    /// <summary>
    /// Unpaid orders (payStatus 1) open no ticket. Otherwise the ticket shows both time formats,
    /// draws the code and starts the poll after 0.5 seconds.
    /// </summary>
    public void OpenElectronicTicketsClick()
    {
        if (orderdetailsVo.payStatus == 1)
        {
            return;
        }
      
        electronicTicketsObj.SetActive(true);
        electronicTicketsUseTimeNYR.text = TimeToolScript.getTimeStr3(orderdetailsVo.startTime) +"-"+ TimeToolScript.getTimeStr3(orderdetailsVo.endTime);
        electronicTicketsUseTimeSF.text = TimeToolScript.getTimeStr4(orderdetailsVo.startTime) + "-" + TimeToolScript.getTimeStr4(orderdetailsVo.endTime);
        createCode(ticketActivationCode);
        Invoke("getTicketCheckStatus", 0.5f);
    }

    public void ShutDownElectronicTicketsClick()
    {
        electronicTicketsObj.SetActive(false);
    }

    /// <summary>
    /// Overwrites the whole texture, and Apply uploads the pixels. The array length has to equal
    /// width times height, which Encode takes from the same texture.
    /// </summary>
    void createCode(string DownloadUrl)
    {
        Color32[] c=Encode(DownloadUrl, encoded.width, encoded.height);
        encoded.SetPixels32(c);
        encoded.Apply();
        qrCodeImg.texture = encoded;
    }
    /// <summary>
    /// ZXing QR encoder sized to the texture, so 256×256 gives 65,536 pixels.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,             
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
             }
        };
        return writer.Write(textForEncoding);
    }
    public void backBtnClick()
    {
        ClosePage();
    }

    /// <summary>
    /// Rescheduled before any reply arrives, so one request goes out every 0.5 seconds until
    /// CancelInvoke stops it, as GheckMatchTicket does after a checked reply.
    /// </summary>
    void getTicketCheckStatus()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderdetailsVo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/OrderController/getTicketCheckStatus", form, Api.GET_TICKET_CHECK_STATUS);
        Invoke("getTicketCheckStatus", 0.5f);
    }

    /// <summary>
    /// Confirmation dialog. Only OK sends a request; the cancel callback does nothing.
    /// </summary>
    public void CancelOrdercClick()
    {
        TipsManagerScript.getInstance().loadDialog("取消订单", string.Empty, OkClick, CancleClick);
    }

    /// <summary>
    /// One endpoint both deletes and cancels, and only the order id is sent. This page attaches no
    /// handler for its reply.
    /// </summary>
    void OkClick()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId",orderdetailsVo.orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/OrderController/deleteOrCancleOrder", form, Api.DELETE_OR_CANCLE_ORDER);
    }

    void CancleClick()
    {

    }

    /// <summary>
    /// checkedReplyCount starts at -1, so the checked-in tip appears only on the first such reply. Later replies
    /// only hide the ticket.
    /// </summary>
    void getTicketCheckStaus(ResponseMsg msg)
    {
        int checkState = int.Parse(msg.mesgContent);
        if (checkState == 0)
        {
            // The counter goes from -1 to 0 on the first checked reply.
            checkedReplyCount++;
            // Every checked reply hides the ticket panel, not just the first.
            electronicTicketsObj.SetActive(false);
            if (checkedReplyCount == 0)
            {
                TipsManagerScript.getInstance().SetTipsTrue("已检票");
            }
        }
    }
}
