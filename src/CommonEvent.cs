using UnityEngine;
/// <summary>
/// 公共事件触发
/// </summary>

public class CommonEvent
{
    /// <summary>
    /// 公共事件触发  bool false 关闭 ture打开
    /// </summary>
    public delegate void commonEventTriger(bool flag);
    /// <summary>
    /// Parameterless variant, used by events that carry no on/off flag such as order status changes
    /// and navigation requests.
    /// </summary>
    public delegate void commonEventTriger1();
    private static CommonEvent instance;
    /// <summary>
    /// 夜间模式切换
    /// </summary>
    public commonEventTriger nightModeChage;

    /// <summary>
    ///  //未登录事件
    /// </summary>
    public commonEventTriger notLogged;

    /// <summary>
    /// / //订单支付状态变化
    /// </summary>
    public commonEventTriger1 orderPayStatusChange;

    /// <summary>
    /// / //账户信息更新事件
    /// </summary>
    public commonEventTriger1 refreshAccountInfo;

    /// <summary>
    /// Delegate fields can be reassigned; subscribers should use += so other handlers are not
    /// dropped.
    /// </summary>
    public commonEventTriger1 orderEvaluationStatus;

    public commonEventTriger1 toLogIn;

    /// <summary>
    /// Lazily creates the single shared instance on first call; the null check is not locked, so
    /// first access is expected from one thread.
    /// </summary>
    public static CommonEvent getInstance()
    {
        if (instance == null)
        {
            instance = new CommonEvent();
        }
        return instance;
    }
}
