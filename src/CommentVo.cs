/*
 * Comment record that keeps the author's nickname and head path next to userId.
 */
using System;

[Serializable]
public class CommentVo
{
    public int id;
    public int fishFarmId;
    public int postId;
    public int type;
    public int userId;
    public string comment;
    public long createTime;
    public string nickname;
    public string headPath;
}
