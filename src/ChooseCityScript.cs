/*
 * City picker page that chains three requests. Start subscribes and asks for all provinces, and
 * each province reply builds toggle rows whose Click asks for that province's cities. The city
 * reply rebuilds the city rows and wires their clicks to cityClickCallBack. That callback requests
 * the venue list for the chosen city, records it in GlobalData.cityId, and closes the page.
 * Listeners stay attached from Start until ClosePage.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

public class ChooseCityScript : MonoBehaviour, PageInterface
{
    public GameObject content;
    public GameObject cityContent;

    // Use this for initialization
    void Start()
    {
        AddListener();
        //发送获取所有省份
        WWWForm parms = new WWWForm();
        // No fields are sent with the province request.
        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.GET_ALL_PROVINCES, parms, (int)HttpRequestType.ChooseCity_GetAllProvinces);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddListener()
    {
        HttpEventHandle.getInstance().ChooseCity_GetAllProvinces += ChooseCity_GetAllProvinces;
        HttpEventHandle.getInstance().ChooseCity_GetAllCity += ChooseCity_GetAllCity;
    }

    public void RemoveListner()
    {
        HttpEventHandle.getInstance().ChooseCity_GetAllProvinces -= ChooseCity_GetAllProvinces;
        HttpEventHandle.getInstance().ChooseCity_GetAllCity -= ChooseCity_GetAllCity;
    }

    public void ClosePage()
    {
        RemoveListner();
        GameObject.Destroy(gameObject);
    }

    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    private void ChooseCity_GetAllProvinces(ResponseMsg response)
    {
        // The raw reply is a JSON array, which JsonUtility cannot read at top level, so it is
        // wrapped as the list field of an object.
        string json = "{ \"list\": " + response.mesgContent + "}";
        ResponseVo<ProvincesVo> resultVo = JsonUtility.FromJson<ResponseVo<ProvincesVo>>(json);
        if (resultVo != null && resultVo.list != null && resultVo.list.Count > 0)
        {
            for (int i = 0; i < resultVo.list.Count; i++)
            {
                GameObject provinceItem = PrefabManage.loadPerfab(LoadPefabPath.CHOOSECITY_PROVINCEITEM_PATH, content);
                provinceItem.GetComponent<ChooseProvinceItemScript>().SetData(resultVo.list[i]);
                if (i == 0)
                {
                    // The first province starts switched on, so one province is selected when the
                    // list appears.
                    provinceItem.GetComponent<Toggle>().isOn = true;
                }
            }
        }
    }

    private void ChooseCity_GetAllCity(ResponseMsg response)
    {
        string json = "{ \"list\": " + response.mesgContent + "}";
        ResponseVo<CitiesVo> resultVo = JsonUtility.FromJson<ResponseVo<CitiesVo>>(json);
        // A reply without a list keeps the current city rows; otherwise all rows are cleared
        // before the new ones are built.
        if (resultVo.list != null)
        {
            foreach (Transform childTransform in cityContent.transform)
            {
                GameObject.Destroy(childTransform.gameObject);
            }
            for (int i = 0; i < resultVo.list.Count; i++)
            {
                GameObject cityItem = PrefabManage.loadPerfab(LoadPefabPath.CHOOSECITY_CITYITEM_PATH, cityContent);
                cityItem.GetComponent<ChooseCityItemScript>().SetData(resultVo.list[i]);
                cityItem.GetComponent<ChooseCityItemScript>().cityClickCallBack = cityClickCallBack;
            }
        }
    }

    private void cityClickCallBack(string cityId)
    {

        WWWForm parms = new WWWForm();
        // The venue list starts at page 0 and includes the stored location, turned into strings by
        // concatenation.
        parms.AddField("page",0);
        parms.AddField("cityId",cityId);
        parms.AddField("lat", GlobalData.lovationVo.lat+ string.Empty);
        parms.AddField("lon", GlobalData.lovationVo.lon + string.Empty);
        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.GET_FISH_FARM_LIST, parms, (int)HttpRequestType.GetFishFarmList);

        GlobalData.cityId = cityId;
        // ClosePage also unsubscribes, so later province or city replies no longer reach this
        // page.
        ClosePage();
    }

    public void backBtnClick()
    {
        ClosePage();
    }



}
