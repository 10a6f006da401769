/*
 * Venue summary used in paged venue lists.
 */
using System;

[Serializable]
public class FishFarmOutlineProVo
{
    public int id;
    public string name;
    public string posterImgPath;
    public int fishFarmType;
    public string putFishType;
    public double lat;
    public double lon;
    public string addr;
    /// <summary>
    /// A string, unlike the long price in FishFarmPriceVo.
    /// </summary>
    public string lowPrice;
    public int status;
    public string intro;
    public int distance;
    public int commentCount;
}
