/*
 * Request codes of the post pages. Each equals the Api code whose HttpEventHandle callback the post
 * pages listen to.
 */
public enum NetWorkEvent
{
    /// <summary>
    /// 获取评论 - 贴子
    /// </summary>
    GetCommentList = Api.GETCOMMENTLIST_TIEZI,
    /// <summary>
    /// 发送评论 - 贴子
    /// </summary>
    SendComment = Api.SENDCOMMENT_TIEZI,
    /// <summary>
    /// 关注或取消关注
    /// </summary>
    Follow = Api.FOLLOW,
    /// <summary>
    /// 分享
    /// </summary>
    Share = Api.SHARE,
    /// <summary>
    /// 帖子列表
    /// </summary>
    GetTieziList = Api.GETTIEZILIST,
    /// <summary>
    /// 帖子详情
    /// </summary>
    GetTieziInfo = Api.GETTIEZIINFO,
    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    UpdatePostPraiseNum = Api.UP_DATE_POST_PRAISE_NUM,
}
