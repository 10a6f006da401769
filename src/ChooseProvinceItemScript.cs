/*
 * One province toggle in the city picker: SetData shows the name, cut to three characters plus ...
 * when longer, and joins the parent ToggleGroup so only one province is on. Click asks for that
 * province's cities.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseProvinceItemScript : MonoBehaviour {
    public Text provinceText;

    private int provincesId;

    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void SetData(ProvincesVo provincesVo)
    {
        provincesId = provincesVo.provinceid;
        if (provincesVo.province.Length > 3)
        {
            provinceText.text = provincesVo.province.Substring(0,3) +"...";
        }
        else
        {
            provinceText.text = provincesVo.province;
        }
        gameObject.GetComponent<Toggle>().group = gameObject.GetComponentInParent<ToggleGroup>();
    }

    public void Click()
    {
        // Nothing is requested while this toggle is off.
        if (gameObject.GetComponent<Toggle>().isOn)
        {
            WWWForm parms = new WWWForm();
            parms.AddField("provinceId", provincesId);
            WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.GET_ALL_CITY_BY_PROVINCE, parms, (int)HttpRequestType.ChooseCity_GetAllCity);
        }
    }
}
