// Stand-in for Unity's Sign in with Apple plug-in: Login answers with the user from env var APPLE_USER (JSON object) or a default.
using System;
using LitJson;

namespace UnityEngine.SignInWithApple
{
    public struct UserInfo
    {
        public string userId;
        public string email;
        public string displayName;
        public string idToken;
    }

    public class SignInWithApple : MonoBehaviour
    {
        public struct CallbackArgs
        {
            public UserInfo userInfo;
            public string error;
        }

        public delegate void Callback(CallbackArgs args);

        public void Login(Callback callback = null)
        {
            string json = Environment.GetEnvironmentVariable("APPLE_USER");
            CallbackArgs args = new CallbackArgs();
            args.userInfo = string.IsNullOrEmpty(json)
                ? new UserInfo { userId = "apple_user_standin", email = "standin@example.com", displayName = "Apple User", idToken = "apple_token_standin" }
                : JsonMapper.ToObject<UserInfo>(json);
            NativeCallbacks.Later(() => { if (callback != null) callback(args); });
        }
    }
}
