using UnityEngine;

/// <summary>
/// Every int here is a request code: the key HttpEventHandle.dispatchHandle switches on to pick the
/// callback for a server reply. The request sender passes the same code to addResponse, so the code
/// a request is sent with decides which handler receives its reply.
/// </summary>
public class Api
{
    //消息类型，客户端根据此类型将消息分发到相应的脚本
    /// <summary>
    /// 登录
    /// </summary>
    public const int LOGIN = 1;
    /// <summary>
    /// 获取评论 - 贴子
    /// </summary>
    public const int GETCOMMENTLIST_TIEZI = 3;
    /// <summary>
    /// 获取评论 - 鱼场
    /// </summary>
    public const int GETCOMMENTLIST_FISHFARM = 9;
    /// <summary>
    /// 发送评论 - 贴子
    /// </summary>
    public const int SENDCOMMENT_TIEZI = 4;
    /// <summary>
    /// 发送评论 - 鱼场
    /// </summary>
    public const int SENDCOMMENT_FISHFARM = 10;
    /// <summary>
    /// 关注或取消关注
    /// </summary>
    public const int FOLLOW = 5;
    /// <summary>
    /// 分享
    /// </summary>
    public const int SHARE = 6;
    /// <summary>
    /// 退出登录
    /// </summary>
    public const int QUITELOGIN = 7;
    /// <summary>
    /// 获取取消订单规则
    /// </summary>
    public const int GET_CANCLE_ORDER_RATE = 8;

    /// <summary>
    /// 获取城市名
    /// </summary>
    public const int GET_CITY = 11;
    /// <summary>
    /// 鱼场详情界面的发送评论
    /// </summary>
    public const int SENDCOMMENT_FISHFARM_DETAIL = 12;

    /// <summary>
    /// 选择城市 - 获取所有省份
    /// </summary>
    public const int CHOOSECITY_GETALLPROVINCES = 1000;
    /// <summary>
    /// 选择城市 - 获取所有城市
    /// </summary>
    public const int CHOOSECITY_GETALLCITY = 1001;
    /// <summary>
    ///鱼场列表
    /// </summary> 
    public const int GETFISHPONDLIST = 1002;
    /// <summary>
    ///鱼场详情
    /// </summary>
    public const int GETFISHPONDINFO = 1003;
    /// <summary>
    ///鱼场搜索
    /// </summary>
    public const int SEARCHFISHPONDLIST = 1004;
    /// <summary>
    /// 帖子列表
    /// </summary>
    public const int GETTIEZILIST = 2000;
    /// <summary>
    /// 帖子详情
    /// </summary>
    public const int GETTIEZIINFO = 2001;

    /// <summary>
    /// 获取我发布的帖子（分页）
    /// </summary>
    public const int GET_MY_PUBLISH_POST_LIST_PAGING_PRO = 2002;

    /// <summary>
    /// 删除我的帖子
    /// </summary>
    public const int DELETE_MY_PUBLISH_POST = 2003;

    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    public const int UP_DATE_POST_PRAISE_NUM = 2004;

    /// <summary>
    /// 发布帖子
    /// </summary>
    public const int PUBLISH_POST = 2005;

    /// <summary>
    /// 上传贴子图片
    /// </summary>
    public const int UPLOADIMGPOST = 2006;

    /// <summary>
    /// 活动列表
    /// </summary>
    public const int GETMATCHBYPAGE = 3000;
    /// <summary>
    /// 创建活动
    /// </summary>
    public const int CREATEACTIVITY = 3001;
    /// <summary>
    /// 获取活动详情
    /// </summary>
    public const int GETMATCHINFO = 3002;
    /// <summary>
    /// 获取活动报名用户
    /// </summary>
    public const int GETMATCGSIGNUPUSER = 3003;
    /// <summary>
    /// 活动报名
    /// </summary>
    public const int MATCHSIGNUP = 3004;
    /// <summary>
    /// 取消活动
    /// </summary>
    public const int CANCELMATCH = 3005;
    /// <summary>
    /// 取消活动报名
    /// </summary>
    public const int CANCELSIGNUPMATCH = 3006;

    /// <summary>
    /// 获取用户发布的活动（分页）
    /// </summary>
    public const int GETSELFPUBLISHMATCHBYPAGE = 3007;

