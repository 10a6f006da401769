/*
 * Coupon record for one venue, with a validity window, an issued count and a remaining leftCount.
 */
using System;

[Serializable]
public class CouponBaseVo
{
    public int id;
    public long createTime;

    public long startTime;
    public long endTime;
    public int count;
    public int leftCount;

    public int fishFarmId;
    public int needMoney;

    public int cutMoney;
}
