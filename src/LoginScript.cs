/*
 * Login page controller: the login button starts the social-account login through GlobalData and
 * shows a wait message that stays up. One second after the reply arrives, LoginCallBack stores the
 * parsed AccountVo in GlobalData, hides the wait message and destroys the page. ClosePage is the
 * single exit, used by both the callback and the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using AssemblyCSharp;

public class LoginScript : MonoBehaviour,PageInterface
{
    public InputField userNameInputField;
    public InputField pwdInputField;
    public Toggle isSaveDataToggle;
    private int tapCount;
    // Use this for initialization
    void Start()
    {
        AddListener();
        InitUI();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void AddListener()
    {
    }
    public void RemoveListner()
    {

    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(gameObject);
    }

    private void InitUI()
    {

    }

    public void login() {
        doLogin();
        GameObject.Find("ResidentObj").GetComponent<ResidentScript>().showWaitingObjNoHide("请等待...");
    }

    public void doLogin()
    {
        GlobalData.getInstance().wechatOperate.login();
    }

    /// <summary>
    /// Does nothing unless run through StartCoroutine. WaitForSeconds follows Time.timeScale, so
    /// the delay stretches, or never ends, when the time scale is changed.
    /// </summary>
    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

    //login CallBack
    public void LoginCallBack(ResponseMsg response)
    {
        StartCoroutine(DelayToInvokeDo(() =>
        {
            // An empty message leaves the wait message shown and the page open.
            if (!string.IsNullOrEmpty(response.mesgContent))
            {
                GlobalData.loginResponseData = JsonUtility.FromJson<AccountVo>(response.mesgContent);
                GameObject.Find("ResidentObj").GetComponent<ResidentScript>().hideWaitingObj();
                ClosePage();
            }
        }, 1));
    }


    public void backBtnClick(){
        ClosePage();
    }


}
