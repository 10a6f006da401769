/*
 * The request head and the method names the post pages append to it, and the image server.
 */
public class Config
{
    /// <summary>
    /// 请求地址头
    /// </summary>
    public const string httpRequestUrl = "https://www.fishing-app.example:8082/appServer/controller/";
    /// <summary>
    /// 图片服务器
    /// </summary>
    public const string servUrl = "https://www.fishing-app.example:8082/";
    /// <summary>
    /// 删除我的帖子
    /// </summary>
    public const string deleteMyPublishPost = "PostController/deleteMyPublishPost";
    /// <summary>
    /// 关注
    /// </summary>
    public const string follow = "FollowController/follow";
    /// <summary>
    /// 更新帖子的点赞数（加一）
    /// </summary>
    public const string updatePostPraiseNum = "PostController/updatePostPraiseNum";
    /// <summary>
    /// 分享
    /// </summary>
    public const string share = "ShareController/share";
    /// <summary>
    /// 获取用户发布的活动（分页）
    /// </summary>
    public const string getSelfPublishMatchByPage = "MatchController/getSelfPublishMatchByPage";
    /// <summary>
    /// 发布帖子
    /// </summary>
    public const string publishPost = "PostController/publishPost";
}
