/*
 * Order summary for list rows: the shared fields of OrderDetailsVo plus ticketNum, useStatus and
 * status.
 */
using System;

[Serializable]
public class OrderVo
{
    public int type;
    public int fishFarmId;
    public string fishFarmName;
    public string fishFarmAddress;
    public long startTime;
    public long endTime;
    public string orderId;
    public long fee;
    public int ticketNum;
    public long trueFee;
    public bool groupBuy; //是否拼团
    public int useStatus;
    public int ticketStatus;
    public string ticketActivationCode;    //激活码
    public int status;
}
