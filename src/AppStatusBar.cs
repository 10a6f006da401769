/*
 * On Android only, shows the status bar undimmed with the chosen state when the object awakes,
 * before any Start runs.
 */
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// android手机状态栏
/// </summary>
public class AppStatusBar : MonoBehaviour
{
    [Tooltip("状态栏是否显示状态及通知")]
    public bool statusBar;
    [Tooltip("状态栏样式")]
    public AndroidStatusBar.States states = AndroidStatusBar.States.Visible;
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidStatusBar.dimmed = false;//状态栏置灰
            AndroidStatusBar.statusBarState = states;
        }
    }
}
