/*
 * App-wide state and server addresses: the chosen city, the stored location, the refund fee rate,
 * the login data, the reply codes the pages compare against, and the scene's login holders and
 * "Canvas", looked up by name when asked for.
 */
using System.Net;
using System.Net.Sockets;
using AssemblyCSharp;
using UnityEngine;

public class GlobalData
{
    public const string HTTPS_HEAD = "https://www.fishing-app.example:8082/appServer/controller/";
    public const string GET_MATCH = "MatchController/getMatchByPage";
    public const string CREATE_MATCH = "MatchController/createMatch";
    public const string GET_ALL_PROVINCES = "CommonController/getAllProvinces";
    public const string GET_ALL_CITY_BY_PROVINCE = "CommonController/getAllCityByProvinceId";
    public const string GET_FISH_FARM_LIST = "FishFarmUserController/getFishFarmList";
    public const string SEND_COMMENT = "CommentController/sendComment";
    public const string OBTAIN_WITH_FISH_FARM = "DiscountController/getFishFarmRedMoney";
    public const string BUY_FISH_TICKET = "FishFarmUserController/buyFishTicket";
    public const string GROUP_BUY_FISH_TICKET = "FishFarmUserController/groupBuyFishTicket";

    /// <summary>
    /// loginState 0：未登录（登录过期）
    /// </summary>
    public const int LLOGIN_EXPIRE = 0;
    /// <summary>
    /// flag 0：操作成功
    /// </summary>
    public const int OPERATE_SUCCSE = 0;
    /// <summary>
    /// needOpenPayUtil 0：不需要线上支付
    /// </summary>
    public const int NOT_NEED_LINE_PAY = 0;

    /// <summary>
    /// 当前选择的城市，"-1" 为未选择
    /// </summary>
    public static string cityId = "-1";
    /// <summary>
    /// 本地经纬度
    /// </summary>
    public static LocationVo lovationVo = new LocationVo();
    /// <summary>
    /// 退票手续费（百分比）
    /// </summary>
    public static int shouxufeeRate;
    public static AccountVo loginResponseData;
    public static LoginVo loginVo;

    private static GlobalData instance;

    public static GlobalData getInstance()
    {
        if (instance == null)
        {
            instance = new GlobalData();
        }
        return instance;
    }

    /// <summary>
    /// 微信登录与分享，在场景的 "WechatOperate" 物体上
    /// </summary>
    public WechatOperateScript wechatOperate
    {
        get { return GameObject.Find("WechatOperate").GetComponent<WechatOperateScript>(); }
    }

    /// <summary>
    /// 苹果登录，在场景的 "AppleLogin" 物体上
    /// </summary>
    public AppleLoginScript appleLogin
    {
        get { return GameObject.Find("AppleLogin").GetComponent<AppleLoginScript>(); }
    }

    public GameObject canvs
    {
        get { return GameObject.Find("Canvas"); }
    }

    /// <summary>
    /// 本机的IPv4地址
    /// </summary>
    public string getIpAddress()
    {
        foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
        {
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                return address.ToString();
            }
        }
        return string.Empty;
    }
}
