/*
 * Province record; provinceid is an int here but a string in CitiesVo.
 */
using System;

[Serializable]
public class ProvincesVo {
    public int id;
    public int provinceid;
    public string province;
}
