/*
 * One venue coupon row: SetData stores the venue and coupon ids and fills the amount, validity
 * dates and receiveTypeObj marker. Click posts a claim request with those two ids.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoupondItemScript : MonoBehaviour
{
    public Text moneyText;
    public Text timeText;
    public Image bgImage;
    public GameObject receiveTypeObj;

    private int fishpondId;
    private int redMoneyId;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void Click()
    {
        WWWForm parms = new WWWForm();
        parms.AddField("fishFarmId", fishpondId);
        parms.AddField("redMoneyId", redMoneyId);
        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.OBTAIN_WITH_FISH_FARM, parms, (int)HttpRequestType.GetCoupon);
    }

    public void SetData(RedMoneyBaseListVo redMoneyBaseVo , int fishpondId)
    {
        this.fishpondId = fishpondId;
        redMoneyId = redMoneyBaseVo.redMoneyBase.id;
        // Random.Range with int bounds excludes the maximum, so the background is hongbao1, 2 or
        // 3.
        int type = Random.Range(1, 4);
        bgImage.sprite = Resources.Load<Sprite>("Image/MySelf/hongbao" + type);
        // The amount is divided by 100.00 and wrapped in rich-text size tags; for example, money
        // 1050 shows as 10.5.
        moneyText.text = "<size=60>￥ </size>" +redMoneyBaseVo.redMoneyBase.money/100.00 + "<size=60> 红包</size>";
        timeText.text = "有效期:" + TimeToolScript.getTimeStr3(redMoneyBaseVo.redMoneyBase.startUseTime) + "-" + TimeToolScript.getTimeStr3(redMoneyBaseVo.redMoneyBase.endUseTime);
        // A flag of 0 hides receiveTypeObj; any other value shows it.
        if (redMoneyBaseVo.flag == 0)
        {
            receiveTypeObj.SetActive(false);
        }
        else
        {
            receiveTypeObj.SetActive(true);
        }
    }
}
