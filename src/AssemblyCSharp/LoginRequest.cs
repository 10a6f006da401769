/*
 * Builds the login payload string. Non-null input passes through unchanged. Null input makes a
 * LoginVo with fixed values and the device IP, serializes it with LitJson, and also seeds
 * GlobalData with that LoginVo and a matching AccountVo, so GlobalData holds account data with no
 * server reply parsed. getInstance lazily creates one shared instance.
 */
using System;
using System.Net.NetworkInformation;


using UnityEngine;
using LitJson;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class LoginRequest
    {
        private static LoginRequest _instance;
        /// <summary>
        /// Public, so instances besides the shared one can still be made.
        /// </summary>
        public LoginRequest() { }

        public static LoginRequest getInstance()
        {
            if (_instance == null)
            {
                _instance = new LoginRequest();
            }
            return _instance;
        }

        public string GetLoginMessage(string data)
        {
            if (data == null)
            {

                LoginVo logInVo = new LoginVo();
                logInVo.openId = "demo-open-id-0001";
                logInVo.nickName = "NickName1";
                logInVo.headIcon = "imgicon";
                logInVo.unionid = "demo-union-id-0001";
                logInVo.province = "sichuan";
                logInVo.city = "chengdou";
                logInVo.sex = 1;
                logInVo.IP = GlobalData.getInstance().getIpAddress();
                data = JsonMapper.ToJson(logInVo);

                GlobalData.loginVo = logInVo;
                // A fresh AccountVo, so id, uuid and amount stay 0, createClubId stays -1, and
                // province is not copied and stays null.
                GlobalData.loginResponseData = new AccountVo();
                GlobalData.loginResponseData.city = logInVo.city;
                GlobalData.loginResponseData.openId = logInVo.openId;
                GlobalData.loginResponseData.nickName = logInVo.nickName;
                GlobalData.loginResponseData.headIconIndex = logInVo.headIcon;
                GlobalData.loginResponseData.unionid = logInVo.unionid;
                GlobalData.loginResponseData.sex = logInVo.sex;
                GlobalData.loginResponseData.IP = logInVo.IP;
            }
            return data;
        }
        
    }

    /// <summary>
    /// Serialized with LitJson's JsonMapper, which writes its public fields as JSON keys.
    /// </summary>
    [Serializable]
    public class LoginVo
    {
        public string openId;
        public string nickName;
        public string headIcon;
        public string unionid;
        public string province;
        public string city;
        public int sex;
        public string IP;
    }
}
