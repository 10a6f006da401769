/*
 * One withdrawal: its time (milliseconds since 1970) and amount in cents.
 */
using System;

[Serializable]
public class WithdrawalRecordVo
{
    public long money;
    public long createTime;
}
