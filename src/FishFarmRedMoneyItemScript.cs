/*
 * Fills one farm group in a user's red-envelope list: a header with the farm name, one child item
 * per entry, and a farm-detail request when tapped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FishFarmRedMoneyItemScript : MonoBehaviour
{
    public FishFarmRedMoneyItemScript.eventHandle clickItemCallback;
    public Text fishFarmNameText;
    public GameObject content;
    private int fishFarmId;
    private RedPackMerchantUserPro redPackMerchantUserPro;
    public GameObject jiundian;


  // Start is called before the first frame update
     void Start()
    {
        
    }

    // Update is called once per frame
     void Update()
    { 
        
    }

    public void setData(List<RedPackMerchantUserPro> redPackMerchantUserPros)
    {
        // Name, id and the past-due sprite all come from the first entry, so the list must be
        // non-empty with a non-null first element; later null entries are only skipped in the
        // loop.
        redPackMerchantUserPro = redPackMerchantUserPros[0];
        fishFarmId = redPackMerchantUserPro.fishFarmId;
        fishFarmNameText.text = redPackMerchantUserPro.fishFarmName;
        for (int i = 0; i < redPackMerchantUserPros.Count; i++)
        {
            if (redPackMerchantUserPros[i] != null)
            {
                GameObject couponItem = PrefabManage.loadPerfab("Prefab/Myself/MyCoupon_Item",content);
                couponItem.GetComponent<MyCouponItemScript>().SetData(redPackMerchantUserPros[i]);
            }

        }
        // The sprite is swapped only when the first entry is past due; otherwise the prefab's
        // sprite stays.
        if (redPackMerchantUserPro.pastDue) {
            jiundian.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/MySelf/jindian2");
        }
       
    }

    public void clickItem()
    {
        WWWForm form = new WWWForm();
        // The farm-detail request is tagged Api.GETFISHPONDINFO; this script has no handler for
        // the reply.
        form.AddField("fishFarmId", redPackMerchantUserPro.fishFarmId);
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/FishFarmUserController/getFishFarmDetail",
            form, Api.GETFISHPONDINFO);
    }

    public delegate void eventHandle(int fishFarmId);
}
