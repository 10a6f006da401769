/*
 * Fills one red-packet row from a RedPackSystemUserPro. When the row is tapped and the packet has
 * not expired, it asks the server for orders waiting for payment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyPlatformCouponItemScript : MonoBehaviour
{

    public Image bgImage;
    public Text amountText;
    public Text timeText;
    public Text lingqu;
    private RedPackSystemUserPro redPackSystemUser;

    public void SetData(RedPackSystemUserPro redPackSystemUserPro)
    {
        redPackSystemUser = redPackSystemUserPro;
        // Expired packets always use background 4. Live packets pick 1, 2 or 3 at random, because
        // the int overload of Random.Range excludes its upper bound.
        int index = redPackSystemUserPro.pastDue == true ? 4 : UnityEngine.Random.Range(1, 4);
        bgImage.sprite = Resources.Load<Sprite>("Image/MySelf/hongbao" + index);
        // money is in cents. Casting to int and dividing by 100.0 turns 1250 into 12.5.
        amountText.text = "<size=65>￥ </size>" + (((int)redPackSystemUserPro.money / 100.0).ToString()) + "<size=46> 红包</size>";
        if (redPackSystemUser.pastDue)
        {
            lingqu.color = new Color32(149, 149, 149, 255);
        }
        // redMoneyType 1 shows a permanent validity. Any other type shows the start and end of the
        // use period.
        if (redPackSystemUserPro.redMoneyType == 1)
        {
            timeText.text = "有效期:永久";
        }
        else
        {
            timeText.text = "有效期:" + TimeToolScript.getTimeStr3(redPackSystemUserPro.startUseTime) + "-" + TimeToolScript.getTimeStr3(redPackSystemUserPro.endUseTime);
        }
    }

    public void IniteImmediateUseClick()
    {
        if (!redPackSystemUser.pastDue)
        {
            //如果没过期，那么请求 等待支付的  非活动订单
            WWWForm wf = new WWWForm();
            WWWUtil.getInstance().HttpsPostAsyn("https://www.fishapp.example:8082/appServer/controller/OrderController/getWaitForPayOrder", wf, Api.GETWAITFORPAYORDERBYPAGE);
        }
    }
}
