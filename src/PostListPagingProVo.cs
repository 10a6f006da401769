/*
 * One page of post records, with page numbers, a resultType and a type.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class PostListPagingProVo
{
    public int resultType;
    public int type;
    public int page;
    public int totalPage;
    public List<PostProVo> postProList;
}
