/*
 * Account record of the logged-in user, parsed from the login reply or built locally by
 * LoginRequest.
 */
using System;

[Serializable]
public class AccountVo {
    public int id;
    public string nickName;
    public int uuid;
    public long createTime;
    public int amount;
    public int status;
    public string accountCode;
    public string headIconIndex;
    public long lastLoginTime;
    public string openId;
    public string unionid;
    public string province;
    public string city;
    public int sex;
    public string IP;
    /// <summary>
    /// Starts at -1 on a new instance, not 0.
    /// </summary>
    public int createClubId = -1;
}
