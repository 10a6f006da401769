/*
 * A venue red packet the user got: its venue, amount in cents, use window and expiry.
 */
using System;

[Serializable]
public class RedPackMerchantUserPro
{
    public int fishFarmId;
    public string fishFarmName;
    public long money;
    public long startUseTime;
    public long endUseTime;
    public bool pastDue;
}
