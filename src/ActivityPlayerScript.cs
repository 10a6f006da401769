/*
 * Shows the paged list of users signed up for one match, one row per user under content. A first
 * getMatchSignUpUser call records orderId and asks the server for a page. The reply comes back
 * through the GetMatchSignUpUser event and either replaces the rows (page 1) or appends to them
 * (later pages). Pulling the scroll view at the top reloads page 1 and pulling at the bottom asks
 * for the next page, both with the stored orderId. Listeners are attached in Start and detached in
 * ClosePage before the object is destroyed.
 */
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPlayerScript : MonoBehaviour, PageInterface
{
    public GameObject upMoreObj;

    public GameObject downMoreObj;

    public GameObject content;

    public ScrollRectRef scrollRect;
    /// <summary>
    /// Page of the last request, then replaced by the page number the server reports.
    /// </summary>
    private int currentPage = 1;

    /// <summary>
    /// Empty until getMatchSignUpUser is first called; the scroll refreshes post it as is.
    /// </summary>
    string orderId = string.Empty;
    // Use this for initialization
    void Start()
    {
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //添加事件
    public void AddListener()
    {
        HttpEventHandle.getInstance().GetMatchSignUpUser += GetMatchSignUpUser;
        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }

    //移除事件
    public void RemoveListner()
    {
        // HttpEventHandle is a shared instance that outlives this page, so a handler left attached
        // would still be called after the page is gone.
        HttpEventHandle.getInstance().GetMatchSignUpUser -= GetMatchSignUpUser;

        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(gameObject);
    }

    public void UpdateAll()
    {
        currentPage = 1;
        getMatchSignUpUser(currentPage, orderId);
    }

    public void UpdateNextPage()
    {
        // Advanced before the request; the reply then sets it to the page the server returned.
        currentPage++;
        getMatchSignUpUser(currentPage, orderId);
    }
    public void ShowMoreObj(int type, bool flag, string str)
    {
        // Type 1 is the top indicator and 2 the bottom one; any other type only reaches the
        // loading check.
        if (type == 1)
        {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        }
        else if (type == 2)
        {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }
        if (flag == false)
        {
            // Only one loading prefab is shown at a time; an existing one is found by its clone
            // name.
            if (GameObject.Find("Wating(Clone)"))
            {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating", content);
        }
    }
    /// <summary>
    /// 获取报名用户
    /// </summary>
    /// <param name="index"></param>
    /// <param name="orderid"></param>
    public void getMatchSignUpUser(int index, string orderid)
    {
        // Stores orderid so later refreshes reuse it.
        orderId = orderid;
        WWWForm form = new WWWForm();
        form.AddField("msg", orderId);
        form.AddField("page", index);

        WWWUtil.getInstance().HttpsPostAsyn("https://www.server.example:8082/syratixServer/controller/MatchController/getMatchSignUpUser", form, Api.GETMATCGSIGNUPUSER);
    }

    private void GetMatchSignUpUser(ResponseMsg response)
    {
        JsonData jd = JsonMapper.ToObject(response.mesgContent);

        int loginState = int.Parse(jd["loginState"].ToString());

        // An expired login raises notLogged and leaves the list as it is.
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
                CommonEvent.getInstance().notLogged(true);
            return;
        }
        if (jd.Keys.Contains("errorMsg") == false)
        {

            MatchSignUpPageVo matchSignUpPage = JsonUtility.FromJson<MatchSignUpPageVo>(jd["pageVo"].ToJson());

            currentPage = matchSignUpPage.currentPage;
            // Page 1, or a reported 0, clears old rows first; only children with
            // ActivityPlayerItemScript are removed, so the indicators stay.
            if (currentPage <= 1)
            {
                foreach (Transform tran in content.transform)
                {
                    ActivityPlayerItemScript activityPlayerItem = tran.GetComponent<ActivityPlayerItemScript>();
                    if (activityPlayerItem)
                    {
                        Destroy(tran.gameObject);
                    }
                }
            }

            // An appended page numbers on from the rows already shown.
            int shown = currentPage <= 1 ? 0 : content.GetComponentsInChildren<ActivityPlayerItemScript>(false).Length;
            // Destroy takes effect only at the end of the frame, so cleared rows would still be
            // counted, and page 1 therefore starts from zero. With 20 active rows shown, a page-2
            // reply numbers its rows 21, 22 and so on.
            for (int i = 0; i < matchSignUpPage.userBases.Count; i++)
            {
                GameObject activityPlayerItem = PrefabManage.loadPerfab("Prefab/Activity/ActivityPlayer_Item", content);

                activityPlayerItem.GetComponent<ActivityPlayerItemScript>().number.text = (shown + i + 1) + string.Empty;

                activityPlayerItem.GetComponent<ActivityPlayerItemScript>().
                    activityPlayerItemAssignment(matchSignUpPage.userBases[i]);
            }

            // Keeps the bottom indicator below the new rows. The rebuild sizes content at once so
            // the scroll view sees its new height in this frame.
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());

        }
        else
        {
            // The server's error text is shown as a failure tip.
            string msg = jd["errorMsg"].ToString();
            TipsManagerScript.getInstance().SetTipsFalse(msg);
        }
    }


    /// <summary>
    /// /返回
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
