/*
 * Order page for venue tickets, with two modes set by SetData. Type 1 lists the venue's price
 * packages as toggles; type 2 shows one group-buy deal with its discount terms and a share button.
 * TrueClick posts a purchase for the selected package or a single group-buy ticket.
 * BuyFishTicketCallback handles either reply and opens the confirm-order page with the returned
 * orderId. The listeners are attached in Start and removed only in ClosePage.
 */
using System.Collections.Generic;
using AssemblyCSharp;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提交订单界面
/// </summary>
public class CommitOrderScript : MonoBehaviour, PageInterface
{
    public GameObject ordinaryOrderObj;
    public Text titleText;
    public Text instructionsText;
    public List<Toggle> toggleList;
    public List<GameObject> selectObjList;
    public List<Text> textList;
    public Text buyNoticeText;

    public GameObject groupBuyObj;
    public Text groupBuyText;
    public Text minCountText;
    public Text everyCutText;
    public Text currentCountText;
    public Text minPriceText;

    public GameObject shareBtn;

    public GameObject tishitext;

    private FishPondVo fishPondVo;
    /// <summary>
    /// Index of the package toggle chosen in TrueClick, or -1 when none is on.
    /// </summary>
    private int ChooseType;
    /// <summary>
    /// 1 for package purchase, 2 for group buy; any other value makes TrueClick do nothing.
    /// </summary>
    private int pageType;

