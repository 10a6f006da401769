/*
 * One page of UserBaseVo entries; a new instance starts with an empty list, not null.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class MatchSignUpPageVo{
	public int currentPage;
	public int totalPage;
	public List<UserBaseVo> userBases = new List<UserBaseVo>();
}
