/*
 * A platform red packet the user holds: the packet and the id of the user's claim record.
 */
using System;

[Serializable]
public class SystemRedMoneyVo
{
    public RedMoneyBaseVo redMoneyBase;
    public int redMonryUserId;
}
