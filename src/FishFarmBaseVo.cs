/*
 * Core venue record that FishPondVo nests as baseInfo; cityId is a string, like the city ids in
 * CitiesVo.
 */
using System;

[Serializable]
public class FishFarmBaseVo
{
    public int id;
    public long createTime;

    public string name;
    public string contactName;
    public string contactPhone;
    public string posterImgPath;
    public string putFishType;
    public long nextPutFishTime;
    public string cityId;
    public int fishFarmType;
    public double lat;
    public double lon;
    public string addr;
    public string wechatContactInfo;
    public string anglingTime;
}