    /// <summary>
    /// 获取活动发帖费用
    /// </summary>
    public const int GET_POST_FEE = 3008;

    /// <summary>
    /// 绑定手机号
    /// </summary>
    public const int BINDPHONENUM = 4000;
    /// <summary>
    /// 获取提现记录
    /// </summary>
    public const int GETWITHDRAWALRECORD = 40001;
    /// <summary>
    /// 获取账户信息
    /// </summary>
    public const int GETUSERACCOUNTINFO = 40002;
    /// <summary>
    /// 用户提现
    /// </summary>
    public const int USERWITHDRAWAL = 40003;
    /// <summary>
    /// 用户提现 - 获取账户信息
    /// </summary>
    public const int USERWITHDRAWALGETUSERACCOUNTINFOONE = 40004;
    /// <summary>
    /// 用户提现 - 获取账户信息 new 
    /// </summary>
    public const int USERWITHDRAWALGETUSERACCOUNTINFONEW = 40005;
    /// <summary>
    /// 获取验证码
    /// </summary>
    public const int GETAUTHCODE = 400010;
    /// <summary>
    /// 修改用户昵称
    /// </summary>
    public const int CHANGEUSERNAME = 400011;

    /// <summary>
    /// 获取失效订单
    /// </summary>
    public const int GETINVALIDORDERBYPAGE = 4001;
    /// <summary>
    /// 获取待付款订单
    /// </summary>
    public const int GETWAITFORPAYORDERBYPAGE = 4002;
    /// <summary>
    /// 获取活动报名订单
    /// </summary>
    public const int GETMATCHSIGNUPORDERBYPAGE = 4003;
    /// <summary>
    /// 获取鱼场门票订单
    /// </summary>
    public const int GETFISHFARMORDERBYPAGE = 4004;
    /// <summary>
    /// 订单详情
    /// </summary>
    public const int GETORDERDETAILS = 4005;
    /// <summary>
    /// 检验活动票的合法性
    /// </summary>
    public const int CHECKMATCHTICKET = 4006;
    /// <summary>
    /// 获取未评价的订单
    /// </summary>
    public const int GTEDISEVALUATEORDER = 4007;
    /// <summary>
    /// 获取预订单信息
    /// </summary>
    public const int GETPREORDERINFO = 4008;
    /// <summary>
    /// 未付款 - 预下单
    /// </summary>
    public const int PRE_ORDER = 4009;
    /// <summary>
    /// 已付款 - 退票
    /// </summary>
    public const int REFOUND_ORDER = 4010;
    /// <summary>
    /// 获取用户的所有订单
    /// </summary>
    public const int GET_ALL_ORDER = 4011;
    /// <summary>
    /// 删除或取消订单
    /// </summary>
    public const int DELETE_OR_CANCLE_ORDER = 4012;
    /// <summary>
    /// 获取二维码现实的数据
    /// </summary>
    public const int GET_QRCODE = 4013;
    /// <summary>
    /// 获取门票检票状态
    /// </summary>
    public const int GET_TICKET_CHECK_STATUS = 4014;

    /// <summary>
    /// 分享订单
    /// </summary>
    public const int SHAREORDER = 4015;
    /// <summary>
    /// 获取红包列表
    /// </summary>
    public const int GETFISHPONDREDPAPERLIST = 5000;
    /// <summary>
    /// 鱼场领取红包
    /// </summary>
    public const int GETFISHFARMREDMONEY = 5001;
    /// <summary>
    /// 获取鱼场的领取记录
    /// </summary>
    public const int GETUSERREDMONEYUSERLIST = 5002;
    /// <summary>
    /// 获取用户可抢的系统红包
    /// </summary>
    public const int GETUSERCANGETREDMONEYLIST = 5003;
    /// <summary>
    /// 领取红包记录
    /// </summary>
    public const int USERGETSYSTEMREDMONEY = 5004;
    /// <summary>
    /// 获取红包已抢用户记录 （分页）
    /// </summary>
    public const int GET_SYSTEM_REDMONEY_USER_HAVE_GET = 5005;

    /// <summary>
    /// 获取品牌红包已抢用户记录 （分页）
    /// </summary>
    public const int GET_FISHFARM_REDMONEY_USER_HAVE_GET = 5006;

