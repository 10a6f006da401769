/*
 * Full match record, listed in MatchPageVo, with signup and match time windows, the venue, fees,
 * head-count limits and descriptive text.
 */
using System;

[Serializable]
public class MatchBaseVo {
    public int id;
    public string orderId;
    public string posterImgPath;
    public long signUpStartTime;
    public long signUpEndTime;
    public long matchStartTime;
    public long matchEndTime;
    public string specificTime;

    public int fishFarmId;
    public string fishFarmAddr;
    public string fishFarmName;
    public long fee;
    /// <summary>
    /// An int, while fee above is a long.
    /// </summary>
    public int fishFarmFee;
    public bool refereeNeed;
    public string ontactInformation;
    public string title;
    public int minPeopleCount;
    public int maxPeopleCount;
    public string fishType;
    public string matchPrize;
    public string sponsor;
    public string matchDescription;
    public long createTime;
    public int status;
    public bool payType;
    public int currentSignUpNum;
    public int userId;
    public bool checkStatus;

    /// <summary>
    /// The same pair of fields as on PostProVo, with the same long and int types.
    /// </summary>
    public long fishPerJinPrice;
    public int fishJinSum;
}
