/*
 * Red-packet record with separate windows for getting and using it, and counts for total, used and
 * got.
 */
using System;

[Serializable]
public class RedMoneyBaseVo
{
    public int id;
    public long money;
    public long startUseTime;
    public long endUseTime;
    public int type;
    public long startGetTime;
    public long endGetTime;
    public int count;
    public int usedCount;
    public int getCount;
    public int canGetFlag;
    public long createTime;
    public int fishFarmId;
}
