/*
 * One page of match summaries; the list field starts with a capital M, unlike the venue and post
 * paging records.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class MatchOutLineListPagingProVo
{
    public int resultType;
    public int page;
    public int totalPage;
    public List<MatchOutLineProVo> MatchOutLineProList;
}
