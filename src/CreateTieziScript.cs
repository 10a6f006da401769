/*
 * Builds and submits a new post from the create-post page. Start subscribes to keyboard and HTTP
 * response events, sets the post type to 1 and requests the user's own published matches, whose
 * response fills matchBases and the activity dropdown. PublishPostClick validates the fields,
 * collects the uploaded picture paths from the first three picture slots and posts the form;
 * PublishPost shows the result and closes the page on success. uploadPicResponse reports each
 * picture upload to its slot and reveals the next slot. ClosePage removes every subscription made
 * in Start and AddListener before destroying the page.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class CreateTieziScript : MonoBehaviour, PageInterface
{

    public InputField titleIF;
    public InputField contentIF;
    public GameObject titleiamg;
    public GameObject cotnetiamg;


    public List<GameObject> pictureImageObjs;
    public GameObject chooseActivityObj;
    public Dropdown chooseAvtivityDropdown;
    public GameObject ordinaryImageObj;
    public GameObject recruitingImageObj;

    /// <summary>
    /// Starts with an empty list so the Count checks in PublishPostClick work before the match
    /// response arrives, and also after a response that returns early.
    /// </summary>
    private ResponseVo<MatchBaseVo> matchBases = new ResponseVo<MatchBaseVo> { list = new List<MatchBaseVo>() };
    /// <summary>
    /// Rebuilt on each publish click as "imgurl,listPicPath" strings, one per filled picture slot.
    /// </summary>
    private List<string> picPathList;
    /// <summary>
    /// 1 after Start and changed by OrdinaryAndRecruitingClick; a value of 2 makes PublishPostClick
    /// require at least one match.
    /// </summary>
    private int tieZiType;
    public ServerCallBackEvent uploadOriginal;
    int num = 0;
    /// <summary>
    /// MinValue makes the first click always pass the two-second check in PublishPostClick.
    /// </summary>
    private DateTime lastClickTime = DateTime.MinValue;

    public delegate void ServerCallBackEvent(string str1);


    void Start()
    {
        Mopsicus.Plugins.MobileInput.OnPrepareKeyboard += OnPrepareKeyboard;
        Mopsicus.Plugins.MobileInput.OnShowKeyboard += OnShowKeyboard;
        Mopsicus.Plugins.MobileInput.huoquID += huoquID;
        picPathList = new List<string>();
        AddListener();
        // Clearing the options before the request means the dropdown ends up holding only the
        // titles the response adds.
        chooseAvtivityDropdown.ClearOptions();
        tieZiType = 1;
        MyReleaseActivity();
    }
    private void Update()
    {
    }

    private void OnPrepareKeyboard(int id)
    {
        Debug.LogFormat("Keyboad will show");
    }

    private void OnShowKeyboard(bool isShow, int height, int id)
    {
        Debug.LogFormat("Keyboad action, show = {0}, height = {1},id={2}", isShow, height, id);
    }

    public void huoquID(int id)
    {
        if (num == 0)
        {
        }
    }

    public void OnReturn()
    {
        Debug.Log("OnReturn action");
    }

    /// <summary>  
    /// 监听输入变化  
    /// </summary>  
    /// <param name="text"></param>  
    public void OnEdit(string text)
    {
        Debug.LogFormat("OnEdit action. Text: {0}", text);
    }

    /// <summary>  
    /// 结束编辑  
    /// </summary>  
    /// <param name="text"></param>  
    public void OnEndEdit(string text)
    {
        Debug.LogFormat("OnEdit action. Text: {0}", text);
    }
    /// <summary>
    /// 添加请求监听
    /// </summary>
    public void AddListener()
    {

        // Each subscription here is removed in RemoveListner. The handlers are held by the shared
        // HttpEventHandle instance, so leaving them attached would keep calling into a destroyed
        // page.
        HttpEventHandle.getInstance().GetSelfPublishMatchByPage += GetSelfPublishMatchByPage;
        HttpEventHandle.getInstance().PublishPost += PublishPost;
        HttpEventHandle.getInstance().uploadPicResponse += uploadPicResponse;

    }
    private void loadStartLoad(int index)
    {
        lastLoadPicIndex = index;
    }
    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {
        // The picture chooser is found by its instantiated clone name and removed with the page.
        GameObject chooes = GameObject.Find("choosePicture(Clone)");
        if (chooes != null)
        {
            Destroy(chooes);
        }
        // Unsubscribing before Destroy stops queued responses from reaching this page.
        RemoveListner();
        Destroy(gameObject);
    }
    /// <summary>
    /// 移除请求监听
    /// </summary>
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().GetSelfPublishMatchByPage -= GetSelfPublishMatchByPage;
        HttpEventHandle.getInstance().PublishPost -= PublishPost;
        HttpEventHandle.getInstance().uploadPicResponse -= uploadPicResponse;
        Mopsicus.Plugins.MobileInput.OnPrepareKeyboard -= OnPrepareKeyboard;
        Mopsicus.Plugins.MobileInput.OnShowKeyboard -= OnShowKeyboard;
        Mopsicus.Plugins.MobileInput.huoquID -= huoquID;
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void StartClosePageAni()
    {
        // Only sets the Animator's IsClose flag; this method does not destroy the page.
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }
    /// <summary>
    /// 查询自己的活动
    /// </summary>
    public void MyReleaseActivity()
    {

        WWWForm form = new WWWForm();
        form.AddField("msg", -1);
        // The reply is routed by Api.GETSELFPUBLISHMATCHBYPAGE to GetSelfPublishMatchByPage.
        WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl
            + Config.getSelfPublishMatchByPage, form, Api.GETSELFPUBLISHMATCHBYPAGE);

    }
    /// <summary>
    /// Handles the 3007 response. A loginState of 0 or an errorMsg key returns early and leaves
    /// matchBases with its empty list, so PublishPostClick treats the user as having no activities.
    /// </summary>
    private void GetSelfPublishMatchByPage(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int loginState = int.Parse(jd["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
            return;
        }
        if (jd.Keys.Contains("errorMsg"))
        {
            string errorMsg = jd["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(errorMsg);
            return;
        }
        // JsonUtility cannot read a top-level JSON array, so the matchBases array is wrapped in an
        // object whose list field matches ResponseVo.
        string json = "{ \"list\": " + jd["matchBases"].ToJson().ToString() + "}";
        this.matchBases = JsonUtility.FromJson<ResponseVo<MatchBaseVo>>(json);
        if (matchBases.list.Count > 0)
        {
            for (int i = 0; i < matchBases.list.Count; i++)
            {
                // Options are appended in the same order as matchBases.list, so the dropdown value
                // doubles as an index into that list in PublishPostClick.
                Dropdown.OptionData optionData = new Dropdown.OptionData();
                optionData.text = matchBases.list[i].title;
                chooseAvtivityDropdown.options.Add(optionData);
            }
            // Adding to options directly does not refresh the caption, so the first title is shown
            // by hand.
            chooseAvtivityDropdown.captionText.text = matchBases.list[0].title;

        }



    }
    /// <summary>
    /// 发布活动
    /// </summary>
    public void PublishPostClick()
    {
        DateTime now = DateTime.Now;
        //判断是否是快速连续点击
        if ((now - lastClickTime).TotalSeconds < 2)
        {
            return;
        }
        lastClickTime = now;
        // An empty title or content always fails; an empty match list fails only for type 2 posts.
        if (this.titleIF.text == string.Empty
            || this.contentIF.text == string.Empty
            || (tieZiType == 2 && matchBases.list.Count <= 0))
        {
            TipsManagerScript.getInstance().SetTipsFalse2("填写数据不全！");
            return;
        }
        // Length counts UTF-16 characters, so the content needs at least 10 of them.
        if (contentIF.text.ToString().Length < 10)
        {
            TipsManagerScript.getInstance().SetTipsFalse2("帖子内容最少10个字！");
            return;
        }

        // A fresh list per click keeps entries from earlier attempts out of this request.
        picPathList = new List<string>();
        // Reads exactly the first three slots, so pictureImageObjs needs at least three entries;
        // an empty imgurl marks a slot with nothing uploaded.
        for (int i = 0; i < 3; i++)
        {
            if (pictureImageObjs[i].GetComponent<UploadImageScript>().imgurl != string.Empty)
            {
                picPathList.Add(pictureImageObjs[i].GetComponent<UploadImageScript>().imgurl + "," + pictureImageObjs[i].GetComponent<UploadImageScript>().listPicPath);
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("title", this.titleIF.text);
        form.AddField("content", this.contentIF.text);
        form.AddField("postType", this.tieZiType);
        // The selected dropdown index picks the match id; with no matches the field falls back to
        // 1.
        if (matchBases.list.Count > 0)
            form.AddField("matchId", this.matchBases.list[this.chooseAvtivityDropdown.value].id);
        else
            form.AddField("matchId", 1);
        // Sent as a JSON array of strings.
        form.AddField("picPathList", JsonMapper.ToJson(picPathList));
        WWWUtil.getInstance().HttpsPostAsyn(Config.httpRequestUrl + Config.publishPost, form, Api.PUBLISH_POST);
    }

    private void PublishPost(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);

        int requestResult = int.Parse(jd["resultType"].ToString());
        // 1 shows success and closes the page, 2 raises the not-logged-in event, 10 and 11 show
        // failure tips; any other value does nothing.
        switch (requestResult)
        {
            case 1:
                TipsManagerScript.getInstance().SetTipsTrue2("发布成功!!!");
                ClosePage();
                break;
            case 2:
                if (CommonEvent.getInstance().notLogged != null)
                    CommonEvent.getInstance().notLogged(true);
                break;
            case 10:
                TipsManagerScript.getInstance().SetTipsFalse2("系统繁忙，请稍后再试!!!");
                break;
            case 11:
                TipsManagerScript.getInstance().SetTipsFalse2("保存失败!!!");
                break;
        }
    }
    /// <summary>
    /// 上传回调
    /// </summary>
    /// <param name="response"></param>
    private void uploadPicResponse(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);
        int statusCode = int.Parse(jd["statusCode"].ToString());
        // The index in the response names the slot. A success for slot 0 reveals slot 1; a success
        // for the last slot reveals nothing more.
        int index = int.Parse(jd["index"].ToString());
        if (statusCode == 0)
        {
            string path = jd["picPath"].ToString();
            string listPicPath = jd["listPicPath"].ToString();
            pictureImageObjs[index].GetComponent<UploadImageScript>().uploadSuccess(path, listPicPath);
            if (index < pictureImageObjs.Count - 1)
            {
                pictureImageObjs[index + 1].gameObject.SetActive(true);
            }

        }
        else
        {
            // On any nonzero statusCode the slot's uploadFail is called.
            string errorMsg = jd["errorMsg"].ToString();
            pictureImageObjs[index].GetComponent<UploadImageScript>().uploadFail();
        }
    }
    /// <summary>
    /// 帖子类型点击
    /// </summary>
    public void OrdinaryAndRecruitingClick(int type)
    {
        // The type comes from the button's parameter; 2 adds the match requirement in
        // PublishPostClick.
        this.tieZiType = type;
    }
    /// <summary>
    /// ：打开活动界面
    /// </summary>
    public void OpenActivity()
    {

        // The activity page is loaded first, then this page closes itself.
        GameObject createPage = PrefabManage.loadPerfab("Prefab/Activity/CreateActivityPage");
        ClosePage();
    }
    private void uploadImageReturn(string path, string listPicPath)
    {
        // Appends the path and reveals the slot at the new count while fewer than three are held;
        // after the first path, the count is 1 and slot 1 appears.
        this.picPathList.Add(path);
        if (this.picPathList.Count < 3)
        {
            this.pictureImageObjs[this.picPathList.Count].SetActive(true);
        }
    }
    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void backBtnClick()
    {

        ClosePage();
    }


    /// <summary>
    /// Set by loadStartLoad; -1 means no slot has started loading.
    /// </summary>
    int lastLoadPicIndex = -1;



}
