/*
 * Paged order list whose entries are RedPackMerchantUserPro records, not OrderVo.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MyAllOrderVo
{
    public int resultType;
    public int page;
    public int totalPage;
    public List<RedPackMerchantUserPro> redPackMerchantProList;
}
