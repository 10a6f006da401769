/*
 * Opens a walking route to a place in a map app: the first of Baidu, Amap and Tencent that is
 * installed. With none installed, the page named "OpenMapGameObject" is sent MapBack, the same
 * answer the native map call gives, which tells the user to install one.
 */
using System;
using UnityEngine;

public class MapsUtil
{
    public static void PlanWalkRouteInAndroid(BuildingInfo buildingInfo)
    {
        string to = buildingInfo.lat + "," + buildingInfo.lon;
        string name = Uri.EscapeDataString(buildingInfo.name);
        switch (installedMapApp())
        {
            case "com.baidu.BaiduMap":
                Application.OpenURL("baidumap://map/direction?destination=latlng:" + to + "|name:" + name + "&coord_type=" + (buildingInfo.type == 0 ? "gcj02" : "wgs84") + "&mode=walking");
                break;
            case "com.autonavi.minimap":
                Application.OpenURL("amapuri://route/plan/?dlat=" + buildingInfo.lat + "&dlon=" + buildingInfo.lon + "&dname=" + name + "&dev=" + buildingInfo.type + "&t=2");
                break;
            case "com.tencent.map":
                Application.OpenURL("qqmap://map/routeplan?type=walk&tocoord=" + to + "&to=" + name);
                break;
            default:
                GameObject.Find("OpenMapGameObject").SendMessage("MapBack");
                break;
        }
    }

    static string installedMapApp()
    {
        string[] mapApps = { "com.baidu.BaiduMap", "com.autonavi.minimap", "com.tencent.map" };
        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packages = jo.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getInstalledPackages", 0);
        int count = packages.Call<int>("size");
        foreach (string mapApp in mapApps)
        {
            for (int i = 0; i < count; i++)
            {
                if (packages.Call<AndroidJavaObject>("get", i).Get<string>("packageName") == mapApp)
                {
                    return mapApp;
                }
            }
        }
        return string.Empty;
    }
}
