/*
 * Queues raw server replies, each tagged with the Api request code it answers, and hands them to
 * subscribers on Unity's main thread. Request threads call addResponse on the shared instance,
 * which wraps the body and code in a ResponseMsg and appends it to a list guarded by responseLock.
 * FixedUpdate takes at most one reply per physics step from the front of that list and passes it
 * to dispatchHandle. dispatchHandle's switch then invokes the public delegate field paired with
 * that code. Screens subscribe by adding methods to those fields, and a reply whose code has no
 * case, or whose field has no subscribers, is removed and dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 服务器回调事件
/// </summary>
public class HttpEventHandle : MonoBehaviour
{
    /// <summary>
    /// Every handler receives the whole ResponseMsg, with the reply body as an unparsed string in
    /// mesgContent. Decoding it is left to the subscriber, and the same signature serves every
    /// request code.
    /// </summary>
    public delegate void ServerCallBackEvent(ResponseMsg response);
    /// <summary>
    /// Assigned only inside getInstance. Nothing in this class sets it to this, so a component
    /// added to a scene by other means is not the one getInstance returns.
    /// </summary>
    private static HttpEventHandle instance;

    //回调消息的列表
    private List<ResponseMsg> callBackResponseList;
    // Replies are added on the request threads and taken on the frame thread, each under this lock.
    private readonly object responseLock = new object();

    #region 监听消息事件
    /// <summary>
    /// 登录
    /// </summary>
    public ServerCallBackEvent LoginResponse;
    /// <summary>
    /// 绑定手机号
    /// </summary>
    public ServerCallBackEvent BindPhoneNum;
    /// <summary>
    /// 获取验证码
    /// </summary>
    public ServerCallBackEvent GetAuthCode;
    /// <summary>
    /// 获取评论 - 贴子
    /// </summary>
    public ServerCallBackEvent GetCommentListResponseTiezi;
    /// <summary>
    /// 获取评论 - 鱼场
    /// </summary>
    public ServerCallBackEvent GetCommentListResponseFishFarm;
    /// <summary>
    /// 发送评论 - 贴子
    /// </summary>
    public ServerCallBackEvent SendCommentTiezi;
    /// <summary>
    /// 发送评论 - 鱼场
    /// </summary>
    public ServerCallBackEvent SendCommentFishFarm;
    /// <summary>
    /// 关注或取消关注
    /// </summary>
    public ServerCallBackEvent Follow;
    /// <summary>
    /// 分享
    /// </summary>
    public ServerCallBackEvent Share;
    /// <summary>
    /// 退出登录
    /// </summary>
    public ServerCallBackEvent QuiteLogin;
    /// <summary>
    /// 取消或删除订单的部门规则
    /// </summary>
    public ServerCallBackEvent CancleOrderRete;
    /// <summary>
    /// 获取城市名事件
    /// </summary>
    public ServerCallBackEvent getCity;
    /// <summary>
    /// 发送鱼场评论请求 - 详情页面
    /// </summary>
    public ServerCallBackEvent sentCommentFishFarmDetail;
    /// <summary>
    /// 选择城市 - 获取所有省份
    /// </summary>
    public ServerCallBackEvent ChooseCity_GetAllProvinces;
    /// <summary>
    /// 选择城市 - 获取所有城市
    /// </summary>
    public ServerCallBackEvent ChooseCity_GetAllCity;
    /// <summary>
    ///鱼场列表
    /// </summary> 
    public ServerCallBackEvent GetFishpondList;
    /// <summary>
    ///鱼场详情
    /// </summary>
    public ServerCallBackEvent GetFishpondInfo;
    /// <summary>
    ///鱼场搜索
    /// </summary>
    public ServerCallBackEvent SearchFishpondList;
    /// <summary>
    /// 帖子列表
    /// </summary>
    public ServerCallBackEvent GetTieziList;
    /// <summary>
    /// 帖子详情
    /// </summary>
    public ServerCallBackEvent GetTieziInfo;

    /// <summary>
    /// 获取我发布的帖子（分页）
    /// </summary>
    public ServerCallBackEvent GetMyPublishPostListPagingPro;

    /// <summary>
    /// 删除我的帖子
    /// </summary>
    public ServerCallBackEvent DeleteMyPublishPost;

    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    public ServerCallBackEvent UpdatePostPraiseNum;

    /// <summary>
    /// 发布帖子
    /// </summary>
    public ServerCallBackEvent PublishPost;

    /// <summary>
    /// 上传贴子图片
    /// </summary>
    public ServerCallBackEvent UploadImgPost;

    /// <summary>
    /// 上传图片 - 返回大图 - 贴子发布成功
    /// </summary>
    public ServerCallBackEvent uploadPicBigResponse;
    /// <summary>
    /// 活动列表
    /// </summary>
    public ServerCallBackEvent GetMatvhByPage;
    /// <summary>
    /// 创建活动
    /// </summary>
    public ServerCallBackEvent CreateActivity;
    /// <summary>
    /// 获取活动详情
    /// </summary>
    public ServerCallBackEvent GetMatchInfo;
    /// <summary>
    /// 获取活动报名用户
    /// </summary>
    public ServerCallBackEvent GetMatchSignUpUser;
    /// <summary>
    /// 活动报名
    /// </summary>
    public ServerCallBackEvent MatchSignUp;
    /// <summary>
    /// 取消活动
    /// </summary>
    public ServerCallBackEvent CancelMatch;
    /// <summary>
    /// 取消活动报名
    /// </summary>
    public ServerCallBackEvent CancelSignUpMatch;
    /// <summary>
    /// 获取用户发布的活动（分页）
    /// </summary>
    public ServerCallBackEvent GetSelfPublishMatchByPage;
    /// <summary>
    /// 获取活动发布帖子的费用
    /// </summary>
    public ServerCallBackEvent getPostFeeCallBack;
    /// <summary>
    /// 获取提现记录
    /// </summary>
    public ServerCallBackEvent GetWithdrawalRecord;
    /// <summary>
    /// 获取账户信息
    /// </summary>
    public ServerCallBackEvent GetUserAccountInfo;
    /// <summary>
    /// 用户提现
    /// </summary>
    public ServerCallBackEvent UserWithdrawal;
    /// <summary>
    /// 用户提现 - 获取账户信息 1
    /// </summary>
    public ServerCallBackEvent UserWithdrawalGetUserAccountInfoOne;
    /// <summary>
    /// 用户提现 - 获取账户信息 2 new
    /// </summary>
    public ServerCallBackEvent UserWithdrawalGetUserAccountInfoNew;
    /// <summary>
    /// 昵称审核
    /// </summary>
    public ServerCallBackEvent ModificationResponse;
    /// <summary>
    /// 获取失效订单
    /// </summary>
    public ServerCallBackEvent GetInvalidOrderByPage;
    /// <summary>
    /// 获取待付款订单
    /// </summary>
    public ServerCallBackEvent GetWaitForPayOrderByPage;
    /// <summary>
    /// 获取活动报名订单
    /// </summary>
    public ServerCallBackEvent GetMatchSignUpOrderByPage;
    /// <summary>
    /// 获取鱼场门票订单
    /// </summary>
    public ServerCallBackEvent GetFishFarmOrderByPage;
    /// <summary>
    /// 订单详情
    /// </summary>
    public ServerCallBackEvent GetOrderDetails;
    /// <summary>
    /// 检验活动票的合法性
    /// </summary>
    public ServerCallBackEvent GheckMatchTicket;
    /// <summary>
    /// 获取未评价的订单
    /// </summary>
    public ServerCallBackEvent GetDisEvaluateOrder;
    /// <summary>
    /// 获取预订单信息
    /// </summary>
    public ServerCallBackEvent GetPreOrderInfo;
    /// <summary>
    /// 未付款订单 - 预占订单
    /// </summary>
    public ServerCallBackEvent preOrderResponse;
    /// <summary>
    /// 已付款的订单 - 退票
    /// </summary>
    public ServerCallBackEvent refoundOrderResponse;

    /// <summary>
    /// 获取用户的所有订单
    /// </summary>
    public ServerCallBackEvent getUserAllOrderResponse;

    /// <summary>
    /// 删除订单 or 退款
    /// </summary>
    public ServerCallBackEvent DeleteOrCancleOrder;

    /// <summary>
    /// 获取二维码现实的数据
    /// </summary>
    public ServerCallBackEvent GetQRCode;

    /// <summary>
    /// 获取门票检票状态
    /// </summary>
    public ServerCallBackEvent getTicketCheckStaus;

    /// <summary>
    /// 分享订单
    /// </summary>
    public ServerCallBackEvent ShareorderResponse;
    /// <summary>
    /// 获取鱼场红包列表
    /// </summary>
    public ServerCallBackEvent GetFishpondRedpaperList;
    /// <summary>
    /// 鱼场领取红包
    /// </summary>
    public ServerCallBackEvent GetFishFarmRedMoney;
    /// <summary>
    /// 鱼场领取记录
    /// </summary>
    public ServerCallBackEvent GetUserRedMoneyUserList;
    /// <summary>
    /// 获取用户可抢的红包
    /// </summary>
    public ServerCallBackEvent GetUserCanGetRedMoneyList;
    /// <summary>
    /// 领取系统红包
    /// </summary>
    public ServerCallBackEvent UserGetSystemRedMoney;
    /// <summary>
    /// 获取系统红包已抢的玩家列表记录 （分页）
    /// </summary>
    public ServerCallBackEvent getSystemRedMoneyUserHaveGot;
    /// <summary>
    /// 获取品牌红包已抢的玩家列表记录 （分页）
    /// </summary>
    public ServerCallBackEvent getFishFarmRedMoneyUserHaveGot;


    /// <summary>
    /// 全部买票
    /// </summary>
    public ServerCallBackEvent BuyFishTicketAll;
    /// <summary>
    /// 团体购票
    /// </summary>
    public ServerCallBackEvent GroupBuyFishTicket;




    /// <summary>
    /// 购票（1全票 2团体票）
    /// </summary>
    public ServerCallBackEvent BuyFishTicket;
    /// <summary>
    /// 紧张4张图片
    /// </summary>
    public ServerCallBackEvent GetSavePicResponse;

    /// <summary>
    /// 上传图片
    /// </summary>
    public ServerCallBackEvent uploadPicResponse;

    /// <summary>
    /// 获取关注的鱼塘 （分页）
    /// </summary>
    public ServerCallBackEvent GetMyFollowFishFarmListPagingPro;

    /// <summary>
    /// 获取我关注的贴子（分页）
    /// </summary>
    public ServerCallBackEvent GetMyFollowPostListPaging;

    /// <summary>
    /// 获取我关注的活动列表（已结束） （分页）
    /// </summary>
    public ServerCallBackEvent GetMyFollowMatchOutLineListPagingPro;

    /// <summary>
    /// 获取ip地址
    /// </summary>
    public ServerCallBackEvent GetIpAddrResponse;
    #endregion

    #region 单例模式
    /// <summary>
    /// Creates the shared handler on a new, unnamed GameObject the first time it is asked for.
    /// Because it uses Unity's GameObject constructor and AddComponent, that first call must happen
    /// on the main thread. The object is not marked to survive scene loads, so after a scene change
    /// destroys it, the next call builds a fresh handler with an empty queue and no subscribers.
    /// </summary>
    public static HttpEventHandle getInstance()
    {
        // This uses UnityEngine.Object's overloaded equality, which also reports a destroyed
        // component as null, not only a field that was never assigned.
        if (null == instance)
        {
           GameObject gameObject = new GameObject();
            // The component returned by AddComponent is stored, so later calls return it without
            // creating another object.
            instance = gameObject.AddComponent<HttpEventHandle>();
        }
        return instance;
    }
    #endregion

    /// <summary>
    /// Only ensures that a singleton exists. If this component was placed in a scene and no
    /// instance exists yet, the call creates a second GameObject that becomes the singleton, while
    /// this component keeps its own empty queue.
    /// </summary>
    void Start()
    {
        getInstance();
    }

    /// <summary>
    /// Left empty because replies are drained in FixedUpdate, so delivery follows the fixed
    /// timestep rather than the frame rate.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Delivers at most one queued reply per physics step, oldest first. With Unity's default fixed
    /// timestep of 0.02 seconds, five replies queued together reach their handlers over five steps,
    /// about 0.1 seconds. FixedUpdate can run several times or not at all in a given rendered
    /// frame.
    /// </summary>
    void FixedUpdate()
    {
        // Declared outside the lock so the dispatch below runs without holding responseLock, and
        // request threads are never blocked for the length of a handler.
        ResponseMsg response = null;
        lock (responseLock)
        {
            // The list is created by addResponse, so it stays null until the first reply arrives.
            // Both conditions are checked under the lock.
            if (null != callBackResponseList && callBackResponseList.Count > 0)
            {
                // Index 0 is the oldest entry because addResponse appends to the end. RemoveAt(0)
                // shifts every remaining entry down, a cost that grows with the queue length.
                response = callBackResponseList[0];
                // The reply is removed before dispatch, which runs outside the lock. If a handler
                // throws, that reply is dropped, not delivered again on every step.
                callBackResponseList.RemoveAt(0);
            }
        }
        // Still null when the queue was empty or not yet created on this step, in which case
        // nothing is dispatched.
        if (null != response)
        {
            // Runs on the main thread, so handlers may safely touch Unity objects and components.
            dispatchHandle(response);
        }
    }

    /// <summary>
    /// 消息体回调
    /// </summary>
    /// <param name="msg">消息主体内容</param>
    /// <param name="requestCode">消息类型</param>
    public void addResponse(string msg, int requestCode)
    {
        // The wrapper is built before taking the lock, which keeps the locked section to the list
        // operations alone. msg and requestCode are stored as given, so a null body or a code with
        // no case in dispatchHandle is still queued and is only discarded when dispatched.
        ResponseMsg response = new ResponseMsg();
        response.headeCode = requestCode;
        response.mesgContent = msg;

        lock (responseLock)
        {
            // Creating the list inside the lock means two threads delivering their first replies
            // at once share one list instead of one replacing the other's.
            if (null == callBackResponseList)
            {
                callBackResponseList = new List<ResponseMsg>();
            }
            // Entries are kept in the order threads acquired the lock. That is the order handlers
            // will see replies, not necessarily the order the requests were sent.
            callBackResponseList.Add(response);
        }
    }

    /// <summary>
    /// 消息分发此处理
    /// </summary>
    /// <param name="response"></param>
    private void dispatchHandle(ResponseMsg response)
    {
        // Maps each Api code to its delegate field. Each case checks for null first because
        // invoking a delegate field with no subscribers throws NullReferenceException. With
        // several subscribers, they run in the order they were added, and a throw from one skips
        // the rest. The switch has no default, so unrecognised codes are ignored silently.
        switch (response.headeCode)
        {
            case Api.LOGIN:
                if (null != LoginResponse)
                {
                    LoginResponse(response);
                }
                break;
            // BINDPHONENUM is 4000, next to but separate from the order codes that begin at 4001.
            case Api.BINDPHONENUM:
                if (null != BindPhoneNum)
                {
                    BindPhoneNum(response);
                }
                break;
            // GETAUTHCODE (400010) and CHANGEUSERNAME (400011) are six-digit values, distinct from
            // the account codes 40001 to 40005 despite the shared prefix.
            case Api.GETAUTHCODE:
                if (null != GetAuthCode)
                {
                    GetAuthCode(response);
                }
                break;
            // CHANGEUSERNAME is paired with ModificationResponse, whose name does not follow the
            // code's name. Subscribe there for nickname-change replies.
            case Api.CHANGEUSERNAME:
                if (null != ModificationResponse)
                {
                    ModificationResponse(response);
                }
                break;
            // The two comment-list codes, 3 and 9, share one comment-list endpoint in Api. Only
            // the code passed to addResponse decides whether GetCommentListResponseTiezi or
            // GetCommentListResponseFishFarm receives the reply.
            case Api.GETCOMMENTLIST_TIEZI:
                if (null != GetCommentListResponseTiezi)
                {
                    GetCommentListResponseTiezi(response);
                }
                break;
            case Api.GETCOMMENTLIST_FISHFARM:
                if (null != GetCommentListResponseFishFarm)
                {
                    GetCommentListResponseFishFarm(response);
                }
                break;
            case Api.SENDCOMMENT_TIEZI:
                if (null != SendCommentTiezi)
                {
                    SendCommentTiezi(response);
                }
                break;
            case Api.SENDCOMMENT_FISHFARM:
                if (null != SendCommentFishFarm)
                {
                    SendCommentFishFarm(response);
                }
                break;
            // SENDCOMMENT_TIEZI, SENDCOMMENT_FISHFARM and this code 12 all use the same
            // send-comment endpoint in Api. A reply carrying 12 reaches only
            // sentCommentFishFarmDetail, not a subscriber of SendCommentFishFarm.
            case Api.SENDCOMMENT_FISHFARM_DETAIL:
                if(null != sentCommentFishFarmDetail)
                {
                    sentCommentFishFarmDetail(response);
                }
                break;
            case Api.FOLLOW:
                if (null != Follow)
                {
                    Follow(response);
                }
                break;
            case Api.SHARE:
                if (null != Share)
                {
                    Share(response);
                }
                break;
            case Api.QUITELOGIN:
                if (null != QuiteLogin)
                {
                    QuiteLogin(response);
                }
                break;
            case Api.GET_CANCLE_ORDER_RATE:
                if (null != CancleOrderRete)
                {
                    CancleOrderRete(response);
                }
                break;
            // GET_CITY (11) resolves one city name and goes to getCity. The province and city
            // lists below use codes 1000 and 1001 and separate delegates.
            case Api.GET_CITY:
                if (null != getCity)
                {
                    getCity(response);
                }
                break;
            case Api.CHOOSECITY_GETALLPROVINCES:
                if (null != ChooseCity_GetAllProvinces)
                {
                    ChooseCity_GetAllProvinces(response);
                }
                break;
            case Api.CHOOSECITY_GETALLCITY:
                if (null != ChooseCity_GetAllCity)
                {
                    ChooseCity_GetAllCity(response);
                }
                break;
            case Api.GETFISHPONDLIST:
                if (null != GetFishpondList)
                {
                    GetFishpondList(response);
                }
                break;
            case Api.GETFISHPONDINFO:
                if (null != GetFishpondInfo)
                {
                    GetFishpondInfo(response);
                }
                break;
            case Api.SEARCHFISHPONDLIST:
                if (null != SearchFishpondList)
                {
                    SearchFishpondList(response);
                }
                break;
            // GETTIEZILIST (2000) and GETTIEZIINFO (2001) carry the post list and the post detail.
            // The paged list of the user's own posts arrives separately under 2002.
            case Api.GETTIEZILIST:
                if (null != GetTieziList)
                {
                    GetTieziList(response);
                }
                break;
            case Api.GETTIEZIINFO:
                if (null != GetTieziInfo)
                {
                    GetTieziInfo(response);
                }
                break;

            case Api.GET_MY_PUBLISH_POST_LIST_PAGING_PRO:
                if (null != GetMyPublishPostListPagingPro)
                {
                    GetMyPublishPostListPagingPro(response);
                }
                break;


            case Api.DELETE_MY_PUBLISH_POST:
                if (null != DeleteMyPublishPost)
                {
                    DeleteMyPublishPost(response);
                }
                break;

            case Api.UP_DATE_POST_PRAISE_NUM:
                if (null != UpdatePostPraiseNum)
                {
                    UpdatePostPraiseNum(response);
                }
                break;

            case Api.PUBLISH_POST:
                if (null != PublishPost)
                {
                    PublishPost(response);
                }
                break;

            // UPLOADIMGPOST (2006) goes to UploadImgPost, separate from the general image upload
            // codes 6003 and 6004 handled further down.
            case Api.UPLOADIMGPOST:
                if (null != UploadImgPost)
                {
                    UploadImgPost(response);
                }
                break;


            // UPLOAD_IMAGE_BIG (6004) and ADD_ROUND_IMAGE (6000) point to the same upload endpoint
            // in Api. They still reach different delegates, uploadPicBigResponse here and
            // GetSavePicResponse below, because dispatch keys on the request code and never on the
            // URL.
            case Api.UPLOAD_IMAGE_BIG:
                if (null != uploadPicBigResponse)
                {
                    uploadPicBigResponse(response);
                }
                break;

            // GETMATCHBYPAGE is delivered to the field spelled GetMatvhByPage, and subscribers
            // must use that exact name.
            case Api.GETMATCHBYPAGE:
                if (null != GetMatvhByPage)
                {
                    GetMatvhByPage(response);
                }
                break;
            case Api.CREATEACTIVITY:
                if (null != CreateActivity)
                {
                    CreateActivity(response);
                }
                break;
            case Api.GETMATCHINFO:
                if (null != GetMatchInfo)
                {
                    GetMatchInfo(response);
                }
                break;
            case Api.GETMATCGSIGNUPUSER:
                if (null != GetMatchSignUpUser)
                {
                    GetMatchSignUpUser(response);
                }
                break;
            case Api.MATCHSIGNUP:
                if (null != MatchSignUp)
                {
                    MatchSignUp(response);
                }
                break;
            case Api.CANCELMATCH:
                if (null != CancelMatch)
                {
                    CancelMatch(response);
                }
                break;
            case Api.CANCELSIGNUPMATCH:
                if (null != CancelSignUpMatch)
                {
                    CancelSignUpMatch(response);
                }
                break;
            case Api.GETSELFPUBLISHMATCHBYPAGE:
                if (null != GetSelfPublishMatchByPage)
                {
                    GetSelfPublishMatchByPage(response);
                }
                break;
            case Api.GET_POST_FEE:
                if (null != getPostFeeCallBack)
                {
                    getPostFeeCallBack(response);
                }
                break;
            // The account codes from GETWITHDRAWALRECORD to USERWITHDRAWALGETUSERACCOUNTINFONEW
            // are 40001 to 40005. Being five digits, they cannot collide with the four-digit order
            // codes 4001 to 4015, although the two groups look like one series.
            case Api.GETWITHDRAWALRECORD:
                if (null != GetWithdrawalRecord)
                {
                    GetWithdrawalRecord(response);
                }
                break;
            case Api.GETUSERACCOUNTINFO:
                if (null != GetUserAccountInfo)
                {
                    GetUserAccountInfo(response);
                }
                break;
            case Api.USERWITHDRAWAL:
                if (null != UserWithdrawal)
                {
                    UserWithdrawal(response);
                }
                break;
            // Api defines no URL constant for codes 40004 and 40005. Only the code given to
            // addResponse separates these replies from GETUSERACCOUNTINFO, routing them to
            // UserWithdrawalGetUserAccountInfoOne or UserWithdrawalGetUserAccountInfoNew instead
            // of GetUserAccountInfo.
            case Api.USERWITHDRAWALGETUSERACCOUNTINFOONE:
                if (null != UserWithdrawalGetUserAccountInfoOne)
                {
                    UserWithdrawalGetUserAccountInfoOne(response);
                }
                break;
            case Api.USERWITHDRAWALGETUSERACCOUNTINFONEW:
                if(null != UserWithdrawalGetUserAccountInfoNew)
                {
                    UserWithdrawalGetUserAccountInfoNew(response);
                }
                break;
            case Api.GETINVALIDORDERBYPAGE:
                if (null != GetInvalidOrderByPage)
                {
                    GetInvalidOrderByPage(response);
                }
                break;
            case Api.GETWAITFORPAYORDERBYPAGE:
                if (null != GetWaitForPayOrderByPage)
                {
                    GetWaitForPayOrderByPage(response);
                }
                break;
            case Api.GETMATCHSIGNUPORDERBYPAGE:
                if (null != GetMatchSignUpOrderByPage)
                {
                    GetMatchSignUpOrderByPage(response);
                }
                break;
            case Api.GETFISHFARMORDERBYPAGE:
                if (null != GetFishFarmOrderByPage)
                {
                    GetFishFarmOrderByPage(response);
                }
                break;
            case Api.GETORDERDETAILS:
                if (null != GetOrderDetails)
                {
                    GetOrderDetails(response);
                }
                break;
            // CHECKMATCHTICKET is delivered to the field spelled GheckMatchTicket.
            case Api.CHECKMATCHTICKET:
                if (null != GheckMatchTicket)
                {
                    GheckMatchTicket(response);
                }
                break;
            case Api.GTEDISEVALUATEORDER:
                if (null != GetDisEvaluateOrder)
                {
                    GetDisEvaluateOrder(response);
                }
                break;
            case Api.GETPREORDERINFO:
                if (null != GetPreOrderInfo)
                {
                    GetPreOrderInfo(response);
                }
                break;
            // PRE_ORDER (4009) reaches preOrderResponse and REFOUND_ORDER (4010) reaches
            // refoundOrderResponse. Both are distinct from GetPreOrderInfo above, which answers
            // GETPREORDERINFO (4008).
            case Api.PRE_ORDER:
                if (null != preOrderResponse)
                {
                    preOrderResponse(response);
                }
                break;
            case Api.REFOUND_ORDER:
                if (null != refoundOrderResponse)
                {
                    refoundOrderResponse(response);
                }
                break;
            case Api.GET_ALL_ORDER:
                if (null != getUserAllOrderResponse)
                {
                    getUserAllOrderResponse(response);
                }
                break;
            // One code covers both deleting and cancelling an order. DeleteOrCancleOrder
            // subscribers cannot tell the two apart from headeCode and must read the body.
            case Api.DELETE_OR_CANCLE_ORDER:
                if (null != DeleteOrCancleOrder)
                {
                    DeleteOrCancleOrder(response);
                }
                break;
            case Api.GET_QRCODE:
                if (null != GetQRCode)
                {
                    GetQRCode(response);
                }
                break;
            // GET_TICKET_CHECK_STATUS is delivered to the field spelled getTicketCheckStaus.
            case Api.GET_TICKET_CHECK_STATUS:
                if (null != getTicketCheckStaus)
                {
                    getTicketCheckStaus(response);
                }
                break;
            // SHAREORDER (4015) goes to ShareorderResponse, separate from the general SHARE code 6
            // and its Share field.
            case Api.SHAREORDER:
                if (null != ShareorderResponse)
                {
                    ShareorderResponse(response);
                }
                break;
            // The red-packet codes run from 5000 to 5006. The two paged have-got lists, 5005 and
            // 5006, split system and brand red packets between getSystemRedMoneyUserHaveGot and
            // getFishFarmRedMoneyUserHaveGot.
            case Api.GETFISHPONDREDPAPERLIST:
                if (null != GetFishpondRedpaperList)
                {
                    GetFishpondRedpaperList(response);
                }
                break;
            case Api.GETFISHFARMREDMONEY:
                if (null != GetFishFarmRedMoney)
                {
                    GetFishFarmRedMoney(response);
                }
                break;
            case Api.GETUSERREDMONEYUSERLIST:
                if (null != GetUserRedMoneyUserList)
                {
                    GetUserRedMoneyUserList(response);
                }
                break;
            case Api.GETUSERCANGETREDMONEYLIST:
                if (null != GetUserCanGetRedMoneyList)
                {
                    GetUserCanGetRedMoneyList(response);
                }
                break;
            case Api.USERGETSYSTEMREDMONEY:
                if (null != UserGetSystemRedMoney)
                {
                    UserGetSystemRedMoney(response);
                }
                break;
            case Api.GET_SYSTEM_REDMONEY_USER_HAVE_GET:
                if (null != getSystemRedMoneyUserHaveGot)
                {
                    getSystemRedMoneyUserHaveGot(response);
                }
                break;
            case Api.GET_FISHFARM_REDMONEY_USER_HAVE_GET:
                if (null != getFishFarmRedMoneyUserHaveGot)
                {
                    getFishFarmRedMoneyUserHaveGot(response);
                }
                break;
            // Full-ticket and group-ticket purchases come back on BuyFishTicketAll and
            // GroupBuyFishTicket, under codes 6001 and 6002.
            case Api.BUYFISHTICKETALL:
                if (null != BuyFishTicketAll)
                {
                    BuyFishTicketAll(response);
                }
                break;
            case Api.GROUPBUYFISHTICKET:
                if (null != GroupBuyFishTicket)
                {
                    GroupBuyFishTicket(response);
                }
                break;
            // ADD_ROUND_IMAGE (6000) is paired with GetSavePicResponse, a name unrelated to the
            // code.
            case Api.ADD_ROUND_IMAGE:
                if (null != GetSavePicResponse)
                {
                    GetSavePicResponse(response);
                }
                break;
            // UPLOAD_IMAGE (6003) goes to uploadPicResponse, and its endpoint in Api differs from
            // the one shared by 6000 and 6004.
            case Api.UPLOAD_IMAGE:
                if (null != uploadPicResponse)
                {
                    uploadPicResponse(response);
                }
                break;

            // The three follow lists use codes 7000 to 7002, each with its own delegate, so fish
            // farm, post and ended-activity pages never reach each other's subscribers.
            case Api.GET_MY_FOLLOW_FISH_FARM_LIST_PAGING_PRO:
                if (null != GetMyFollowFishFarmListPagingPro)
                {
                    GetMyFollowFishFarmListPagingPro(response);
                }
                break;
            case Api.GET_MY_FOLLOW_POST_LIST_PAGING:
                if (null != GetMyFollowPostListPaging)
                {
                    GetMyFollowPostListPaging(response);
                }
                break;
            case Api.GET_MY_FOLLOW_MATCH_OUT_LINE_LIST_PAGING_PRO:
                if (null != GetMyFollowMatchOutLineListPagingPro)
                {
                    GetMyFollowMatchOutLineListPagingPro(response);
                }
                break;
            // GET_IP_ADDR (8001) is the only code whose Api endpoint sits on a different host from
            // the app server. Its body therefore comes in that outside service's format, which a
            // GetIpAddrResponse subscriber must parse itself.
            case Api.GET_IP_ADDR:
                if(null != GetIpAddrResponse)
                {
                    GetIpAddrResponse(response);
                }
                break;
        }
    }



}

/// <summary>
/// 回调消息类型
/// </summary>
public class ResponseMsg
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public int headeCode;
    /// <summary>
    /// 消息主体内容
    /// </summary>
    public string mesgContent;
}
