/*
 * Phone-binding page: the user enters an 11-character number, requests a verification code, then
 * submits the number and code together. Requests go out through WWWUtil, and the replies come back
 * through the BindPhoneNum and GetAuthCode handlers. AddListener subscribes those handlers on
 * HttpEventHandle in Start, and RemoveListner unsubscribes them in ClosePage before the object is
 * destroyed. Requesting a code starts a self-rescheduling one-second countdown that keeps the send
 * button disabled until the count reaches zero or the send fails. After a successful bind, the
 * optional bindCalltReturn callback runs and then the page closes.
 */
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
///手机绑定页面
/// </summary>
public class BindCallPhoneScript : MonoBehaviour,PageInterface
{
    public InputField phoneNumInput;
    public InputField yanzhengmaNumInput;
    public Button sendYzm;
    public GameObject countdownObj;
    public Text YzmCuuntDownText;
    /// <summary>
    /// Seconds left on the resend countdown; reset to 30 on every code request.
    /// </summary>
    int countDown = 30;
    //动态绑定返回事件
    public BindCalltReturn bindCalltReturn;
    public delegate void BindCalltReturn();


    void Start()
    {
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().BindPhoneNum += this.BindPhoneNum;
        HttpEventHandle.getInstance().GetAuthCode += this.GetAuthCode;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().BindPhoneNum -= this.BindPhoneNum;
        HttpEventHandle.getInstance().GetAuthCode -= this.GetAuthCode;
    }

    /// <summary>
    /// Handlers are removed before destroying; otherwise HttpEventHandle would keep calling methods
    /// on a destroyed page.
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    //开始动画关闭页面
    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose",true);
    }

    /// <summary>
    /// 绑定手机
    /// </summary>
    public void TrueClick()
    {
        // Only the length is checked, so any 11-character text passes; the code field is sent as
        // typed.
        if(phoneNumInput.text.Length != 11)
        {
            TipsManagerScript.getInstance().SetTipsFalse("请输入正确的手机号!");
            return;
        }

        WWWForm form = new WWWForm();
        form.AddField("phoneNumber", phoneNumInput.text);
        form.AddField("authcode", yanzhengmaNumInput.text);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/UserAccountController/bindPhoneNum", form, Api.BINDPHONENUM);
    }


    private void GetAuthCode(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        // resultType is compared as text; values other than "1" and "2" are ignored.
        switch (json["resultType"].ToString())
        {
            case "1":
                TipsManagerScript.getInstance().SetTipsTrue("验证码发送成功!");
                break;
            // On a failed send the countdown is stopped and hidden, and the button re-enabled.
            case "2":
                TipsManagerScript.getInstance().SetTipsFalse("验证码发送失败!");
                CancelInvoke("sendYzmCountDown");
                countdownObj.SetActive(false);
                YzmCuuntDownText.text = "发送验证码";
                sendYzm.interactable = true;
                break;
        }
    }

    private void BindPhoneNum(ResponseMsg responseMsg)
    {
        JsonData json = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(json["loginState"].ToString());
        // An expired login hands off to the shared notLogged handler and returns before returnType
        // is read.
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }
        switch (json["returnType"].ToString())
        {
            case "0":
                TipsManagerScript.getInstance().SetTipsTrue("绑定成功");
                // The caller's callback runs before ClosePage destroys this page.
                if(bindCalltReturn != null)
                {
                    bindCalltReturn();
                }
                ClosePage();

                break;
            case "1":
                TipsManagerScript.getInstance().SetTipsFalse("验证码错误");
                break;
            case "2":
                if (CommonEvent.getInstance().notLogged != null)
                {
                    CommonEvent.getInstance().notLogged(true);
                }
                break;
            case "3":
                TipsManagerScript.getInstance().SetTipsFalse("已经绑定手机号，不能重复绑定");
                break;
            case "4":
                TipsManagerScript.getInstance().SetTipsFalse("系统错误");
                break;
            case "5":
                
                TipsManagerScript.getInstance().SetTipsFalse("手机号已经使用，不能重复绑定");
                break;
        }
    }


    /// <summary>
    /// Runs once per second through Invoke: it shows the current count, then decrements it.
    /// Starting from 30, it shows 30S down to 0S, which is 31 ticks; at 0 it re-enables the send
    /// button and hides the countdown. CancelInvoke before Invoke keeps at most one tick pending.
    /// </summary>
    private void sendYzmCountDown()
    {
        countdownObj.SetActive(true);
        YzmCuuntDownText.text = countDown+"S";
        if (countDown == 0)
        {
            sendYzm.interactable = true;
            countdownObj.SetActive(false);
            return;
        }
        countDown -= 1;
        CancelInvoke("sendYzmCountDown");
        Invoke("sendYzmCountDown", 1);
    }

    public void yanzhengmaClick()
    {
        // Does nothing when the send button is not assigned.
        if(sendYzm == null)
        {
            return;
        }

        if (phoneNumInput.text.Length != 11)
        {
            TipsManagerScript.getInstance().SetTipsFalse("请输入正确的手机号!");
            return;
        }
        WWWForm form = new WWWForm();
        form.AddField("phoneNumber", phoneNumInput.text);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing-app.example:8082/appServer/controller/CommonController/getAuthCode", form, Api.GETAUTHCODE);
        // The button is disabled and the countdown restarted right after posting, without waiting
        // for the reply; GetAuthCode undoes this if the send fails.
        sendYzm.interactable = false;
        countDown = 30;
        sendYzmCountDown();
    }

    public void backBtnClick() {
        ClosePage();
    }
}
