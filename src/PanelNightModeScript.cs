/*
 * Forwards a login button press to CommonEvent.toLogIn, doing nothing when no handler is
 * subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 夜间模式提示框脚本
/// </summary>
public class PanelNightModeScript : MonoBehaviour
{

    /// <summary>
    /// 去登陆
    /// </summary>
    public void toLogIn() {
        if (CommonEvent.getInstance().toLogIn!=null) {
            CommonEvent.getInstance().toLogIn();
        }
    }
}
