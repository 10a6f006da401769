/*
 * Group-buy record nested in both FishPondVo and PreOrderVo.
 */
using System;

[Serializable]
public class FishFarmGroupBuyVo
{
    public int id;
    public int fishFarmId;
    public int priceId;

    public long startTime;
    public long endTime;
    /// <summary>
    /// An int here, while OrderDetailsVo holds everyCut and minPrice as long.
    /// </summary>
    public int everyCut;
    public int minPrice;
    public int minGroupBuyNum;
    public int orderCount;
}
