/*
 * Wraps one red-packet record together with an int flag.
 */
using System;

[Serializable]
public class RedMoneyBaseListVo
{
	public RedMoneyBaseVo redMoneyBase;
	public int flag;
}
