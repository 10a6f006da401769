/*
 * One page of OrderVo entries; unlike MatchPageVo the list has no initializer, so a new instance
 * holds null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OrderPageVo
{
    public int currentPage;
    public int totalPage;
    public List<OrderVo> orderVos;
}
