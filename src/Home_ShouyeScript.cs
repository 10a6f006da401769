/*
 * Fish pond list tab that loads server results page by page into a scroll view. Each enable
 * subscribes to the replies and scroll events, resets the city filter to "-1" and requests page 0;
 * each disable unsubscribes. Pulling at the top reloads page 0, reaching the bottom requests the
 * next page, and GetFishpondList either reconciles page 0 with the existing rows or appends a
 * later page. Choosing a pond in the search page requests its details, and the detail reply opens
 * a FishpondPage.
 */
using System.Collections.Generic;
using System;
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class Home_ShouyeScript : MonoBehaviour {
    public Text addrNameText;
    public GameObject upMoreObj;
    public GameObject downMoreObj;

    /// <summary>
    /// Holds one child before the rows, the pond rows themselves, and downMoreObj, which is kept
    /// last.
    /// </summary>
    public GameObject content;
    public ScrollRectRef scrollRect;
    public GameObject nodataObj;
    /// <summary>
    /// Page number of the latest reply, or of the latest request made through UpdateNextPage.
    /// </summary>
    private int currentPage;

    void Start() {
       
    }

    void OnEnable() {
         AddListener();
         // Reset on every enable; addrNameText changes only while cityId is not "-1".
         GlobalData.cityId = "-1";
        UpdateAll();
    }

    void OnDisable() {
        RemoveListner();
    }

    void Update() {

    }

    public void AddListener() {
        HttpEventHandle.getInstance().GetFishpondList += GetFishpondList;  //获取鱼塘列表
        HttpEventHandle.getInstance().GetFishpondInfo += GetFishpondInfo;  //查看鱼塘详情
        scrollRect.ShowMoreObjEvent += ShowMoreObj;
        scrollRect.DownUpdateEvent += UpdateNextPage;
        scrollRect.UpUpdateEvent += UpdateAll;
    }

    public void RemoveListner() {
        HttpEventHandle.getInstance().GetFishpondList -= GetFishpondList;
        HttpEventHandle.getInstance().GetFishpondInfo -= GetFishpondInfo;
        scrollRect.ShowMoreObjEvent -= ShowMoreObj;
        scrollRect.DownUpdateEvent -= UpdateNextPage;
        scrollRect.UpUpdateEvent -= UpdateAll;
    }

    public void ClosePage() {
    }

    /*
     * 获取鱼塘列表
     */
    void GetFishpondList(ResponseMsg responseMsg) {
        nodataObj.SetActive(false);
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
        String listJson = "{ \"list\": " + jsonData["fishFarmList"].ToJson() + "}";
        ResponseVo<FishPondItemVo> responseVo = JsonUtility.FromJson<ResponseVo<FishPondItemVo>>(listJson);
        // The page number is taken from the reply, so the reply decides whether the rows are
        // replaced or appended.
        this.currentPage = int.Parse(jsonData["page"].ToString());
        if (this.currentPage == 0) {
            // An empty first page shows the no-data object and destroys every pond row.
            if (responseVo == null || responseVo.list.Count == 0) {
                nodataObj.SetActive(true);
                foreach (Transform trans in content.transform) {

                    if (trans.GetComponent<FishpondItemScript>()) {
                        Destroy(trans.gameObject);
                    }
                }
            }
            if (responseVo != null) {

                // More than two children means at least one row sits between the two fixed
                // children.
                if (content.transform.childCount > 2) {
                    if (responseVo.list.Count < content.transform.childCount - 2) {
                        // Destroys the extra rows: with 5 children (3 rows) and 1 result, j runs
                        // over 2 and 3, leaving the row at child 1 for reuse. Destroy takes effect
                        // at the end of the frame, so the loop below still counts those children.
                        for (int i = content.transform.childCount, j = responseVo.list.Count + 1; j < i - 1; j++) {
                            Destroy(content.transform.GetChild(j).gameObject);
                        }
                    }
                    //老前铺
                    for (int i = 0; i < responseVo.list.Count; i++) {
                        if (i >= content.transform.childCount - 2) {
                            GameObject go = PrefabManage.loadPerfab("Prefab/Home/Fishpond_Item", content);
                            go.GetComponent<FishpondItemScript>().SetData(responseVo.list[i]);
                        } else {
                            // A row whose item is already this same object is left alone;
                            // otherwise the row at child i+1 is given the new item.
                            if (responseVo.list[i] == content.transform.GetChild(i + 1).GetComponent<FishpondItemScript>().fishPondItem) {
                                continue;
                            } else {
                                content.transform.GetChild(i + 1).GetComponent<FishpondItemScript>().SetData(responseVo.list[i]);
                            }
                        }
                    }
                } else {
                    for (int i = 0; i < responseVo.list.Count; i++) {
                        GameObject go = PrefabManage.loadPerfab("Prefab/Home/Fishpond_Item", content);
                        go.GetComponent<FishpondItemScript>().SetData(responseVo.list[i]);
                    }
                }

                // Keeps downMoreObj after the new rows and rebuilds the layout now, so sizes are
                // correct in this frame.
                downMoreObj.transform.SetAsLastSibling();
                LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            }
        }

        if (jsonData["city"].ToString() != string.Empty) {
            string cityName = jsonData["city"].ToString();
            for (int i = 0; i < cityName.Length; i++) {
                // Cuts the name at its first '市', so "北京市" becomes "北京".
                if (cityName[i] == '市') {
                    cityName = cityName.Remove(i);
                    break;
                }
            }
            if (GlobalData.cityId != "-1") {
                addrNameText.text = cityName;
            }
        }




        // Later pages are always appended after the existing rows.
        if (this.currentPage != 0 && responseVo != null) {
            //老后铺
            for (int i = 0; i < responseVo.list.Count; i++) {
                GameObject go = PrefabManage.loadPerfab("Prefab/Home/Fishpond_Item", content);
                go.GetComponent<FishpondItemScript>().SetData(responseVo.list[i]);
            }
            downMoreObj.transform.SetAsLastSibling();
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        }


        // The end-of-list tip appears only for later pages; an empty first page shows the no-data
        // object instead.
        if (responseVo == null || responseVo.list.Count == 0) {
            if (this.currentPage != 0) {
                TipsManagerScript.getInstance().SetTipsFalse("已经到底了");
            }

        }

    }

    //=================================================================================================鱼塘信息详情
    void GetFishpondInfo(ResponseMsg responseMsg) {
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
        // "0" means the user is not logged in, so no detail page opens.
        if (jsonData["loginState"].ToString() == "0") {
            CommonEvent.getInstance().notLogged(true);
            return;
        }
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/FishpondPage");
        gameObject.GetComponent<FishpondPageScript>().SetData(responseMsg);

    }



    /*
    * 更新鱼塘列表
    */
    public void UpdateAll() {

        nodataObj.SetActive(false);
        this.currentPage = 0;
        Request(0);

    }

    /*
   * 更新鱼塘底部列表
   */
    public void UpdateNextPage() {
        // Moves to the next page before the request; the reply's page number then overwrites
        // currentPage.
        this.currentPage++;
        if (this.currentPage > 0) {
            Request(this.currentPage);
        }
    }

    public void Request(int page) {
        //调用接口

        WWWForm form = new WWWForm();

        // Latitude and longitude are sent as strings; cityId holds whatever OnEnable or other code
        // last set.
        Debug.Log("lat:" + GlobalData.lovationVo.lat + ",lon:" + GlobalData.lovationVo.lon);
        form.AddField("page", page);
        form.AddField("cityId", GlobalData.cityId);
        form.AddField("lat", GlobalData.lovationVo.lat + string.Empty);     //***String类型   ***纬度，非必填
        form.AddField("lon", GlobalData.lovationVo.lon + string.Empty);     //***String类型   ***经度，非必填
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishpond.example:8082/pondServer/controller/FishFarmUserController/getFishFarmList", form, Api.GETFISHPONDLIST);

    }

    //具体控制显示更多位置方法不建议写在父类   父类容易牵连  不方便维护
    public void ShowMoreObj(int type, bool flag, string str) {
        // Type 1 is the top indicator and type 2 the bottom one. Showing either one also opens a
        // waiting overlay, unless one named "Wating(Clone)" already exists.
        if (type == 1) {
            upMoreObj.gameObject.SetActive(flag);
            upMoreObj.GetComponentInChildren<Text>().text = str;
        } else if (type == 2) {
            downMoreObj.gameObject.SetActive(flag);
            downMoreObj.GetComponentInChildren<Text>().text = str;
        }

        if (flag == true) {
            if (GameObject.Find("Wating(Clone)")) {
                return;
            }
            PrefabManage.loadPerfab("Prefab/Wating");
        }

    }

    public void SearchFishPondClick() {
        GameObject gameObject = PrefabManage.loadPerfab("Prefab/Home/SearchFishpondPage");
        gameObject.GetComponent<SearchFishpondScript>().selectFishFarm = selectFishFarm;

    }

    /// <summary>
    /// The reply comes back through GetFishpondInfo while this tab is enabled.
    /// </summary>
    private void selectFishFarm(FishPondItemVo fishPondItemVo) {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("fishFarmId", fishPondItemVo.id);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishpond.example:8082/pondServer/controller/FishFarmUserController/getFishFarmDetail", wWWForm, Api.GETFISHPONDINFO);
    }


    public void backBtnClick() {
        ClosePage();
    }
}
