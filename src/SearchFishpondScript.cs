/*
 * Searches fish ponds by text near the saved location and lists the results. A request posts the
 * input and coordinates, and the reply arrives through the SearchFishpondList event. That handler
 * rebuilds the item list and wires each item back to this page. Picking an item forwards the pond
 * to this page's selectFishFarm subscriber and starts the close animation.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using AssemblyCSharp;

/// <summary>
/// 搜索鱼池页面脚本
/// </summary>
public class SearchFishpondScript : MonoBehaviour, PageInterface
{
    public delegate void eventHandle(FishPondItemVo fishPondItemVo);
    public eventHandle selectFishFarm;

    public InputField inputField;
    public GameObject content;
    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().SearchFishpondList += new HttpEventHandle.ServerCallBackEvent(SearchFishpondList);
    }

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().SearchFishpondList -= new HttpEventHandle.ServerCallBackEvent(SearchFishpondList);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Subscribes before the first request so the reply is not missed; the first search sends
        // whatever the input holds when the page opens.
        AddListener();
        inputField.ActivateInputField();
        GetFishList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// 开始退出页面动画
    /// </summary>
    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
        
    }

    /// <summary>
    /// 输入完成确认
    /// </summary>
    public void InputEnd()
    {
        Debug.Log(inputField.text);
        GetFishList();
    }

    /// <summary>
    /// 获取鱼池列表
    /// </summary>
    public void GetFishList()
    {
        WWWForm form = new WWWForm();
        form.AddField("searchInfo", inputField.text);
        // Coordinates come from GlobalData.lovationVo and are 0 when none were saved locally.
        form.AddField("lat", GlobalData.lovationVo.lat.ToString());
        form.AddField("lon", GlobalData.lovationVo.lon.ToString());
        WWWUtil.getInstance().HttpsPostAsyn("https://www.app-server.example:8082/syratixServer/controller/FishFarmUserController/searchFishFarm", form, Api.SEARCHFISHPONDLIST);
    }

    /// <summary>
    /// 搜索鱼池列表回调
    /// </summary>
    /// <param name="responseMsg"></param>
    public void SearchFishpondList(ResponseMsg responseMsg)
    {
        // Removes earlier results, but only children carrying SearchFishpondItemScript, so other
        // children of content stay. Destroy takes effect at frame end, so it does not disturb this
        // loop.
        foreach (Transform trans in content.transform)
        {
            if (trans.GetComponent<SearchFishpondItemScript>())
            {
                Destroy(trans.gameObject);
            }

        }
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);
       
        // The reply is a bare JSON array; JsonUtility cannot parse a top-level array, so it is
        // wrapped as {"list": ...} to fill ResponseVo.list.
        string str = "{ \"list\": " + responseMsg.mesgContent + "}";
        ResponseVo<FishPondItemVo> responseVo = JsonUtility.FromJson<ResponseVo<FishPondItemVo>>(str);
        if (responseVo != null && responseVo.list != null && responseVo.list.Count > 0)
        {

            for (int i = 0; i < responseVo.list.Count; i++) {
                GameObject searchItem = PrefabManage.loadPerfab("Prefab/Home/SearchFishpondItem", content);
                searchItem.GetComponent<SearchFishpondItemScript>().SetData(responseVo.list[i]);
                searchItem.GetComponent<SearchFishpondItemScript>().selectFishFarm = new SearchFishpondItemScript.eventHandle(selectFishFarmCallback);
            }
        }
        else
        {
            // Skips the no-results tip when a tips page is already open, so tips do not stack.
            if (GameObject.Find("TipsPage(Clone)") != null)
            {
                return;
            }
            TipsManagerScript.getInstance().SetTipsFalse("无符合搜索结果");
           
        }
    }

    private void selectFishFarmCallback(FishPondItemVo fishPondItemVo)
    {
        if (selectFishFarm!=null)
        {
            selectFishFarm(fishPondItemVo);
        }
        // Closes through the Animator's IsClose flag, not by destroying at once, after the pond
        // has been forwarded.
        StartClosePageAni();
    }

    /// <summary>
    /// 退出按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
