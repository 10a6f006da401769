/*
 * Community post record with creator details, share, comment, follow, praise and glance counts,
 * praise and follow flags, and its pictures.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PostProVo
{
    public int id;
    public string title;
    public int type;
    public int creatorType;
    public string creatorNickname;
    public string creatorHeadIconPath;
    public int shareCount;
    public int commentCount;
    public int followCount;
    public List<PicPathVo> picpathList;
    public long createTime;
    public int praiseNum;
    public bool praise;
    public bool follow;
    public string orderId;
    public int glanceCount;

    /// <summary>
    /// The same pair as on MatchBaseVo, with the same types.
    /// </summary>
    public long fishPerJinPrice;
    public int fishJinSum;
}
