/*
 * The stored location (GlobalData.lovationVo): latitude and longitude.
 */
using System;

[Serializable]
public class LocationVo
{
    public float lat;
    public float lon;
}
