/*
 * One page of the platform red packets the user got.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RedPackSystemUserListPagingProVo
{
    public int page;
    public int totalPage;
    public List<RedPackSystemUserPro> redPackSystemProList;
}
