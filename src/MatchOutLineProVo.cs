/*
 * Match summary for list rows, a subset of MatchBaseVo's fields.
 */
using System;

[Serializable]
public class MatchOutLineProVo
{
    public int id;
    public string orderId;
    public string posterImgPath;
    public string title;
    public int status;
    public int currentSignUpNum;
}
