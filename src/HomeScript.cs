/*
 * Root home page that switches among four tab pages, restores a saved login and handles the login
 * reply. On Start it subscribes to the login and red-envelope replies, then, if a "userInfo"
 * record exists, logs in again through the apple or wechat path that the record names. A
 * successful login saves the reply together with its login type, which autoLogin reads next time.
 * It also passes the server's random code and user id to WWWUtil, fills the "me" tab and requests
 * the red-envelope list. That reply opens a NewPeopleRedEnvelope page when the list is not empty.
 * Escape closes the topmost non-permanent sibling page, or offers to quit when every sibling is
 * permanent and the home page is the first child.
 */
using System.Collections.Generic;
using System;
using LitJson;

using UnityEngine;
using UnityEngine.UI;

using AssemblyCSharp;

public class HomeScript : MonoBehaviour {

    public Home_ShouyeScript home_ShouyeScript;
    public Home_ActivityScript home_ActivityScript;
    public Home_TieziScript home_TieziScript;
    public Home_MyselfScript home_MyselfScript;

    public List<GameObject> pageList;
    public List<Toggle> toggles;

    /// <summary>
    /// Index into pageList of the visible tab; pageClick treats pageList[0] as the shown page until
    /// the first switch.
    /// </summary>
    int currentPageIndex;

    void Start() {
        this.AddListener();
        this.autoLogin();
    }

