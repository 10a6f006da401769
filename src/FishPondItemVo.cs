/*
 * Venue list item that, beyond the fields of FishFarmOutlineProVo, carries hasGroupBuy,
 * hasRedMoney, lastPutFishTime and anglingTime.
 */
using System;

[Serializable]
public class FishPondItemVo
{
    public int id;
    public string name;
    public int fishFarmType;
    public string posterImgPath;
    public long lastPutFishTime;
    public string putFishType;
    public int distance;
    /// <summary>
    /// A string, as in FishFarmOutlineProVo.
    /// </summary>
    public string lowPrice;
    public string addr;
    public int commentCount;
    public string fishFarmIntro;
    public bool hasGroupBuy;
    public bool hasRedMoney;
    public string anglingTime;
}
