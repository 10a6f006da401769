/*
 * One city row in the city picker: SetData stores the city id and shows the city name in
 * provinceText. Click passes the id to cityClickCallBack when one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseCityItemScript : MonoBehaviour {
    public Text provinceText;

    private string cityId;
    public delegate void EventHandlle(string cityId);
    public EventHandlle cityClickCallBack;

    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void SetData( CitiesVo citiesVo)
    {
        cityId = citiesVo.cityid;
        provinceText.text = citiesVo.city;
    }

    public void Click()
    {
        if (cityClickCallBack != null)
        {
            cityClickCallBack(cityId);
        }
    }
}
