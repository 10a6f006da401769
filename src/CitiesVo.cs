/*
 * City record; cityid and provinceid are strings here, while ProvincesVo holds provinceid as an
 * int.
 */
using System;

[Serializable]
public class CitiesVo {
    public int id;
    public string cityid;
    public string city;
    public string provinceid;
}
