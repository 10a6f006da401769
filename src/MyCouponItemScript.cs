/*
 * Shows one red-packet coupon: it picks a background sprite, formats the amount and validity
 * period, and greys the linequ text when the coupon has expired. ImmediateUseClick requests the
 * coupon's fish farm details, and the reply goes to whatever subscribes to the pond-detail event,
 * such as Home_ShouyeScript.
 */
using System;
using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class MyCouponItemScript : MonoBehaviour {
    public Image bgImage;
    public Text amountText;
    public Text timeText;
	public Text linequ;

    private RedPackMerchantUserPro redPackMerchantUser;

    public void SetData(RedPackMerchantUserPro redPackMerchantUserPro) {
        this.redPackMerchantUser = redPackMerchantUserPro;
        // An expired coupon always uses sprite 4; others get 1 to 3 at random, because the integer
        // Random.Range excludes its upper bound.
        int index = 0;
        if (redPackMerchantUserPro.pastDue == true) {
            index = 4;
        } else {
            index = UnityEngine.Random.Range(1, 4);
        }
        bgImage.sprite = Resources.Load<Sprite>("Image/MySelf/hongbao" + index);
        // money is in hundredths: it is cast to int and then divided by 100d, so 1250 shows as
        // 12.5.
        amountText.text = "<size=65>￥ </size>" + ((int)redPackMerchantUserPro.money / 100d).ToString() + "<size=46> 红包</size>";
        timeText.text = "有效期:" + TimeToolScript.getTimeStr3(redPackMerchantUserPro.startUseTime) + "-" + TimeToolScript.getTimeStr3(redPackMerchantUserPro.endUseTime);

        // An expired coupon greys the linequ text, to match its sprite 4 background.
        if (this.redPackMerchantUser.pastDue == true) {
            this.linequ.color = new Color32(149,149,149,255);
        }
    }

    //点击立即使用
    public void ImmediateUseClick() {
        WWWForm form = new WWWForm();
        // The request carries only the coupon's fish farm id.
        form.AddField("fishFarmId", this.redPackMerchantUser.fishFarmId);
        WWWUtil.getInstance().HttpsPostAsyn("https://api.fishpond.example:8082/pondServer/controller/FishFarmUserController/getFishFarmDetail", form, Api.GETFISHPONDINFO);
    }
}
