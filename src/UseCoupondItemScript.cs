/*
 * Renders one coupon or red packet entry and routes its click. The first SetData, used when
 * picking a packet to apply, keeps the value object and type and leaves parentPageType at -1. A
 * click then reports id, type and money through GetRedEnvelopeID, which must be assigned. The
 * second SetData only displays the entry, greys it when expired and sets parentPageType to 1, so a
 * click calls clickRedMoneyCallback when set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 优惠券item
/// </summary>
public class UseCoupondItemScript : MonoBehaviour
{
    public delegate void RedEnvelopeID(int id, int type, long money);

    public RedEnvelopeID GetRedEnvelopeID;
    

    //移除红包面板后，将抢到的红包设置为选中状态
    public delegate void eventHandle();
    public eventHandle clickRedMoneyCallback;

    public Image bgIamge;
    public Text moneyText;
    public Text timeText;
    public Image stateImg;
    public Material bianHuiCaiZhi;//变灰材质
    public GameObject markObj;//立减标识
    private RedMoneyBaseVo redMoneyBaseVo;
    private int type;//记录是优惠券（1）还是红包（2）
    private int parentPageType = -1;//父级页面是1我的优惠券页面，2优惠券选择页面（预约金页面）,3下单页面

    /// <summary>
    /// 设置红包
    /// </summary>
    /// <param name="redmoneyBaseVo"></param>
    public void SetData(RedMoneyBaseVo redmoneyBaseVo, int redmoneyType)
    {
        this.redMoneyBaseVo = redmoneyBaseVo;
        this.type = redmoneyType;
        // The integer Range excludes 4, so one of the backgrounds hongbao1 to hongbao3 is chosen
        // at random.
        int bgType = UnityEngine.Random.Range(1, 4);
        bgIamge.sprite = Resources.Load<Sprite>("Image/MySelf/hongbao" + bgType);
        // Money is stored in cents: 1550 shows as 15.5.
        moneyText.text = "<size=65>￥ </size>" + ((int)redmoneyBaseVo.money / 100d).ToString() + "<size=46> 红包</size>";
        timeText.text = "有效期:" + TimeToolScript.getTimeStr3(redMoneyBaseVo.startUseTime) + "-" + TimeToolScript.getTimeStr3(redMoneyBaseVo.endUseTime);
        markObj.SetActive(false);
    }
    /// <summary>
    /// 设置红包
    /// </summary>
    /// <param name="redPackSystemUserPro"></param>
    public void SetData(RedPackSystemUserPro redPackSystemUserPro)
    {
        moneyText.text = (redPackSystemUserPro.money / 100d) + "";
        timeText.text = TimeToolScript.getTimeStr3(redPackSystemUserPro.startUseTime) + "-" + TimeToolScript.getTimeStr3(redPackSystemUserPro.endUseTime);
        if (redPackSystemUserPro.pastDue)
        {
            // Expired entries get the grey material on the background and on both texts.
            this.gameObject.GetComponent<Image>().material = bianHuiCaiZhi;
            this.moneyText.material = bianHuiCaiZhi;
            this.timeText.material = bianHuiCaiZhi;
        }
        this.parentPageType = 1;
    }
    public void UseRedEnbrlopeClick()
    {
        if (parentPageType == -1)
        {
            GetRedEnvelopeID(redMoneyBaseVo.id, type, redMoneyBaseVo.money);
        }
        else if (clickRedMoneyCallback != null)
        {
            clickRedMoneyCallback();
        }
    }
}