    /// <summary>
    /// 全部买票
    /// </summary>
    public const int BUYFISHTICKETALL = 6001;
    /// <summary>
    /// 团体购票
    /// </summary>
    public const int GROUPBUYFISHTICKET = 6002;
    /// <summary>
    /// 上传大转盘的图片 <- 最少4张
    /// </summary>
    public const int ADD_ROUND_IMAGE = 6000;
    /// <summary>
    /// 上传图片
    /// </summary>
    public const int UPLOAD_IMAGE = 6003;
    /// <summary>
    /// 上传图片 - 返回大图
    /// </summary>
    public const int UPLOAD_IMAGE_BIG = 6004;



    /// <summary>
    /// 获取关注的鱼塘 （分页）
    /// </summary>
    public const int GET_MY_FOLLOW_FISH_FARM_LIST_PAGING_PRO = 7000;

    /// <summary>
    /// 获取我关注的贴子（分页）
    /// </summary>
    public const int GET_MY_FOLLOW_POST_LIST_PAGING = 7001;

    /// <summary>
    /// 获取我关注的活动列表（已结束） （分页）
    /// </summary>
    public const int GET_MY_FOLLOW_MATCH_OUT_LINE_LIST_PAGING_PRO = 7002;

    /// <summary>
    /// 获取ip地址
    /// </summary>
    public const int GET_IP_ADDR = 8001;


    /// <summary>
    /// 登录
    /// </summary>
    public const string LOGIN_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/login";
    /// <summary>
    /// 绑定手机号
    /// </summary>
    public const string BINDPHONENUM_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/bindPhoneNum";
    /// <summary>
    /// 获取验证码
    /// </summary>
    public const string GETAUTHCODE_URL = "https://www.fishing-app.example:8082/appServer/controller/CommonController/getAuthCode";
    /// <summary>
    /// 获取评论
    /// </summary>
    public const string GETCOMMENTLIST_URL = "https://www.fishing-app.example:8082/appServer/controller/CommentController/getCommentList";
    /// <summary>
    /// 发送评论
    /// </summary>
    public const string SENDCOMMENT_URL = "https://www.fishing-app.example:8082/appServer/controller/CommentController/sendComment";
    /// <summary>
    /// 关注
    /// </summary>
    public const string FOLLOW_URL = "https://www.fishing-app.example:8082/appServer/controller/FollowController/follow";
    /// <summary>
    /// 分享
    /// </summary>
    public const string SHARE_URL = "https://www.fishing-app.example:8082/appServer/controller/ShareController/share";
    /// <summary>
    /// 退出登录
    /// </summary>
    public const string QUITE_LOGIN_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/quiteLogin";
    /// <summary>
    /// 获取取消订单规则
    /// </summary>
    public const string GET_CANCLE_ORDER_RATE_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/cancleOrderRate";
    /// <summary>
    /// 获取城市名
    /// </summary>
    public const string GET_CITY_URL = "https://www.fishing-app.example:8082/appServer/controller/CommonController/getCityNameByCityId";
    /// <summary>
    /// 选择城市 - 获取所有省份
    /// </summary>
    public const string CHOOSECITY_GETALLPROVINCES_URL = "https://www.fishing-app.example:8082/appServer/controller/CommonController/getAllProvinces";
    /// <summary>
    /// 选择城市 - 获取所有城市
    /// </summary>
    public const string CHOOSECITY_GETALLCITY_URL = "https://www.fishing-app.example:8082/appServer/controller/CommonController/getAllCityByProvinceId";
    /// <summary>
    ///鱼场列表
    /// </summary>
    public const string GETFISHPONDLIST_URL = "https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/getFishFarmList";
    /// <summary>
    ///鱼场详情
    /// </summary>
    public const string GETFISHPONDINFO_URL = "https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/getFishFarmDetail";
    /// <summary>
    ///鱼场搜索
    /// </summary>
    public const string SEARCHFISHPONDLIST_URL = "https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/searchFishFarm";
    /// <summary>
    /// 帖子列表
    /// </summary>
    public const string GETTIEZILIST_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/getPostList";
    /// <summary>
    /// 帖子详情
    /// </summary>
    public const string GETTIEZIINFO_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/getPostDetail";

    /// <summary>
    /// 获取我发布的帖子（分页）
    /// </summary>
    public const string GET_MY_PUBLISH_POST_LIST_PAGING_PRO_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/getMyPublishPostListPagingPro";

