/*
 * Handles WeChat login and sharing through ShareSDK, sending login and share-order results to the
 * game server through WWWUtil. Start attaches two handlers to shareSdk. Login either posts fixed
 * test fields in the editor or asks ShareSDK for WeChat user info, which getUserInforCallback
 * turns into the same login form that autoLogin rebuilds from saved JSON. Each share method builds
 * a ShareContent and hands it to shareSdk. Only shareOrder sets isShareorder and OrderID, so that
 * a successful share reported to onShareCallBack also posts the order id. Screenshot sharing first
 * saves the screen as a PNG, then shares that file's path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using cn.sharesdk.unity3d;
using Mopsicus.Plugins;
using AssemblyCSharp;

public class WechatOperateScript : MonoBehaviour {
	/// <summary>
	/// Start attaches the callbacks only when this is set. The non-editor login path and every
	/// share method call it directly.
	/// </summary>
	public ShareSDK shareSdk;  
	//截屏存储路径
	private string picPath;
	/// <summary>
	/// Set true only by shareOrder and false by every other share entry point, so the most recently
	/// started share decides whether onShareCallBack posts OrderID.
	/// </summary>
	private bool isShareorder;
	/// <summary>
	/// Order id sent to the server after a successful share while isShareorder is true.
	/// </summary>
	private string OrderID;
	// Use this for initialization
	void Start () 
	{
		Debug.Log (" WechatOperateScript Start ##########");
		if (shareSdk != null) {
			// Login results come back through showUserHandler, so login only completes after this
			// assignment.
			shareSdk.showUserHandler = getUserInforCallback;
			shareSdk.shareHandler = onShareCallBack;
		}
	}
	// Update is called once per frame
	void Update()
	{
		
	}


	public void login()
	{
		// The editor path skips ShareSDK entirely and posts test data through testLogin.
		if (Application.isEditor) {
			testLogin ();
		} else {
			// Any stored WeChat authorization is cancelled before user info is requested. The
			// result is delivered to getUserInforCallback.
			shareSdk.CancelAuthorize (PlatformType.WeChat);
			shareSdk.GetUserInfo (PlatformType.WeChat);
		}

	}

	public void autoLogin()
	{
		// An empty stored value means no saved user info, and no request is sent.
		if (LocalDataStorage.getLocalStringdata ("userInfo") == string.Empty) {
			return;
		}
		string strInfo = LocalDataStorage.getLocalStringdata ("userInfo");
		// The stored JSON is read with the same key names as the form fields, e.g. "openId" and
		// "headIconPath".
		JsonData jsonData = JsonMapper.ToObject (strInfo);

		WWWForm form = new WWWForm ();
		form.AddField ("openId", jsonData["openId"].ToString());
		form.AddField ("unionId", jsonData["unionId"].ToString());
		form.AddField ("nickname", jsonData["nickname"].ToString());
		form.AddField ("headIconPath", jsonData["headIconPath"].ToString());
		form.AddField ("loginType", jsonData["loginType"].ToString());
		WWWUtil.getInstance ().HttpsPostAsyn ("https://www.fishgame.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);
	}

	/// <summary>
	/// The response state is not checked; only whether data is null. The SDK keys are renamed for
	/// the server: openid becomes openId, unionid becomes unionId, and headimgurl becomes
	/// headIconPath.
	/// </summary>
	public void getUserInforCallback(int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		Debug.Log ("获取个人信息成功");
		if (data != null) {
			Debug.Log (MiniJsonExtensions.toJson(data));
			LoginVo loginVo = new LoginVo ();
			try{
				WWWForm form = new WWWForm ();
				form.AddField ("openId", data ["openid"].ToString());
				form.AddField ("unionId", data ["unionid"].ToString());
				form.AddField ("nickname", data["nickname"].ToString());
				form.AddField ("headIconPath", data["headimgurl"].ToString());
				form.AddField ("loginType", "wechat");
				WWWUtil.getInstance ().HttpsPostAsyn ("https://www.fishgame.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);

			}catch (Exception e){
				Debug.Log("微信接口有变动！" + e.Message);
				TipsManagerScript.getInstance().SetTipsFalse("请先打开你的微信客户端");
			}
		} else {
			TipsManagerScript.getInstance().SetTipsFalse("微信登录失败");
		}
	}
	//分享回调方法
	public void onShareCallBack (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{        
		//分享成功
		if (state == ResponseState.Success) {
			TipsManagerScript.getInstance().SetTipsTrue("分享成功");
			// Because the flag persists, a later successful share still posts the last OrderID
			// unless another share method has reset the flag.
			if (isShareorder) {
				WWWForm form = new WWWForm ();
				form.AddField ("orderId", OrderID);
				WWWUtil.getInstance ().HttpsPostAsyn ("https://www.fishgame.example:8082/appServer/controller/ShareController/shareOrder", form, Api.SHAREORDER);
		
			}
		}else if(state==ResponseState.Fail)
		{
			Debug.Log("shar fail :"+result["error_msg"]);
		}
	}


	//分享成就到微信
	public void shareAchievementToWeChat(PlatformType platformType)
	{
		isShareorder = false;
		// The capture runs as a coroutine so that it can wait for the end of the frame, when the
		// screen is fully rendered for ReadPixels.
		StartCoroutine (GetCapture (platformType));
	}

	//分享方法
	void shareAchievement(PlatformType platformType)
	{
		// Sends an image-only share with empty text, using the file GetCapture just wrote to
		// picPath.
		ShareContent sc = new ShareContent ();
		sc.SetText (string.Empty);      
		sc.SetImagePath (picPath);
		sc.SetShareType ((int)ContentType.Image);
		sc.SetObjectID(string.Empty);
		sc.SetShareContentCustomize(platformType, sc);
		shareSdk.ShareContent (platformType, sc);
	}


	//截屏方法
	IEnumerator GetCapture(PlatformType platformType)
	{
		//等待渲染线程结束
		yield return new WaitForEndOfFrame ();
		//选择保存路径
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Mobile players and unlisted platforms use persistentDataPath. Windows players and
			// the editor use dataPath.
			picPath = Application.persistentDataPath;
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			picPath = Application.dataPath;
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			picPath = Application.dataPath;
			// In the editor, dataPath ends in the project's Assets folder, so "C:/Proj/Assets"
			// becomes "C:/Proj" and the PNG lands in the project root. Replace removes every
			// "/Assets" occurrence, not just the last one.
			picPath = picPath.Replace ("/Assets", "");
		}
		else
		{
			picPath = Application.persistentDataPath;
		}
		// The file name is fixed, so each capture overwrites the previous one.
		picPath = picPath + "/screencapture.png"; //注意这里的文件夹要存在，不然会报错
		Debug.Log ("picPath:" + picPath);
		int width = Screen.width;  
		int height = Screen.height;  
		// The texture matches the full screen size, with RGB24 and no mipmaps. The ReadPixels call
		// below copies the rect starting at the screen origin.
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);  
		// 读取屏幕像素信息并存储为纹理数据，  
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0,true);  
		// 应用  
		tex.Apply ();  
		// Encode texture into PNG  
		byte[] imagebytes = tex.EncodeToPNG ();  
		// Compression runs after EncodeToPNG, so the PNG bytes already captured are unaffected.
		tex.Compress (false);
		Debug.Log ("imagebytes:" + imagebytes);
		// Any existing file is deleted before the new bytes are written.
		if (File.Exists (picPath)) {
			File.Delete (picPath);
		}
		File.WriteAllBytes (picPath,imagebytes);//存储  
		// The texture is destroyed once its bytes are on disk, releasing its memory before
		// sharing.
		Destroy (tex);
		shareAchievement (platformType);
	}

	#region 工具
	public void inviteFriend()
	{
	}

	//邀请
	public void inviteFriendChexuan()
	{
		isShareorder = false;
		string content =string.Empty;
		ShareContent shareContent = new ShareContent ();
		// The title has only fixed text; no room or club number is appended.
		shareContent.SetTitle ("打黑枪，"+"房间名: "+"俱乐部号:");
		shareContent.SetText (content);
		shareContent.SetUrl ("http://download.fishgame.example/chexuan");
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}

	public void inviteFriendClubChexuan(int clubId)
	{
		isShareorder = false;
		string content = "快快加入俱乐部，和我的小伙伴一起战斗!";
		ShareContent shareContent = new ShareContent ();
		// The club number is concatenated straight into the title, e.g. clubId 1024 gives a title
		// ending in "1024".
		shareContent.SetTitle ("打黑枪，俱乐部号："+clubId);
		shareContent.SetText (content);
        shareContent.SetUrl("http://download.fishgame.example/chexuan");
		shareContent.SetImageUrl("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}


	/// <summary>
	/// The caller supplies the link; only the icon, the type and the object id are fixed.
	/// </summary>
	public void shareAppToFriend(string title,string content,string url)
	{
		isShareorder = false;
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareRedmoney(string title,string content,int id)
	{
		isShareorder = false;
		// Only the title is percent-escaped and the id is appended raw. For example, id 7 with
		// title "A B" ends the URL with "?id=7&title=A%20B". The same pattern is used by the
		// group-buy, post, shop and activity shares below.
		string url = "http://www.fishgame.example:8080/manageServer/html/shop_redmoney.html?id="+id+"&title="+Uri.EscapeDataString(title);
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareGroupBuy(string title,string content,int id)
	{
		isShareorder = false;
		string url = "http://www.fishgame.example:8080/manageServer/html/group_buy.html?id="+id+"&title="+Uri.EscapeDataString(title);
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareOrder(string orderid)
	{
		// The flag and order id are set before the share starts so that the asynchronous callback
		// can read them.
		isShareorder = true;
		OrderID = orderid;
		string url = "http://www.fishgame.example:8080/manageServer/html/order.html";
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle ("鱼炮炮");
		shareContent.SetText ("在《鱼炮炮》买票能打折，快来领取红包钓鱼吧！！！");
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareTiezi(string title,string content,int id)
	{
		isShareorder = false;
		string url = "http://www.fishgame.example:8080/manageServer/html/tiezi.html?id="+id+"&title="+Uri.EscapeDataString(title);
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareShop(string title,string content,int id)
	{
		isShareorder = false;
		string url = "http://www.fishgame.example:8080/manageServer/html/shop.html?id="+id+"&title="+Uri.EscapeDataString(title);
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	public void shareActivity(string title,string content,string id)
	{
		isShareorder = false;
		// The id here is a string and is appended without escaping.
		string url = "http://www.fishgame.example:8080/manageServer/html/match.html?id="+id+"&title="+Uri.EscapeDataString(title);
		ShareContent shareContent = new ShareContent ();
		shareContent.SetTitle (title);
		shareContent.SetText (content);
		shareContent.SetUrl (url);
		shareContent.SetImageUrl ("http://www.fishgame.example/icon96.png");
		shareContent.SetShareType ((int)ContentType.Webpage);
		shareContent.SetObjectID(string.Empty);
		shareSdk.ShareContent (PlatformType.WeChat, shareContent);
	}
	#endregion

	/// <summary>
	/// Editor-only login with fixed placeholder fields; unionId uses the integer AddField overload.
	/// </summary>
	private void testLogin()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("openId", "test_open_id_0000000000000000");
		form.AddField ("unionId", 123);
		form.AddField ("nickname", "按时11");
		form.AddField ("headIconPath", "很快就收到");
		form.AddField ("loginType", "wechat");
		WWWUtil.getInstance ().HttpsPostAsyn ("https://www.fishgame.example:8082/appServer/controller/UserAccountController/login", form, Api.LOGIN);
	}
}
