/*
 * One page of venue summaries, with page and totalPage numbers and a resultType.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FishFarmOutlineListPagingProVo
{
    public int resultType;
    public int page;
    public int totalPage;
    public List<FishFarmOutlineProVo> fishFarmOutlineProList;
}
