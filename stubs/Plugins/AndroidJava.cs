// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): calls go to small handlers by class and method name.
using System;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    // WeChat pay stand-in: payments answer "not paid" unless test code sets Paid.
    public static class WechatPayStandIn
    {
        public static bool Paid;

        // The app's ReturnWechatPay parses PayResultState: 0 = Succeed, 1 = Fail.
        internal static void Open(string order)
        {
            Debug.Log("WeChat pay stand-in: openWechatPay " + order + (Paid ? " -> paid" : " -> not paid"));
            string result = Paid ? "0" : "1";
            NativeCallbacks.Later(() =>
            {
                GameObject receiver = GameObject.Find("AndroidManager");
                if (receiver != null)
                    receiver.SendMessage("ReturnWechatPay", result);
                else
                    Debug.Log("WeChat pay stand-in: no AndroidManager to answer");
            });
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) { Handle(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Handle(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Handle(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Handle(methodName, args)); }
        public T Get<T>(string fieldName) { return As<T>(Handle(fieldName, new object[0])); }
        public T GetStatic<T>(string fieldName) { return As<T>(Handle(fieldName, new object[0])); }
        public void Dispose() { }

        static T As<T>(object value) { return value == null ? default(T) : (T)value; }

        object Handle(string member, object[] args)
        {
            string cls = className.Substring(className.LastIndexOf('.') + 1);
            switch (cls + "." + member)
            {
                case "UnityPlayer.currentActivity": return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                case "UnityPlayerActivity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                // No app is installed besides this one: the list is empty.
                case "PackageManager.getInstalledPackages": return new AndroidJavaObject("java.util.List");
                case "List.size": return 0;
                case "UnityPlayerActivity.openWechatPay": WechatPayStandIn.Open((string)args[0]); return null;
                // No map app to open: the native side answers the page named OpenMapGameObject with MapBack.
                case "UnityPlayerActivity.openMap": NativeCallbacks.Later(() => GameObject.Find("OpenMapGameObject").SendMessage("MapBack")); return null;
                case "ClipboardTools.getTextFromClipboard": return GUIUtility.systemCopyBuffer;
                case "ClipboardTools.copyTextToClipboard":
                case "UnityPlayerActivity.copyTextToClipboard": GUIUtility.systemCopyBuffer = (string)args[1]; return null;
                case "PictureCompressUtil.compressPic": return CompressPic((string)args[0], Convert.ToSingle(args[1]), Convert.ToSingle(args[2]));
            }
            Debug.Log("AndroidJava stand-in: no handler for " + className + "." + member);
            return null;
        }

        // Scales the picture to width x height and encodes it as JPEG; null when the file can't be read.
        static byte[] CompressPic(string path, float width, float height)
        {
            if (!File.Exists(path))
                return null;
            return NativeGallery.Scaled(path, (int)width, (int)height, ImageFormat.Jpeg);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
