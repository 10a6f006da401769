/*
 * Request codes of the pages that build their URLs from GlobalData. Each equals the Api code whose
 * HttpEventHandle callback the page listens to, so the reply reaches it.
 */
public enum HttpRequestType
{
    /// <summary>
    /// 选择城市 - 获取所有省份
    /// </summary>
    ChooseCity_GetAllProvinces = Api.CHOOSECITY_GETALLPROVINCES,
    /// <summary>
    /// 选择城市 - 获取所有城市
    /// </summary>
    ChooseCity_GetAllCity = Api.CHOOSECITY_GETALLCITY,
    /// <summary>
    /// 鱼场列表
    /// </summary>
    GetFishFarmList = Api.GETFISHPONDLIST,
    /// <summary>
    /// 鱼场详情界面的发送评论
    /// </summary>
    SendComment = Api.SENDCOMMENT_FISHFARM_DETAIL,
    /// <summary>
    /// 活动列表
    /// </summary>
    GetMatch = Api.GETMATCHBYPAGE,
    /// <summary>
    /// 创建活动
    /// </summary>
    CreateMatch = Api.CREATEACTIVITY,
    /// <summary>
    /// 鱼场领取红包
    /// </summary>
    GetCoupon = Api.GETFISHFARMREDMONEY,
    /// <summary>
    /// 全部买票
    /// </summary>
    BuyFishTicketAll = Api.BUYFISHTICKETALL,
    /// <summary>
    /// 团体购票
    /// </summary>
    GroupBuyFishTicket = Api.GROUPBUYFISHTICKET,
}
