/*
 * One picture path of a venue, listed in FishPondVo.picPathList with a picIndex.
 */
using System;

[Serializable]
public class FishFarmPicPathVo
{
    public int id;
    public int fishFarmId;
    public string picPath;
    public int picIndex;
}
