/*
 * Request codes of the order and fish-farm comment pages. Each MessageID equals the Api code whose
 * HttpEventHandle callback those pages listen to.
 */
public class Const
{
    public enum MessageID
    {
        /// <summary>
        /// 发送评论 - 鱼场
        /// </summary>
        SendCommentFishFarm = Api.SENDCOMMENT_FISHFARM,
        /// <summary>
        /// 订单详情
        /// </summary>
        GetOrderDetails = Api.GETORDERDETAILS,
        /// <summary>
        /// 获取未评价的订单
        /// </summary>
        GetDisEvaluateOrder = Api.GTEDISEVALUATEORDER,
        /// <summary>
        /// 已付款 - 退票
        /// </summary>
        RefoundTicket = Api.REFOUND_ORDER,
    }
}
