/*
 * Addresses used by the post pages: the image server and the post, comment, follow and share
 * methods.
 */
public class NetWorkUrl
{
    /// <summary>
    /// 图片服务器
    /// </summary>
    public const string IPUrl = "https://www.fishing-app.example:8082/";
    /// <summary>
    /// 帖子列表
    /// </summary>
    public const string getTieziList = "https://www.fishing-app.example:8082/appServer/controller/PostController/getPostList";
    /// <summary>
    /// 帖子详情
    /// </summary>
    public const string detailTiezi = "https://www.fishing-app.example:8082/appServer/controller/PostController/getPostDetail";
    /// <summary>
    /// 获取评论
    /// </summary>
    public const string getCommentList = "https://www.fishing-app.example:8082/appServer/controller/CommentController/getCommentList";
    /// <summary>
    /// 发送评论
    /// </summary>
    public const string sendComment = "https://www.fishing-app.example:8082/appServer/controller/CommentController/sendComment";
    /// <summary>
    /// 关注
    /// </summary>
    public const string follow = "https://www.fishing-app.example:8082/appServer/controller/FollowController/follow";
    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    public const string updatePostPraiseNum = "https://www.fishing-app.example:8082/appServer/controller/PostController/updatePostPraiseNum";
    /// <summary>
    /// 分享
    /// </summary>
    public const string share = "https://www.fishing-app.example:8082/appServer/controller/ShareController/share";
}
