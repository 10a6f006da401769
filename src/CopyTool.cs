/*
 * Copies text to the system clipboard through a single instance created on first use, then shows a
 * success tip.
 */
using UnityEngine;
/// <summary>
/// 复制
/// </summary>
public class CopyTool
{
    private static CopyTool _instance;
    public static CopyTool getInstance()
    {
        if(_instance==null)
        { _instance = new CopyTool(); }
        return _instance;
    }
    public void copyVX(string str)
    {
        string pasteStr = str;
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, the copy goes through a Java helper's static copyTextToClipboard, which
            // is given the current Unity activity; with no activity it returns before the tip.
            AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass clip = new AndroidJavaClass("com.solnerex.yupaopao.ClipboardTools");
            if (jo == null)
            {
                return;
            }
            clip.CallStatic("copyTextToClipboard", jo, pasteStr);
        }else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
        }else
        {
            // On platforms other than Android and iPhone, a TextEditor selects the text and copies
            // it to the clipboard.
            TextEditor txtEditor = new TextEditor();
            txtEditor.content = new GUIContent(pasteStr.ToString());
            txtEditor.SelectAll();
            txtEditor.Copy();
        }
        TipsManagerScript.getInstance().SetTipsTrue("复制成功");
    }
}
