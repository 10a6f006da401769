// Stand-in for the ShareSDK sign-in/share plug-in: WeChat user from env var WECHAT_USER (JSON object), shares succeed.
using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat = 22 }

    public enum ContentType { Image = 2, Webpage = 4 }

    public enum ResponseState { Success = 1, Fail = 2 }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler showUserHandler;
        public EventHandler shareHandler;

        int reqID;

        /// <summary>
        /// Nothing is deauthorized in this stub; only a new request id comes back, unlike the real
        /// SDK, which clears the stored authorization.
        /// </summary>
        public int CancelAuthorize(PlatformType platform)
        {
            return ++reqID;
        }

        public int GetUserInfo(PlatformType platform)
        {
            int id = ++reqID;
            Hashtable user = WeChatUser();
            NativeCallbacks.Later(() => { if (showUserHandler != null) showUserHandler(id, ResponseState.Success, platform, user); });
            return id;
        }

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            int id = ++reqID;
            Debug.Log("ShareSDK stand-in: share " + MiniJsonExtensions.toJson(content.fields));
            // Every share reports Success in this stub, with an empty result table, whereas the
            // real SDK can report failure or cancellation.
            NativeCallbacks.Later(() => { if (shareHandler != null) shareHandler(id, ResponseState.Success, platform, new Hashtable()); });
            return id;
        }

        static Hashtable WeChatUser()
        {
            string json = Environment.GetEnvironmentVariable("WECHAT_USER");
            if (string.IsNullOrEmpty(json))
                json = "{\"openid\":\"wx_openid_standin\",\"unionid\":\"wx_unionid_standin\",\"nickname\":\"WeChat User\",\"headimgurl\":\"\"}";
            Hashtable user = new Hashtable();
            foreach (DictionaryEntry entry in (IDictionary)JsonMapper.ToObject(json))
                user[entry.Key] = Plain((JsonData)entry.Value);
            return user;
        }

        static object Plain(JsonData value)
        {
            if (value == null) return null;
            if (value.IsString) return (string)value;
            if (value.IsBoolean) return (bool)value;
            if (value.IsInt) return (int)value;
            if (value.IsLong) return (long)value;
            if (value.IsDouble) return (double)value;
            return value.ToJson();
        }
    }

    public class ShareContent
    {
        internal Hashtable fields = new Hashtable();

        public void SetTitle(string title) { fields["title"] = title; }
        public void SetText(string text) { fields["text"] = text; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetImageUrl(string imageUrl) { fields["imageUrl"] = imageUrl; }
        public void SetImagePath(string imagePath) { fields["imagePath"] = imagePath; }
        public void SetObjectID(string objectId) { fields["objectID"] = objectId; }
        public void SetShareType(int type) { fields["shareType"] = type; }
        // Per-platform content is not kept: every platform here gets the same content.
        public void SetShareContentCustomize(PlatformType platform, ShareContent content) { }
    }

    public static class MiniJsonExtensions
    {
        public static string toJson(this Hashtable obj)
        {
            return JsonMapper.ToJson(obj);
        }
    }
}
