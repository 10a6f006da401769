/*
 * Shows the electronic ticket for an order as a QR code and keeps asking the server whether the
 * ticket has been checked. GetQRCode is the entry point. It stores the order id, prints the valid
 * period, and through OpenElectronicTicket creates the texture, fires the refresh events and
 * starts a half-second poll; only then does it draw the activation code. Check replies and share
 * results arrive through handlers attached in Start and removed in ClosePage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using ZXing;
using AssemblyCSharp;

public class OrderElectronicTicketScript : MonoBehaviour,PageInterface
{
    [Header("电子票界面")]
    public Text electronicTicketsUseTimeNYR;//电子票使用时间
    public RawImage qrCodeImg;
    Texture2D encoded;//二维票
    public GameObject shareBtn;
    string orderId;
    // Use this for initialization
    void Start()
    {
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OpenElectronicTicket()
    {
        // The texture is made here and not in Start, so createCode works only after this has run.
        encoded = new Texture2D(256, 256);
        StartCoroutine(refreshData());
        // Starts the poll. getTicketCheckStatus schedules itself again each time, so it keeps
        // running until CancelInvoke stops it.
        Invoke("getTicketCheckStatus", 0.5f);
    }

    void getTicketCheckStatus()
    {
        WWWForm form = new WWWForm();
        form.AddField("orderId", orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/OrderController/getTicketCheckStatus", form, Api.GET_TICKET_CHECK_STATUS);
        // Rescheduled before any reply arrives, so a request goes out every 0.5 seconds whatever
        // the replies say.
        Invoke("getTicketCheckStatus", 0.5f);
    }

    /// <summary>
    /// Fires the pay-status event and then the account refresh, 0.2 seconds apart, and each only if
    /// something listens.
    /// </summary>
    IEnumerator refreshData()
    {
        yield return new WaitForSeconds(0.2f);
        if (CommonEvent.getInstance().orderPayStatusChange != null)
        {
            CommonEvent.getInstance().orderPayStatusChange();
        }
        yield return new WaitForSeconds(0.2f);
        if (CommonEvent.getInstance().refreshAccountInfo != null)
        {
            CommonEvent.getInstance().refreshAccountInfo();
        }
    }

    /// <summary>
    /// The reply body is a bare integer. A 0 means checked in: it shows a tip and stops the poll.
    /// Any other value leaves polling running.
    /// </summary>
    void getTicketCheckStaus(ResponseMsg msg)
    {

        int checkState = int.Parse(msg.mesgContent);
        if (checkState == 0)
        {
            TipsManagerScript.getInstance().SetTipsTrue("已检票");
            CancelInvoke("getTicketCheckStatus");
        }
    }

    void createCode(string DownloadUrl)
    {
        Color32[] c = Encode(DownloadUrl, encoded.width, encoded.height);
        encoded.SetPixels32(c);
        encoded.Apply();
        qrCodeImg.texture = encoded;
    }

    public void AddListener()
    {
        HttpEventHandle.getInstance().getTicketCheckStaus += getTicketCheckStaus;
        HttpEventHandle.getInstance().ShareorderResponse += ShareorderResponse;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().getTicketCheckStaus -= getTicketCheckStaus;
        HttpEventHandle.getInstance().ShareorderResponse -= ShareorderResponse;
    }
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }
    public void backBtnClick()
    {
    }

    /// <summary>
    /// Renders text as a ZXing QR code into a width-by-height pixel array. For the 256×256 texture
    /// that is 65,536 Color32 values, the count SetPixels32 needs.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    public void GetQRCode(ResponseMsg response,PreOrderVo preOrder)
    {
        this.orderId = preOrder.orderId;
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);
        // The QR encodes the activation code from the reply, not the order id.
        string str_ = jsonData["ticketActivationCode"].ToString();
        electronicTicketsUseTimeNYR.text = TimeToolScript.getTimeStr3(preOrder.startTime) +"-"+TimeToolScript.getTimeStr3(preOrder.endTime);
        // This must come before createCode, which draws into the texture this call creates.
        OpenElectronicTicket();
        createCode(str_);
    }

    /// <summary>
    /// Share result. With loginState 1, a success may open a reward popup, and any other outcome
    /// brings the share button back. Any other loginState also brings the button back and raises
    /// notLogged.
    /// </summary>
    void ShareorderResponse(ResponseMsg response)
    {
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(jsonData["loginState"].ToString());
        if (loginState == 1)
        {
            int operationType_ = int.Parse(jsonData["operationType"].ToString());
            // An operationType of 0 is a successful share. Other values show the share button again.
            if (operationType_ == 0)//分享成功
            {
                // Destroy is deferred to the end of the frame, so the lines after ClosePage still
                // run and can open the reward popup.
                ClosePage();
                int redmoneyId_ = int.Parse(jsonData["redmoneyId"].ToString());
                long money_ = long.Parse(jsonData["money"].ToString());
                // A redmoneyId of -1 means no reward, so no popup opens.
                if (redmoneyId_ != -1)
                {
                    GameObject go_ = PrefabManage.loadPerfab("Prefab/MySelf/ShareCoupond");
                    go_.GetComponent<ShareRedScript>().SetUI(money_);
                }
            }
            else
            {
                shareBtn.SetActive(true);
            }
        }
        else
        {
            shareBtn.SetActive(true);
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
        }

    }

    public void shareOrder()
    {
        // Hidden to block repeated shares until the result comes back through ShareorderResponse.
        shareBtn.SetActive(false);
        GlobalData.getInstance().wechatOperate.shareOrder(orderId);
    }


}