    // Use this for initialization
    void Start()
    {
        addListner();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void addListner()
    {
        HttpEventHandle.getInstance().BuyFishTicketAll += BuyFishTicketCallback;
        HttpEventHandle.getInstance().GroupBuyFishTicket += BuyFishTicketCallback;
    }

    private void removeListner()
    {
        HttpEventHandle.getInstance().BuyFishTicketAll -= BuyFishTicketCallback;
        HttpEventHandle.getInstance().GroupBuyFishTicket -= BuyFishTicketCallback;
    }

    public void ClosePage()
    {
        removeListner();
        GameObject.Destroy(gameObject);
    }

    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void AddListener()
    {
    }

    public void RemoveListner()
    {
    }

    public void SetData(FishPondVo fishPondVo, int type)
    {
        this.fishPondVo = fishPondVo;

        pageType = type;

        if (type == 1)
        {
            shareBtn.SetActive(false);
            titleText.text = "立即购买";
            instructionsText.text = "购买须知";
            ordinaryOrderObj.SetActive(true);

            buyNoticeText.text = fishPondVo.buyNotice;

            // priceList must not be longer than textList and selectObjList, and past the fourth
            // package the numeral is empty. Prices are divided by 100; for example, price 5000
            // with describeInfo 2 gives 套餐一:50元/2人.
            for (int i = 0; i < fishPondVo.priceList.Count; i++)
            {
                string str = string.Empty;
                switch (i)
                {
                    case 0:
                        str = "一";
                        break;
                    case 1:
                        str = "二";
                        break;
                    case 2:
                        str = "三";
                        break;
                    case 3:
                        str = "四";
                        break;
                }
                textList[i].text = "套餐" + str + ":" + fishPondVo.priceList[i].price/100 + "元/" + fishPondVo.priceList[i].describeInfo + "人";
                selectObjList[i].gameObject.SetActive(true);
            }
            // The first package is preselected, and ChoosePayClick colors the labels to match.
            toggleList[0].isOn = true;
            ChoosePayClick();
        }
        else
        {
            shareBtn.SetActive(true);
            tishitext.SetActive(true);
            titleText.text = "拼团购买";
            instructionsText.text = "拼团须知";
            groupBuyObj.SetActive(true);

            buyNoticeText.text = fishPondVo.groupBuyNotice;
            // groupBuy.priceId must match an id in priceList; otherwise getBasePriceVo returns
            // null and reading its price throws.
            FishFarmPriceVo priceBaseVo = getBasePriceVo(fishPondVo.groupBuy.priceId);
            groupBuyText.text = "单价价格：" + priceBaseVo.price / 100 + "元/" + priceBaseVo.describeInfo + "人";
            selectObjList[0].gameObject.SetActive(true);
            
            toggleList[0].isOn = true;

            minCountText.text = "最低单数：" + fishPondVo.groupBuy.minGroupBuyNum;

            // Dividing by 100.0 keeps fractions, so everyCut 250 shows as 2.5.
            everyCutText.text = "每单助减：" + fishPondVo.groupBuy.everyCut / 100.0;

            currentCountText.text = "当前拼单：" + fishPondVo.groupBuy.orderCount;

            minPriceText.text = "最低价格：" + fishPondVo.groupBuy.minPrice / 100.0;
        }
    }


    public void shreGroupBuy()
    {
        // The share text reports the venue name, the current order count and the minimum needed,
        // and the venue id is passed along to shareGroupBuy.
        string str = "当时团购进度：（" + fishPondVo.baseInfo.name + "）开始团购，已经有" + fishPondVo.groupBuy.orderCount + "人参与,满足" +
                     fishPondVo.groupBuy.minGroupBuyNum + "开团成功,等你助力";
        GlobalData.getInstance().wechatOperate.shareGroupBuy(fishPondVo.baseInfo.name + "店铺团购", str, fishPondVo.baseInfo.id);
    }

    private FishFarmPriceVo getBasePriceVo(int priceId)
    {
        // Linear search by id: the first match wins, and null means no match.
        for (int i = 0; i < fishPondVo.priceList.Count; i++)
        {
            if (fishPondVo.priceList[i].id == priceId)
            {
                return fishPondVo.priceList[i];
            }
        }

        return null;
    }

    public void TrueClick()
    {
        if (pageType == 1)
        {
            ChooseType = -1;
            // The first toggle that is on decides the package; with none on, the method returns
            // without sending.
            for (int i = 0; i < toggleList.Count; i++)
            {
                if (toggleList[i].isOn)
                {
                    ChooseType = i;
                    break;
                }
            }

            if (ChooseType == -1)
            {

                return;
            }

            WWWForm parms = new WWWForm();
            parms.AddField("fishFarmId", fishPondVo.baseInfo.id);
            parms.AddField("fishFarmPriceId", fishPondVo.priceList[ChooseType].id);
            // ticketsNum is the package's describeInfo, the same people count shown on its label.
            parms.AddField("ticketsNum", fishPondVo.priceList[ChooseType].describeInfo);
            WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.BUY_FISH_TICKET, parms, (int)HttpRequestType.BuyFishTicketAll);
        }
        else if (pageType == 2)
        {
            WWWForm parms = new WWWForm();
            parms.AddField("fishFarmId", fishPondVo.baseInfo.id);
            parms.AddField("fishTicketGroupBuyId", fishPondVo.groupBuy.id);
            // A group-buy order is always one ticket.
            parms.AddField("ticketsNum", 1);
            WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.GROUP_BUY_FISH_TICKET, parms, (int)HttpRequestType.GroupBuyFishTicket);
        }
    }

    private void BuyFishTicketCallback(ResponseMsg responseMsg)
    {
        LitJson.JsonData responseInfo = LitJson.JsonMapper.ToObject(responseMsg.mesgContent);
        // Both purchase replies share this handler. An expired login raises notLogged(true), a
        // failed flag shows the server's errorMsg, and only success reads orderId.
        if (int.Parse(responseInfo["loginState"].ToString()) == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
            return;
        }

        if (int.Parse(responseInfo["flag"].ToString()) != GlobalData.OPERATE_SUCCSE)
        {
            TipsManagerScript.getInstance().SetTipsFalse(responseInfo["errorMsg"].ToString());
            return;
        }
        string orderId = responseInfo["orderId"].ToString();
        Debug.Log("CommitOrderScript");
        // The confirm-order page opens on top, and this page stays open.
        GameObject confirmOrderPage = PrefabManage.loadPerfab(LoadPefabPath.CONFIRM_ORDER_PAGE_PATH);

        confirmOrderPage.GetComponent<ConfirmOrderPageScript>().setOrderId(orderId);
    }


    /// <summary>
    /// 切换字体颜色
    /// </summary>
    public void ChoosePayClick()
    {
        // The selected package text turns white and the rest dark gray (36,36,36); toggleList and
        // textList must line up index by index.
        for (int i = 0; i < toggleList.Count; i++)
        {
            if (toggleList[i].isOn)
            {
                textList[i].color = new Color32(255, 255, 255, 255);
            }
            else
            {
                textList[i].color = new Color32(36, 36, 36, 255);
            }
        }
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
