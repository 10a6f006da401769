/*
 * A place to navigate to. type is the kind of coordinates: 0 the map apps' own (GCJ-02), 1 GPS
 * (WGS-84).
 */
public class BuildingInfo
{
    public double lat;
    public double lon;
    public string name;
    public int type;
}
