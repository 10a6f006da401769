/*
 * Picture path record shared by venues and posts, with listPicPath as a second path beside
 * picPath.
 */
using System;

[Serializable]
public class PicPathVo
{
    public int id;
    public int fishFarmId;
    public string picPath;
    public int picIndex;
    public int type;
    public int postId;
    public string listPicPath;
}