    void autoLogin() {  //*****自动登陆
        // An empty stored value means no earlier login, so nothing is sent.
        if (LocalDataStorage.getLocalStringdata("userInfo") == String.Empty) {
            return;
        }
        String userInfo = LocalDataStorage.getLocalStringdata("userInfo");//读取本地数据

        // The record was saved by LoginResponse with loginType added; any value other than "apple"
        // takes the wechat path.
        JsonData jsondata = JsonMapper.ToObject(userInfo);
        if (jsondata["loginType"].ToString() == "apple") {
            GlobalData.getInstance().appleLogin.autoLogin();
        } else {
            GlobalData.getInstance().wechatOperate.autoLogin();
        }

    }
    void Update() {
        // Unity reports the Android back button as Escape, so this also handles the back button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            exitClick();
        }
    }


    public void AddListener() {
        HttpEventHandle.getInstance().GetUserCanGetRedMoneyList += GetUserCanGetRedMoneyList;    //j进入后获取红包
        HttpEventHandle.getInstance().LoginResponse += LoginResponse;   //登陆返回结果
        
        

    }

    /// <summary>
    /// Listeners are removed before Destroy, so HttpEventHandle keeps no handler pointing at the
    /// destroyed page.
    /// </summary>
    public void ClosePage() {
        RemoveListner();
        Destroy(this.gameObject);
    }

    public void RemoveListner() {
        HttpEventHandle.getInstance().GetUserCanGetRedMoneyList -= GetUserCanGetRedMoneyList;
        HttpEventHandle.getInstance().LoginResponse -= LoginResponse;

        // Also unsubscribes all four tab scripts, so each of those fields must be assigned.
        this.home_ShouyeScript.RemoveListner();
        this.home_ActivityScript.RemoveListner();
        this.home_TieziScript.RemoveListner();
        this.home_MyselfScript.RemoveListner();
        
    }


    /*
     * 底部切换方法
     * 0 首页
     * 1 活动
     * 2 发现
     * 3 我的
     */
    public void pageClick(int currentPageIndex) {
        // Clicking the tab already shown does nothing.
        if (this.currentPageIndex == currentPageIndex) {
            return;
        }
        // Hides the old page before showing the new one: a click on 2 from 0 hides pageList[0] and
        // shows pageList[2].
        pageList[this.currentPageIndex].SetActive(false);
        pageList[currentPageIndex].SetActive(true);
        this.currentPageIndex = currentPageIndex;

        switch (this.currentPageIndex) {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    public void ChooseCityClick() {
        PrefabManage.loadPerfab("Prefab/Home/ChooseCityPage");
    }
    //登陆返回结果
    void LoginResponse(ResponseMsg response) {
        Debug.Log("登陆成功!");
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);

        // "1" means success; any other value counts as a failed registration or a disabled
        // account.
        if (jsonData["loginState"].ToString() == "1") {

            
            
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(false);
            }
            //登陆成功

            JsonData jsonLoginResponseVo = jsonData["loginResponseVo"];
            // Adds the login type to the saved record so autoLogin can choose the same login path
            // next time.
            jsonLoginResponseVo["loginType"] = jsonData["loginType"].ToString();
            LocalDataStorage.saveLocalStringData("userInfo", jsonLoginResponseVo.ToJson());

            // An independent copy of the record, loginType included, built by re-parsing its JSON.
            JsonData loginResponseVo = JsonMapper.ToObject(jsonData["loginResponseVo"].ToJson());



            int fishFarnRedPackNum = int.Parse(jsonData["fishFarnRedPackNum"].ToString());        //可用鱼塘红包
            int systemRedPackNum = int.Parse(jsonData["systemRedPackNum"].ToString());            //可用的系统红包

            string randomCode = jsonData["randNum"].ToString();
            // WWWUtil receives the random code and user id before the red-envelope request below
            // is sent.
            WWWUtil.getInstance().setSystemRandomCode(randomCode, int.Parse(jsonLoginResponseVo["id"].ToString()));

            string phoneNum = loginResponseVo["phoneNum"].ToString();
            bool phoneNumFlag;
            // The flag is true only when the reply holds a non-empty phone number.
            if (phoneNum != string.Empty) {
                phoneNumFlag = true;
            } else {
                phoneNumFlag = false;
            }

            this.home_MyselfScript.SetLoginData(loginResponseVo["nickname"].ToString(), loginResponseVo["headIconPath"].ToString(), loginResponseVo["money"].ToString(), fishFarnRedPackNum, systemRedPackNum, phoneNumFlag, jsonLoginResponseVo["loginType"].ToString());

            WWWForm form = new WWWForm();
            // The reply arrives at GetUserCanGetRedMoneyList through the subscription made in
            // AddListener.
            WWWUtil.getInstance().HttpsPostAsyn("https://api.fishpond.example:8082/pondServer/controller/DiscountController/getUserCanGetRedMoneyList", form, Api.GETUSERCANGETREDMONEYLIST);

        } else {
            //新账户注册失败，

            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
            TipsManagerScript.getInstance().SetTipsFalse("注册新账户失败，或账户被禁用!");
        }


    }

    //登陆成功后查询是否有可以领取的新人注册红包
    void GetUserCanGetRedMoneyList(ResponseMsg responseMsg) {
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
        int loginState = int.Parse(jsonData["loginState"].ToString());
        // An expired login raises notLogged(true) and shows nothing.
        if (loginState == GlobalData.LLOGIN_EXPIRE) {
            if (CommonEvent.getInstance().notLogged != null) {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }

        if (jsonData.Keys.Contains("allRedMoneyBaseList")) {
            // Wraps the array in an object with a "list" field, because JsonUtility cannot parse a
            // bare top-level array.
            String listJson = "{ \"list\": " + jsonData["allRedMoneyBaseList"].ToJson() + "}";
            ResponseVo<RedMoneyBaseVo> responseVo = JsonUtility.FromJson<ResponseVo<RedMoneyBaseVo>>(listJson);

            if (responseVo != null && responseVo.list.Count > 0) {
                GameObject gameObject = PrefabManage.loadPerfab("Prefab/MySelf/NewPeopleRedEnvelope");
                gameObject.GetComponent<NewPeopleRedEnvelopeScript>().SetData(responseVo.list);
            }
        }
    }
    //回退按钮
    public void backBtnClick() {
        ClosePage();
    }

    //退回到登陆界面
    void ToLogIn() {
        // Closes every non-permanent sibling through PageInterface, then selects tab 3 both on its
        // toggle and through pageClick before starting the wechat login.
        foreach (Transform trans in transform.parent) {
            if (trans.tag != "permanent") {
                trans.gameObject.GetComponent<AssemblyCSharp.PageInterface>().ClosePage();
            }
        }
        toggles[3].isOn = true;
        pageClick(3);
        home_MyselfScript.WechatLogin();
    }








    private DateTime lastCilckBackTime = new DateTime();
    private int clickCount = 0;
    private void exitClick() {
  
       
        GameObject goTransform = transform.parent.gameObject;
        // Walks from the last child down, so the topmost page is checked first, and only one page
        // closes per press.
        for (int i = goTransform.transform.childCount-1;i>=0 ;i--) {   //遍历此父物体子物体
            if (goTransform.transform.GetChild(i).tag != "permanent") {
                goTransform.transform.GetChild(i).gameObject.GetComponent<PageInterface>().ClosePage();
                return;
            } else {

                
                // The quit dialog appears only when HomePage is the first child; okClick quits the
                // application and cancleClick does nothing.
                if (goTransform.transform.GetChild(i).name == "HomePage"&&i == 0) {
                    //弹出框
                    TipsManagerScript.getInstance().loadDialog("退出应用", string.Empty, okClick, cancleClick);


                }
            }
        }
           
    }
    void okClick() {
        Application.Quit();
    }
    void cancleClick() {

    }
}
