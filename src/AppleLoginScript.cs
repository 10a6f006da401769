/*
 * Signs the user in with Apple, or reuses stored account data, and posts the account fields as a
 * form to the login endpoint. Start adds the SignInWithApple component, so login works only after
 * Start has run. login hands OnLogin over as the callback, and OnLogin maps the Apple user fields
 * onto the same five form fields that autoLogin sends.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SignInWithApple;
using UnityEngine.UI;

/// <summary>
/// 苹果登录
/// </summary>
public class AppleLoginScript : MonoBehaviour
{
    private SignInWithApple signInWithApple;
    // Start is called before the first frame update
    void Start()
    {
        signInWithApple = gameObject.AddComponent<SignInWithApple> ();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 自动登录
    /// </summary>
    public void autoLogin()
    {
        // Returns when nothing is stored under userInfo; otherwise the stored JSON must hold all
        // five fields that the form copies.
        if (LocalDataStorage.getLocalStringdata("userInfo")==string.Empty)
        {
            return;
        }
        string userInfo = LocalDataStorage.getLocalStringdata("userInfo");
        JsonData userInfoJson = JsonMapper.ToObject(userInfo);
        WWWForm form = new WWWForm();
        form.AddField("openId", userInfoJson["openId"].ToString());
        form.AddField("unionId", userInfoJson["unionId"].ToString());
        form.AddField("nickname", userInfoJson["nickname"].ToString());
        form.AddField("headIconPath", userInfoJson["headIconPath"].ToString());
        form.AddField("loginType", userInfoJson["loginType"].ToString());
      

        WWWUtil.getInstance().HttpsPostAsyn("https://api.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);
    }


    public void login()
    {
        signInWithApple.Login(OnLogin);
    }

    void LoginCompletedCallback(SignInWithApple.CallbackArgs callbackArgs)
    {
        var userInfo = callbackArgs.userInfo;

        WWWForm form = new WWWForm();
        // Apple's userId goes into openId and the identity token into unionId; no avatar is sent,
        // and loginType marks the account as Apple.
        form.AddField("openId", userInfo.userId);
        form.AddField("unionId", userInfo.idToken);
        form.AddField("nickname", userInfo.displayName);
        form.AddField("headIconPath", string.Empty);
        form.AddField("loginType", "apple");
       

        WWWUtil.getInstance().HttpsPostAsyn("https://api.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);
    }

    void GetCredentialStateCallback(SignInWithApple.CallbackArgs callbackArgs)
    {
    }
    void OnLogin(SignInWithApple.CallbackArgs args)
    {
        // On error, only the message is logged and no request is sent.
        if (args.error != null)
        {
            Debug.Log("Errors occurred: " + args.error);
            return;
        }
        var userInfo = args.userInfo;
        WWWForm form = new WWWForm();
        form.AddField("openId",userInfo.userId);
        form.AddField("unionId", userInfo.idToken);
        form.AddField("nickname", userInfo.displayName);
        form.AddField("headIconPath", string.Empty);
        form.AddField("loginType", "apple");
       

        WWWUtil.getInstance().HttpsPostAsyn("https://api.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);

        // The ?? fallbacks print empty text in place of null fields.
        Debug.Log(string.Format("Display Name: {0}\nEmail: {1}\nUser ID: {2}",
            userInfo.displayName ?? string.Empty,
            userInfo.email??string.Empty,
            userInfo.userId ?? string.Empty));
    }

}
