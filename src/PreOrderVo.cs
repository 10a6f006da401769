/*
 * Pre-order record with venue name, time window, two red-packet lists of different record types, a
 * group-buy deal and amounts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PreOrderVo
{
    /// <summary>
    /// Start as empty strings on a new instance, not null.
    /// </summary>
    public string fishFarmName = string.Empty;
    public string fishFarmAddr = string.Empty;
    public long startTime;
    public long endTime;
    public string orderId;
    public List<SystemRedMoneyVo> systemRedMoneyPros;
    public List<RedMoneyBaseVo> fishFarmRedMoneyBaseList;
    public long amount;
    public int orderType;
    public FishFarmGroupBuyVo fishFarmGroupBuy;
    public long totalFee;
    public string des;
}
