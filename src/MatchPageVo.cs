/*
 * One page of full match records; a new instance starts with an empty list, not null.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class MatchPageVo{
	public int currentPage;
	public int totalPage;
	public List<MatchBaseVo> matchBases = new List<MatchBaseVo>();
}
