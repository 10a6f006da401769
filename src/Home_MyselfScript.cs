/*
 * Drives the personal page: it shows the user's nickname, balance, red-packet counts,
 * phone-binding state, ID and head icon, opens the sub-pages reached from it, and posts account,
 * withdrawal-record, nickname and logout requests. Replies arrive as HttpEventHandle events that
 * AddListener subscribes in OnEnable and RemoveListner drops in OnDisable, and each handler reads
 * loginState first and branches on it. On a failed state the handlers either call
 * CommonEvent.notLogged(true) or reset the view to its logged-out look. isLoggedIn, set by
 * SetLoginData and cleared on logout or a failed refresh, decides whether enabling the page
 * refreshes the account, and scrollRect's UpUpdateEvent starts that same refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 个人界面
/// </summary>
///
public enum PayResultState
{
    /// <summary>
    /// Members take the implicit values 0, 1 and 2, which the auth result handler below relies on
    /// when it casts the parsed result string to this enum.
    /// </summary>
    Succeed,     //成功返回success
    Fail,        //失败返回fail
    Cancel       //取消返回cancel
}
public class Home_MyselfScript : MonoBehaviour
{
    public Image night, night2;//日夜间模式
    public Text nicKNameText;//昵称  
    public Text NoLoginText;//没有登录状态提示文本  
    public Text amountText;//金额
    public Text fishFarnRedPackNumText;
    public Text systemRedPackNumText;
    public Text bindCallTypeText;
    /// <summary>
    /// Gates BindCallPhoneClick: while true, the bind page is not opened.
    /// </summary>
    private bool bindCallType;//是否绑定了呼叫手机 
    public RawImage headIconImage;
    /// <summary>
    /// Stays empty until SetLoginData stores a path, so Start only begins the icon download when a
    /// path was set before it ran.
    /// </summary>
    private string headIconPath = string.Empty;

    /// <summary>
    /// Checked in OnEnable so that re-showing the page refreshes the account only after a login was
    /// recorded. It is cleared by logout and by failed refresh or nickname replies.
    /// </summary>
    private bool isLoggedIn = false;
    public Text uuid;//ID号

    public static AndroidJavaObject activity = null;
    /// <summary>
    /// Holds the nickname panel from Nickname until a successful ModificationResponse closes it and
    /// clears the reference.
    /// </summary>
    private GameObject nickpanel;

    //键盘
    public GameObject upMoreObj;
    public GameObject content;//滚动视图的视图
    public ScrollRectRef scrollRect;
    /// <summary>
    /// Every += here has a matching -= in RemoveListner. OnEnable and OnDisable call the pair, so
    /// re-enabling the page does not subscribe the handlers twice and handle each reply twice.
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().UserWithdrawalGetUserAccountInfoOne += UserWithdrawalGetUserAccountInfo;
        HttpEventHandle.getInstance().UserWithdrawalGetUserAccountInfoNew += UserWithdrawalGetUserAccountInfoNew;
        HttpEventHandle.getInstance().GetWithdrawalRecord += GetWithdrawalRecord;
        //修改个人信息返回
        HttpEventHandle.getInstance().GetUserAccountInfo += GetUserAccountInfo;
        HttpEventHandle.getInstance().QuiteLogin += QuiteLogin;
        HttpEventHandle.getInstance().ModificationResponse += ModificationResponse;
        //监听事件
        CommonEvent.getInstance().refreshAccountInfo += UserWithdrawalNew;

        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.UpUpdateEvent += UpdateAll;
    }

    public void ClosePage()
    {

    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().UserWithdrawalGetUserAccountInfoOne -= UserWithdrawalGetUserAccountInfo;
        HttpEventHandle.getInstance().UserWithdrawalGetUserAccountInfoNew -= UserWithdrawalGetUserAccountInfoNew;
        HttpEventHandle.getInstance().GetWithdrawalRecord -= GetWithdrawalRecord;
        //修改个人信息返回
        HttpEventHandle.getInstance().GetUserAccountInfo -= GetUserAccountInfo;
        HttpEventHandle.getInstance().QuiteLogin -= QuiteLogin;
        HttpEventHandle.getInstance().ModificationResponse -= ModificationResponse;
        //监听事件
        CommonEvent.getInstance().refreshAccountInfo -= UserWithdrawalNew;

        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }
    public void UpdateAll()
    {
        UserWithdrawalNew();
    }
    public void ShowMoreObj(int type, bool flag, string str)
    {
        // Only type 1 is handled, and any other type is ignored. flag shows or hides upMoreObj,
        // and str goes to the first Text found under it.
        if (type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }
    }
    //================================================

    private void OnEnable()
    {
        AddListener();
        if (isLoggedIn)
        {
            UpdateAll();
        }
    }

    void Start()
    {
        name = "Login";
        if (headIconPath != string.Empty)
        {
            CacheImage.getInstance().DownLoad(this, headIconPath, headIconImage);
        }
        //日间模式
        if (LocalDataStorage.getLocalStringdata("NightModel") != string.Empty && LocalDataStorage.getLocalStringdata("NightModel") == "1")
        {
            night2.gameObject.SetActive(true);
        }
        else
        {
            // Any stored value other than "1", including none, is overwritten with "0" and the day
            // image is shown; only "1" shows night2.
            LocalDataStorage.saveLocalStringData("NightModel", 0 + "");
            night.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void simulationLoginRequest()
    {
    }

    public void WechatLogin()
    {
        GlobalData.getInstance().wechatOperate.login();
    }

    public void Nickname()
    {
        nickpanel = PrefabManage.loadPerfab("Prefab/Myself/Nicknamemodification");
        // The panel starts with the nickname currently shown, and nickpanel keeps it for
        // ModificationResponse to close.
        nickpanel.GetComponent<Nicknamemodification>().nickname.text = nicKNameText.text;     
    }
    public void ReturnWechatAuth(string result)
    {
        Debug.Log("result==" + result.ToString());

        // result must be an integer string. "0", "1" and "2" map to Succeed, Fail and Cancel, a
        // non-integer throws FormatException, and other integers match no case and do nothing.
        switch ((PayResultState)int.Parse(result))
        {
            case PayResultState.Succeed:
                // On success, notLogged listeners receive false; the null check skips the call
                // when nothing is subscribed.
                if(CommonEvent.getInstance().notLogged!=null)
                {
                    CommonEvent.getInstance().notLogged(false);
                }
              
                Debug.Log("登录成功");
                break;
            case PayResultState.Fail:
                Debug.Log("登录失败");
                break;
            case PayResultState.Cancel:
                Debug.Log("取消支付");
                break;
        }
    }


    public void SetLoginData(string nickName, string headIconPath, string amount, int fishFarnRedPackNum, int systemRedPackNum, bool phoneNumType,string loginTypeFlag)
    {
        NoLoginText.gameObject.SetActive(false);
        nicKNameText.text = nickName;
        // amount is a cent string and keeps its fraction, so "2550" shows as 25.5, as a refresh
        // shows it. A non-integer string throws before the later fields are set.
        amountText.text = int.Parse(amount) / 100.0 + "";
        fishFarnRedPackNumText.text = fishFarnRedPackNum + "";
        systemRedPackNumText.text = systemRedPackNum + "";
        bindCallType = phoneNumType;
        bindCallTypeText.text = (bindCallType) ? "已绑定" : "未绑定";
       
        isLoggedIn = true;
        this.headIconPath = headIconPath;
        // An exception from starting the icon download is swallowed, so the texts and login state
        // set above stay in place.
        try
        {
            CacheImage.getInstance().DownLoad(this, headIconPath, headIconImage);
        }
        catch(System.Exception )
        {

        }
    }

    private void OnDisable()
    {
        RemoveListner();
    }

    //绑定电话按钮
    public void BindCallPhoneClick()
    {
        // An already bound phone makes the button do nothing. Otherwise the bind page opens and
        // bindCalltReturn is subscribed to its success callback.
        if (!bindCallType)
        {
            GameObject bindCallPhonePage = PrefabManage.loadPerfab("Prefab/Myself/BindCallPhonePage");
            bindCallPhonePage.GetComponent<BindCallPhoneScript>().bindCalltReturn += bindCalltReturn;
        }
    }

    //绑定成功返回
    private void bindCalltReturn()
    {
        // Run by the bind page on success; it updates the flag and label directly, with no request
        // sent.
        bindCallType = true;
        bindCallTypeText.text = "已绑定";
    }
    //我的提现记录
    public void GetWithdrawalRecordClick()
    {
        WWWForm sendData = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/UserAccountController/getWithdrawalRecord", sendData, Api.GETWITHDRAWALRECORD);
    }

    private void GetWithdrawalRecord(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int stutesState = int.Parse(jd["loginState"].ToString());
        // Only loginState 1 opens the record page; any other state asks for a login through
        // notLogged(true) when it has a subscriber.
        if (stutesState == 1)
        {
            // JsonUtility cannot read a top-level array, so the list is wrapped into an object and
            // mapped by name onto ResponseVo's field called list. For example, [{...},{...}]
            // becomes { "list": [{...},{...}] }.
            string jsonString = "{ \"list\": " + jd["withdrawalRecordList"].ToJson() + "}";
            ResponseVo<WithdrawalRecordVo> vo = JsonUtility.FromJson<ResponseVo<WithdrawalRecordVo>>(jsonString);
            //用户提现记录
            GameObject userWithdrawal = PrefabManage.loadPerfab("Prefab/Myself/MyWithdrawalRecord");
            //初始化用户提现记录
            userWithdrawal.GetComponent<MyWithdrawalRecordScript>().GenerateWithdrawalRecord(vo);
        }
        else
        {
            //登出提示
            if(CommonEvent.getInstance().notLogged!=null)
            {
                //弹出登录窗口
                CommonEvent.getInstance().notLogged(true);
            }
        }
    }


    /// <summary>
    /// 我的提现按钮点击
    /// </summary>
    public void UserWithdrawalClick()
    {
        WWWForm sendData = new WWWForm();
        // This is the same endpoint and empty form as UserWithdrawalNew; only the Api tag passed
        // differs.
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/UserAccountController/getUserAccountInfo", sendData, Api.USERWITHDRAWALGETUSERACCOUNTINFOONE);
    }
    private void UserWithdrawalGetUserAccountInfo(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int stutesState = int.Parse(jd["loginState"].ToString());
        if (stutesState == 1)
        {
            // userAccount is re-serialized with ToJson so JsonUtility can map it onto UserBaseVo,
            // and the withdrawal page is then built and given that account.
            UserBaseVo userBaseVo = JsonUtility.FromJson<UserBaseVo>(jd["userAccount"].ToJson());
            //用户提现界面
            GameObject userWithdrawal = PrefabManage.loadPerfab("Prefab/Myself/MyWithdrawal");
            //初始化页面
            userWithdrawal.GetComponent<MyWithdrawalScript>().SetMyInformation(userBaseVo);
        }
        else
        {
            //登出提示
            if (CommonEvent.getInstance().notLogged != null)
            {
                //弹出登录窗口
                CommonEvent.getInstance().notLogged(true);
            }
        }
    }

    /// <summary>
    /// 我的订单
    /// </summary>
    public void MyOrderClick()
    {
        GameObject myOrderFormPage = PrefabManage.loadPerfab("Prefab/Myself/MyOrderFormPage");
    }

    /// <summary>
    /// 全部订单
    /// </summary>
    public void MyDidNotPayOrderFormClick()
    {
        GameObject myDidNotPayOrderFormPage = PrefabManage.loadPerfab("Prefab/Myself/MyDidNotPayOrderFormPage");
    }

    public void StayEvaluationOrderFormClick()
    {
        GameObject stayEvaluationOrderFormPage = PrefabManage.loadPerfab("Prefab/Myself/StayEvaluationOrderFormPage");
    }

    /// <summary>
    /// 商家红包
    /// </summary>
    public void OpenMerchantsRedEnvelopeClick()
    {
        GameObject myCouponPage = PrefabManage.loadPerfab("Prefab/Myself/MyCouponPage");
        // Page type 2 is passed for merchant red packets, and 1 for platform ones in the next
        // method.
        myCouponPage.GetComponent<MyCouponScript>().setPageType(2);
    }

    //平台红包
    public void OpenPlatformRedEnvelopeClick()
    {
        GameObject myCouponPage = PrefabManage.loadPerfab("Prefab/Myself/MyCouponPage");
        myCouponPage.GetComponent<MyCouponScript>().setPageType(1);
    }

    /// <summary>
    /// 我的收藏
    /// </summary>
    public void OpenMyCollectionClick()
    {
        GameObject myCollectionPage = PrefabManage.loadPerfab("Prefab/Myself/MyCollectionPage");
    }

    /// <summary>
    /// 我的发布
    /// </summary>
    public void OpenMyReleaseClick()
    {
        GameObject myPublishPage = PrefabManage.loadPerfab("Prefab/Myself/MyPublishPage");

    }


    /// <summary>
    /// 获取账户信息的返回
    /// </summary>
    /// <param name="responseMsg"></param>
    private void GetUserAccountInfo(ResponseMsg responseMsg)
    {
        JsonData jd = JsonMapper.ToObject(responseMsg.mesgContent);
        int stutesState = int.Parse(jd["loginState"].ToString());
        // This handler compares with GlobalData.LLOGIN_EXPIRE rather than 1, so every other state
        // goes on to read userAccount.
        if (stutesState == GlobalData.LLOGIN_EXPIRE)
        {
            //登出提示
            if (CommonEvent.getInstance().notLogged != null)
            {
                //弹出登录窗口
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }
        UserBaseVo userBaseVo = JsonUtility.FromJson<UserBaseVo>(jd["userAccount"].ToJson());

        // money is in cents: 2550 shows as 25.5.
        amountText.text = userBaseVo.money / 100.0 + "";
        uuid.text = "UUID:" + userBaseVo.uuid + "";
    }

    public void NightModeClick(int num)
    {
        // num 1 shows night2 and hides night, and any other value does the reverse. nightModeChage
        // listeners then receive whether night2 is now active, which is true for num 1.
        if (num == 1)
        {
            night2.gameObject.SetActive(true);
            night.gameObject.SetActive(false);
        }
        else
        {
            night2.gameObject.SetActive(false);
            night.gameObject.SetActive(true);
        }
        if (CommonEvent.getInstance().nightModeChage != null)
        {
            CommonEvent.getInstance().nightModeChage(night2.gameObject.activeSelf);
        }
    }


    /// <summary>
    /// 退出登录
    /// </summary>
    public void QuiteLoginClick()
    {
        // Confirming runs okClick, which posts the logout; cancelling runs the empty cancleClick,
        // so nothing is sent.
        TipsManagerScript.getInstance().loadDialog("退出登录", string.Empty, okClick, cancleClick);
    }

    public void okClick()
    {
        WWWForm sendData = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/UserAccountController/quiteLogin", sendData, Api.QUITELOGIN);  
    }

    public void cancleClick()
    {
       
    }
    private void QuiteLogin(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int resuleState = int.Parse(jd["loginState"].ToString());
        // The success tip shows only for loginState 1, but notLogged(true) and the view reset
        // below run whatever the state.
        if(resuleState==1)
        {
            TipsManagerScript.getInstance().SetTipsTrue("退出登录成功");
        }
        if (CommonEvent.getInstance().notLogged != null)
        {
            //弹出登录窗口
            CommonEvent.getInstance().notLogged(true);
        }

        // Clearing isLoggedIn stops OnEnable from refreshing the account until the next login.
        isLoggedIn = false;
        NoLoginText.gameObject.SetActive(true);
        nicKNameText.text = string.Empty;
        amountText.text = "0";
        fishFarnRedPackNumText.text = "0";
        systemRedPackNumText.text = "0";
        uuid.text = string.Empty;
        bindCallType = false;
        bindCallTypeText.text = string.Empty;

        // The default head icon is loaded from Resources to replace the downloaded one.
        headIconImage.texture = Resources.Load<Texture>("Image/Login/touxiang");
    }


    /// <summary>
    /// Waits five seconds, posts the same account request as UserWithdrawalNew, then starts a fresh
    /// copy of itself. Once started, it repeats about every five seconds until its GameObject is
    /// deactivated or destroyed.
    /// </summary>
    private IEnumerator getAccountData()
    {
        yield return new WaitForSeconds(5.0f);
        WWWForm sendData = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/UserAccountController/getUserAccountInfo", sendData, Api.USERWITHDRAWALGETUSERACCOUNTINFONEW);
        StartCoroutine(getAccountData());
    }


    /// <summary>
    /// 提现
    /// </summary>
    public void UserWithdrawalNew()
    {
        // Reached from UpdateAll, the refreshAccountInfo event and a successful nickname change;
        // the reply is tagged Api.USERWITHDRAWALGETUSERACCOUNTINFONEW.
        WWWForm sendData = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishapp.example:8082/appServer/controller/UserAccountController/getUserAccountInfo", sendData, Api.USERWITHDRAWALGETUSERACCOUNTINFONEW);
    }

    private void UserWithdrawalGetUserAccountInfoNew(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int stutesState = int.Parse(jd["loginState"].ToString());
        // Only loginState 1 fills the header. The red-packet counts come from top-level fields
        // beside userAccount, and money is cast to int before the division, so 2550 shows as 25.5.
        if (stutesState == 1)
        {
            UserBaseVo userBaseVo = JsonUtility.FromJson<UserBaseVo>(jd["userAccount"].ToJson());
            int fishFarnRedPackNum = int.Parse(jd["fishFarnRedPackNum"].ToString());
            int systemRedPackNum = int.Parse(jd["systemRedPackNum"].ToString());

            fishFarnRedPackNumText.text = fishFarnRedPackNum.ToString();
            systemRedPackNumText.text = systemRedPackNum.ToString();
            amountText.text = (int)userBaseVo.money / 100.0 + "";
            uuid.text = "ID:" + userBaseVo.uuid + "";
            nicKNameText.text = userBaseVo.nickname;

        }
        else
        {
            // Any other state is treated as logged out: isLoggedIn is cleared so OnEnable stops
            // refreshing, and the header returns to its no-login look.
            isLoggedIn = false;
            NoLoginText.gameObject.SetActive(true);
            nicKNameText.text = string.Empty;
            amountText.text = "0";
            fishFarnRedPackNumText.text = "0";
            systemRedPackNumText.text = "0";

            headIconImage.texture = Resources.Load<Texture>("Image/Login/touxiang");
        }
    }

    /// <summary>
    /// 修改昵称返回
    /// </summary>
    /// <param name="response"></param>
    private void ModificationResponse(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int stutesState = int.Parse(jd["loginState"].ToString());
        if (stutesState == 1)
        {
            // operateResult values 0 to 3 each show a tip, and any other value shows nothing.
            int operateResult = int.Parse(jd["operateResult"].ToString());
            switch (operateResult)
            {
                case 0://0 为成功
                    TipsManagerScript.getInstance().SetTipsTrue2("修改成功");
                    if (nickpanel != null)
                    {
                        // Closing the panel and then refreshing through UserWithdrawalNew lets the
                        // new nickname come back from the server into nicKNameText.
                        nickpanel.GetComponent<Nicknamemodification>().ClosePage();
                        nickpanel = null;
                    }
                    UserWithdrawalNew();
                    break;
                case 1://1 为用户不存在
                    TipsManagerScript.getInstance().SetTipsFalse("用户不存在");
                    break;
                case 2://2 为新昵称为空 
                    TipsManagerScript.getInstance().SetTipsFalse("新昵称为空");
                    break;
                case 3: //3 为更新数据失败
                    TipsManagerScript.getInstance().SetTipsFalse("更新数据失败");
                    break;
            }
        }
        else
        {
            // Without a valid login, the same logged-out reset as in
            // UserWithdrawalGetUserAccountInfoNew is applied.
            isLoggedIn = false;
            NoLoginText.gameObject.SetActive(true);
            nicKNameText.text = string.Empty;
            amountText.text = "0";
            fishFarnRedPackNumText.text = "0";
            systemRedPackNumText.text = "0";

            headIconImage.texture = Resources.Load<Texture>("Image/Login/touxiang");
        }
    }

    public void openProtol()
    {
        GameObject protol = PrefabManage.loadPerfab("Prefab/ProtolPage");
        Debug.LogError("sssssssss");
        // The protocol page is opened with flag 2.
        protol.GetComponent<ProtolPageScript>().setopenFlag(2);
    }



    public void backBtnClick()
    {
        ClosePage();
    }
}
