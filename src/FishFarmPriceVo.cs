/*
 * One priced entry of a venue, listed in FishPondVo.priceList; price is a long.
 */
using System;

[Serializable]
public class FishFarmPriceVo
{
    public int id;
    public int fishFarmId;
    public long price;
    public string describeInfo;
    public long createTime;
    public long uplongTime;
}
