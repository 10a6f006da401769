/*
 * Shows the paged list of group activities and refreshes it from pull gestures on a scroll view.
 * OnEnable subscribes to the list reply and the scroll events, then reloads page 1. Pulling up
 * reloads page 1, pulling down asks for the next page, and GetMatvhByPage rebuilds or appends item
 * rows from each reply. The content object holds the item rows after one non-item first child,
 * with downMoreObj kept last. A WeChat pay path is also here: preOrderResponse reads a pre-order
 * reply and hands its fields to the Java layer, and ReturnWechatPay receives the result back.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class Home_ActivityScript : MonoBehaviour, PageInterface
{
    public GameObject upMoreObj;
    public GameObject downMoreObj;

    public GameObject content;

    public ScrollRectRef scrollRect;
    public GameObject nodataObj;

    /// <summary>
    /// Page number of the last request, starting at 1; GetMatvhByPage overwrites it with the page
    /// the server reports.
    /// </summary>
    private int currentPage = 1;


    /// <summary>
    /// Java-side object that ShowWeChatPay calls into; it must refer to an object exposing
    /// openWechatPay before a payment starts.
    /// </summary>
    public static AndroidJavaObject activity;
    
    //微信预订单ID
    private string wechatPreOrderId = string.Empty;
    //微信开放平台审核通过的应用APPID
    private string openid = "YOUR_WECHAT_APP_ID";
    //微信支付分配的商户号
    private string mch_id = "YOUR_WECHAT_MCH_ID";
    //微信返回的支付交易会话ID
    private string noncestr = string.Empty;
    //时间戳
    private string timestamp = string.Empty;
    //签名
    private string wxSign = string.Empty;
    
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //在启用时调用
    private void OnEnable()
    {
        // Listeners are attached before the first request is sent, so its reply reaches
        // GetMatvhByPage.
        AddListener();
        UpdateAll();
    }

    //在禁用时调用
    private void OnDisable()
    {
        // Detaching on disable keeps a hidden page from handling list replies or scroll events.
        RemoveListner();
    }

    public void AddListener()
    {
        HttpEventHandle.getInstance().GetMatvhByPage += GetMatvhByPage;

        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetMatvhByPage -= GetMatvhByPage;
        
        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }

    public void ClosePage()
    {
    }

    public void CreateActivityClick()
    {
        GameObject obj=PrefabManage.loadPerfab(LoadPefabPath.CREATEACTIVITY_PATH);
    }

    public void UpdateAll()
    {
        // Resets to page 1; the placeholder stays hidden until a reply shows that the list is
        // empty.
        nodataObj.SetActive(false);
        currentPage = 1;
        RequestActivityList(currentPage);
    }

    public void UpdateNextPage()
    {
        // The counter moves ahead before the reply arrives; GetMatvhByPage later sets it to the
        // page the server actually returned.
        currentPage++;
        RequestActivityList(currentPage);
    }

    public void ShowMoreObj(int type,bool flag, string str)
    {
        // Type 1 drives the top indicator and type 2 the bottom one; other values only reach the
        // waiting check below.
        if (type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }
        else if (type == 2)
        {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }

        if (flag)
        {
            // Only one waiting overlay is created: if an object named Wating(Clone) already
            // exists, nothing more is loaded.
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab(LoadPefabPath.WATING_PATH);
        }
    }

    public void RequestActivityList(int index)
    {
        WWWForm parms = new WWWForm();
        // The page number is the only field sent, under the key msg.
        parms.AddField("msg", index);
        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.GET_MATCH, parms, (int)HttpRequestType.GetMatch);
    }


    /// <summary>
    ///  获取到拼局列表
    /// </summary>
    private void GetMatvhByPage(ResponseMsg response)
    {
        // LitJson reads the reply to pull out pageVo, and JsonUtility then converts that part into
        // MatchPageVo.
        LitJson.JsonData responseInfo = LitJson.JsonMapper.ToObject(response.mesgContent);
        MatchPageVo pageVo = JsonUtility.FromJson<MatchPageVo>(responseInfo["pageVo"].ToJson());

        // A page-1 reply refreshes the rows already on screen; any later page is appended below
        // them.
        if (pageVo.currentPage == 1)
        {
            // An empty first page removes every ActivityItemScript row, leaves the non-item
            // children, and shows the no-data placeholder.
            if (pageVo.matchBases == null || pageVo.matchBases.Count == 0)
            {
                foreach (Transform childTransform in content.transform)
                {
                    if (childTransform.GetComponent<ActivityItemScript>())
                    {
                        GameObject.Destroy(childTransform.gameObject);
                    }
                }
                nodataObj.SetActive(true);
            }

            if (pageVo.matchBases != null)
            {
                Debug.Log("matchPageVo.matchBases.Count======" + pageVo.matchBases.Count);

                Debug.Log("content.transform.childCount======" + content.transform.childCount);
                //判断是不是第一条数据加载
                if (content.transform.childCount > 2)
                {
                    // More than two children means item rows already exist, so they are reused in
                    // place; entry i lives at child i+1 because child 0 is not an item.
                    int childCount = content.transform.childCount;
                    // Surplus rows are removed when the new page is shorter. For example, with 5
                    // rows (childCount 7) and 3 entries, 3 < 5, so the loop runs i = 4 and 5 and
                    // destroys the 4th and 5th rows, keeping children 1 to 3 for the new data.
                    if (pageVo.matchBases.Count < content.transform.childCount - 2)
                    {
                        for (int i = pageVo.matchBases.Count + 1; i < childCount - 1; i++)
                        {
                            GameObject.Destroy(content.transform.GetChild(i).gameObject);
                        }
                    }

                    for (int i = 0; i < pageVo.matchBases.Count; i++)
                    {
                        // Entries beyond the existing rows get new item rows; entries that fit are
                        // written into the existing row at i+1.
                        if (i >= content.transform.childCount - 2)
                        {
                            GameObject itemObj = PrefabManage.loadPerfab(LoadPefabPath.ACTIVITY_ITEM_PATH, content);
                            itemObj.GetComponent<ActivityItemScript>().activityInformationAssignment(pageVo.matchBases[i]);
                        }
                        else
                        {
                            // A row is left untouched when == reports that it already holds this
                            // entry.
                            if (pageVo.matchBases[i] ==
                                content.transform.GetChild(i + 1).GetComponent<ActivityItemScript>().matchBase)
                            {
                                continue;
                            }

                            content.transform.GetChild(i + 1).GetComponent<ActivityItemScript>().SetData(pageVo.matchBases[i]);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < pageVo.matchBases.Count; i++)
                    {
                        GameObject itemObj = PrefabManage.loadPerfab(LoadPefabPath.ACTIVITY_ITEM_PATH, content);
                        itemObj.GetComponent<ActivityItemScript>().activityInformationAssignment(pageVo.matchBases[i]);
                    }
                }


                // New rows are added at the end, so downMoreObj is moved back to last place and
                // the layout is rebuilt immediately.
                downMoreObj.transform.SetAsLastSibling();
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            }
        }
        // Later pages only append rows; an empty or missing list adds nothing.
        if (pageVo.currentPage != 1)
        {
            if (pageVo.matchBases != null)
            {
                for (int i = 0; i < pageVo.matchBases.Count; i++)
                {
                    GameObject itemObj = PrefabManage.loadPerfab(LoadPefabPath.ACTIVITY_ITEM_PATH, content);
                    itemObj.GetComponent<ActivityItemScript>().activityInformationAssignment(pageVo.matchBases[i]);
                }

                downMoreObj.transform.SetAsLastSibling();
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            }
        }

        // The end-of-list tip appears when the local counter has run past the total on a page
        // beyond 1. For example, with totalPage 3, a pull-down raised currentPage to 4 and the
        // reply reports page 3; the tip shows and the counter goes back to 3, so the next pull
        // asks for page 4 again.
        if (currentPage > pageVo.totalPage && pageVo.currentPage > 1)
        {
            TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
        }

        currentPage = pageVo.currentPage;
    }
    
    private void preOrderResponse(ResponseMsg responseMsg)
    {
        LitJson.JsonData responseInfo = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        // Replies are checked in order: an expired login raises notLogged(true) and stops, a
        // failed flag shows a tip and stops, and only then is the payment need read.
        if (int.Parse(responseInfo["loginState"].ToString()) == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }

            return;
        }

        if (int.Parse(responseInfo["flag"].ToString()) != GlobalData.OPERATE_SUCCSE)
        {
            TipsManagerScript.getInstance().SetTipsFalse("提交预订单信息失败");
            return;
        }

        // When no online payment is needed, the activity is reported as created. Otherwise the
        // WeChat fields are read only if the reply carries wechatPreOrderInfo, and a reply with
        // neither does nothing.
        if (int.Parse(responseInfo["needOpenPayUtil"].ToString()) == GlobalData.NOT_NEED_LINE_PAY)
        {
            TipsManagerScript.getInstance().SetTipsTrue("创建活动成功");
        }
        //如果需要调转第三方支付
        else if (responseInfo.Keys.Contains("wechatPreOrderInfo"))
        {
            wechatPreOrderId = responseInfo["wechatPreOrderInfo"]["prepayid"].ToString();

            timestamp = responseInfo["wechatPreOrderInfo"]["dateStamp"].ToString();
            wxSign = responseInfo["wechatPreOrderInfo"]["sign"].ToString();
            noncestr = responseInfo["wechatPreOrderInfo"]["nonceStr"].ToString();
            ShowWeChatPay(openid, mch_id, wechatPreOrderId, noncestr, timestamp, wxSign);
        }
    }

    /// <summary>
    /// 从Java层获取到支付结果返回到Unity
    /// </summary>
    /// <param name="result"></param>
    public void ReturnWechatPay(string result)
    {
        // The Java side sends the state as a numeric string. A non-numeric string makes int.Parse
        // throw, and values outside the known states fall to default. Each state is only logged.
        PayResultState state = (PayResultState) int.Parse(result);

        switch (state)
        {
            case PayResultState.Succeed:
                Debug.Log("支付成功");
                break;
            case PayResultState.Fail:
                Debug.Log("支付失败");
                break;
            case PayResultState.Cancel:
                Debug.Log("取消支付");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 调用微信支付
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="partnerId"></param>
    /// <param name="prepayId"></param>
    /// <param name="nonceStr"></param>
    /// <param name="timeStamp"></param>
    /// <param name="sign"></param>
    private void ShowWeChatPay(string appId, string partnerId, string prepayId, string nonceStr, string timeStamp,
        string sign)
    {
        // The pay parameters are packed into a string map and go to Java as one JSON string
        // argument.
        Dictionary<string, string> dataMap = new Dictionary<string, string>();
        dataMap["appid"] = "YOUR_WECHAT_APP_ID";
        dataMap["mch_id"] = partnerId;
        dataMap["prepay_id"] = prepayId;
        dataMap["nonce_str"] = nonceStr;
        dataMap["timestamp"] = timeStamp;
        dataMap["wxSign"] = sign;
        string data = JsonMapper.ToJson(dataMap);

        // AndroidJavaObject.Call invokes the Java method openWechatPay on activity with that JSON.
        activity.Call("openWechatPay", data);
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