    /// <summary>
    /// 删除我的帖子
    /// </summary>
    public const string DELETE_MY_PUBLISH_POST_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/deleteMyPublishPost";

    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    public const string UP_DATE_POST_PRAISE_NUM_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/updatePostPraiseNum";

    /// <summary>
    /// 发布帖子
    /// </summary>
    public const string PUBLISH_POST_URL = "https://www.fishing-app.example:8082/appServer/controller/PostController/publishPost";

    /// <summary>
    /// 活动列表
    /// </summary>
    public const string GETMATCH_BYPAGE = "https://www.fishing-app.example:8082/appServer/controller/MatchController/getMatchByPage";
    /// <summary>
    /// 创建活动
    /// </summary>
    public const string CREATEACTIVITY_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/createMatch";
    /// <summary>
    /// 获取活动详情
    /// </summary>
    public const string GETMATCHINFO_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/getMatchInfo";
    /// <summary>
    /// 获取活动报名用户
    /// </summary>
    public const string GETMATCGSIGN_UPUSER = "https://www.fishing-app.example:8082/appServer/controller/MatchController/getMatchSignUpUser";
    /// <summary>
    /// 活动报名
    /// </summary>
    public const string MATCHSIGN_UP = "https://www.fishing-app.example:8082/appServer/controller/MatchController/matchSignUp";
    /// <summary>
    /// 取消活动
    /// </summary>
    public const string CANCELMATCH_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/cancelMatch";
    /// <summary>
    /// 取消活动报名
    /// </summary>
    public const string CANCELSIGNUPMATCH_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/cancelSignUpMatch";
    /// <summary>
    /// 记录我的活动（ 0或全部  1已报名  2待开始  3进行中 4我发布的 5已结束 6审核中，未通过）
    /// </summary>
    public const string GETSELFPUBLISHMATCHBYPAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/getSelfPublishMatchByPage";
    /// <summary>
    /// 获取活动发帖费用
    /// </summary>
    public const string GET_POST_FEE_URL = "https://www.fishing-app.example:8082/appServer/controller/MatchController/getSendPostSeverFee";




    /// <summary>
    /// 获取提现记录
    /// </summary>
    public const string GETWITHDRAWALRECORD_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/getWithdrawalRecord";
    /// <summary>
    /// 获取账户信息
    /// </summary>
    public const string GETUSERACCOUNTINFO_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/getUserAccountInfo";
    /// <summary>
    /// 用户提现
    /// </summary>
    public const string USERWITHDRAWAL_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/userWithdrawal";
    /// <summary>
    /// 修改用户昵称
    /// </summary> 
    public const string CHANGEUSERNAME_URL = "https://www.fishing-app.example:8082/appServer/controller/UserAccountController/changeUserName";


    /// <summary>
    /// 获取失效订单
    /// </summary>
    public const string GETINVALIDORDERBYPAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getInvalidOrderByPage";
    /// <summary>
    /// 获取待付款订单
    /// </summary>
    public const string GETWAITFORPAYORDERBYPAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getWaitForPayOrder";
    /// <summary>
    /// 获取活动报名订单
    /// </summary>
    public const string GETMATCHSIGNUPORDERBYPAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getUserMatchSignUpOrder";
    /// <summary>
    /// 获取鱼场门票订单
    /// </summary>
    public const string GETFISHFARMORDERBYPAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getUserFishFarmOrder";
    /// <summary>
    /// 订单详情
    /// </summary>
    public const string GETORDERDETAILS_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getOrderDetails";
    /// <summary>
    /// 检验活动票的合法性
    /// </summary>
    public const string CHECKMATCHTICKET_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/checkMatchTicket";
    /// <summary>
    /// 获取未评价的订单
    /// </summary>
    public const string GTEDISEVALUATEORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getDisEvaluateOrder";
    /// <summary>
    /// 获取预订单信息
    /// </summary>
    public const string GETPREORDERINFO_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getPreOrderInfo";
    /// <summary>
    /// 预下单
    /// </summary>
    public const string PRE_ORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/prePayOrder";
    /// <summary>
    /// 已付款 - 退票
    /// </summary>
    public const string REFOUND_ORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/refoundTicket";
    /// <summary>
    /// 获取用户的所有订单
    /// </summary>
    public const string GET_ALL_ORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getUserAllOrder";
    /// <summary>
    /// 删除或取消订单
    /// </summary>
    public const string DELETE_OR_CANCLE_ORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/deleteOrCancleOrder";
    /// <summary>
    /// 获取二维码现实的数据
    /// </summary>
    public const string GET_QRCODE_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getQRCode";
    /// <summary>
    /// 获取门票检票状态
    /// </summary>
    public const string GET_TICKET_CHECK_STATUS_URL = "https://www.fishing-app.example:8082/appServer/controller/OrderController/getTicketCheckStatus";
    /// <summary>
    /// 分享订单
    /// </summary>
    public const string SHAREORDER_URL = "https://www.fishing-app.example:8082/appServer/controller/ShareController/shareOrder";


