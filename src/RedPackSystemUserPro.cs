/*
 * A platform red packet the user got: amount in cents, use window, expiry and type (1 never
 * expires).
 */
using System;

[Serializable]
public class RedPackSystemUserPro
{
    public long money;
    public long startUseTime;
    public long endUseTime;
    public bool pastDue;
    public int redMoneyType;
}
