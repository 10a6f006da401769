/*
 * Full venue detail that nests the base record with its picture list, price list and group-buy
 * deal, plus counts, notices and red-packet flags.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FishPondVo
{
    public FishFarmBaseVo baseInfo;
    public List<FishFarmPicPathVo> picPathList;
    public List<FishFarmPriceVo> priceList;
    public FishFarmGroupBuyVo groupBuy;
    public string buyNotice;
    public string groupBuyNotice;
    public int commentCount;
    public int shareCount;
    public int followCount;
    public string fishFarmIntro;
    public bool hasRedMoney;
    public bool hasReciveAllRedMoney;
}