    /// <summary>
    /// 获取红包列表
    /// </summary>
    public const string GETFISHPONDREDPAPERLIST_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getFishFarmRedMoneyVoList";
    /// <summary>
    /// 鱼场派送红包
    /// </summary>
    public const string GETFISHFARMREDMONEY_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getFishFarmRedMoney";
    /// <summary>
    /// 获取鱼场红包领取记录
    /// </summary>
    public const string GETUSERREDMONEYUSERLIST_URl = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getUserRedMoneyUserList";
    /// <summary>
    /// 获取用户可抢红包的列表
    /// </summary>
    public const string GETUSERCANGETREDMONEYLIST_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getUserCanGetRedMoneyList";
    /// <summary>
    /// 派送系统红包
    /// </summary>
    public const string USERGETSYSTEMREDMONEY_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/userGetSystemRedMoney";
    /// <summary>
    /// 获取红包已抢用户记录 （分页）
    /// </summary>
    public const string GET_SYSTEM_REDMONEY_USER_HAVE_GET_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getRedPackSystemUserListPagingPro";
    /// <summary>
    /// 获取品牌红包已抢用户记录 （分页）
    /// </summary>
    public const string GET_FISHFARM_REDMONEY_USER_HAVE_GET_URL = "https://www.fishing-app.example:8082/appServer/controller/DiscountController/getRedPackMerchantUserListPagingPro";

    /// <summary>
    /// 全部买票
    /// </summary>
    public const string BUYFISHTICKETALL_URL = "https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/buyFishTicket";
    /// <summary>
    /// 团体购票
    /// </summary>
    public const string GROUPBUYFISHTICKET_URL = "https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/groupBuyFishTicket";
    /// <summary>
    /// 上传大转盘图片 (紧张4张) 
    /// </summary>
    public const string ADD_ROUND_IMAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/UploadAndDownController/uploadImg";
    /// <summary>
    /// 上传图片
    /// </summary>
    public const string UPLOAD_IMAGE_URL = "https://www.fishing-app.example:8082/appServer/controller/UploadAndDownController/uploadImgSaveSmallAndBig";
    /// <summary>
    /// 上传图片 - 返回大图
    /// </summary>
    public const string UPLOAD_IMAGE_BIG_URL = "https://www.fishing-app.example:8082/appServer/controller/UploadAndDownController/uploadImg";
    /// <summary>
    /// 上传贴子图片 ：3张
    /// </summary>
    public const string UPLOADIMGPOST_URL = "https://www.fishing-app.example:8082/appServer/controller/UploadAndDownController/uploadImgPost";

    /// <summary>
    /// 获取关注的鱼塘 （分页）
    /// </summary>
    public const string GET_MY_FOLLOW_FISH_FARM_LIST_PAGING_PRO_URL = "https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowFishFarmListPagingPro";

    /// <summary>
    /// 获取我关注的贴子（分页）
    /// </summary>
    public const string GET_MY_FOLLOW_POST_LIST_PAGING_URL = "https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowPostListPaging";

    /// <summary>
    /// 获取我关注的活动列表（已结束） （分页）
    /// </summary>
    public const string GET_MY_FOLLOW_MATCH_OUT_LINE_LIST_PAGING_PRO_URL = "https://www.fishing-app.example:8082/appServer/controller/FollowController/getMyFollowMatchOutLineListPagingPro";

    /// <summary>
    /// 获取ip地址
    /// </summary>
    public const string GET_IP_ADDR_URL = "https://api.ip138.com/ipv4/?oid=YOUR_OID&mid=YOUR_MID&token=YOUR_TOKEN";

}
