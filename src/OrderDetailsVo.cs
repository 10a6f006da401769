/*
 * Detail of one order, covering the venue, payment breakdown, ticket state, refund and group-buy
 * terms.
 */
using System;

[Serializable]
public class OrderDetailsVo
{
    public int type;
    public int fishFarmId;
    public string fishFarmName;
    public string fishFarmAddress;
    /// <summary>
    /// Starts at 1 on a new instance, not 0.
    /// </summary>
    public int payStatus = 1;
    public string des;
	public string orderId;
	public long fee;
	public long redEnvelopeFee;
	public long currentAccountFee;
	public long trueFee;
	public string payMethod;
	public long orderTime;
    public long payTime;    //支付时间
    public int ticketStatus;
    /// <summary>
    /// Starts at -1 on a new instance.
    /// </summary>
    public int groupBuyNum = -1;
    public string ticketActivationCode; //激活码
    public long refundFee;
    public bool groupBuy;
    public int minGroupBuyNum;
    /// <summary>
    /// A long here, while FishFarmGroupBuyVo holds everyCut and minPrice as int.
    /// </summary>
    public long everyCut;
    public long minPrice;
    public long startTime;
    public long endTime;
    public long systemRedMoneyFee;  //使用平台红包
    public long fishFarmRedMoneyFee;    //使用钓场红包
    public long selfAmountFee;  //使用余额
}
