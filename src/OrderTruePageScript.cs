/*
 * Sends a match sign-up request for an order id and handles the server's JSON reply. The reply
 * arrives through the HttpEventHandle.MatchSignUp event, and Start is empty, so AddListener must
 * be called before matchSignUp. ClosePage unsubscribes before destroying the page. A successful
 * reply with flag 0 opens the order confirmation page with the returned orderId.
 */
using UnityEngine;
using LitJson;
using AssemblyCSharp;

/// <summary>
/// 报名确认页面脚本
/// </summary>
public class OrderTruePageScript : MonoBehaviour, PageInterface
{
    //订单序号
    private string orderNumber;

    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().MatchSignUp += new HttpEventHandle.ServerCallBackEvent(MatchSignUp);
    }

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListner()
    {
        // Removing with a freshly built delegate works because delegates compare equal by target
        // and method.
        HttpEventHandle.getInstance().MatchSignUp -= new HttpEventHandle.ServerCallBackEvent(MatchSignUp);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 活动序号
    /// </summary>
    /// <param name="orderId"></param>
    public void matchSignUp(string orderId)
    {
        WWWForm form = new WWWForm();
        // The order id is sent under the form field name "msg".
        form.AddField("msg",orderId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.app-server.example:8082/syratixServer/controller/MatchController/matchSignUp",form, Api.MATCHSIGNUP);
    }

    /// <summary>
    /// 返回状态码
    /// </summary>
    /// <param name="response"></param>
    private void MatchSignUp(ResponseMsg response)
    {
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(jsonData["loginState"].ToString());
        // loginState 1 means the session is valid; any other value shows the server's errorMsg as
        // a tip.
        if (loginState == 1)
        {
            int flag = int.Parse(jsonData["flag"].ToString());
            if (flag == 0)
            {
                Debug.Log("OrderTruePageScript");
                string orderId = jsonData["orderId"].ToString();
                //显示确认订单页面
                GameObject confirmOrderPage = PrefabManage.loadPerfab("Prefab/Myself/ConfirmOrderPage");
                confirmOrderPage.GetComponent<ConfirmOrderPageScript>().setOrderId(orderId);
            }
            // Flag 5 shows the "not started" tip; flags other than 0 and 5 get no reaction.
            if (flag == 5)
            {
                TipsManagerScript.getInstance().SetTipsFalse("活动未开始");
            }
            
        }
        else
        {
            string errMsg = jsonData["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errMsg);
        }
    }

    /// <summary>
    /// 退出按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
