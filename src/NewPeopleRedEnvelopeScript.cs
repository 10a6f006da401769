/*
 * Lists new-user red envelopes and claims them all with one request. SetData adds one item prefab
 * per envelope under content. The claim button posts an empty form, and UserGetSystemRedMoney
 * reads returnType from the reply and closes the page only when every envelope was claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;
using LitJson;

public class NewPeopleRedEnvelopeScript : MonoBehaviour,PageInterface
{
    public GameObject content;

	// Use this for initialization
	void Start ()
    {
        AddListener();
    }
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// Nothing under content is cleared first. An empty list adds no items.
    /// </summary>
    public void SetData(List<RedMoneyBaseVo> redMoneyBaseVos)
    {
        for (int i = 0; i < redMoneyBaseVos.Count; i++)
        {
            GameObject item = PrefabManage.loadPerfab("Prefab/MySelf/NewPeopleRedEnvelope_Item",content);
            item.GetComponent<NewPeopleRedEnvelope_ItemScript>().SetData(redMoneyBaseVos[i]);
        }
    }

    public void AKeyReceiveClick()
    {
        WWWForm form = new WWWForm();
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/DiscountController/userGetSystemRedMoney", form, Api.USERGETSYSTEMREDMONEY);
    }

    /// <summary>
    /// When the login has not expired, returnType "0" means all were claimed and closes the page,
    /// "-1" means none were, and a positive number means only some were. A missing returnType or
    /// any other negative value shows no tip.
    /// </summary>
    void UserGetSystemRedMoney(ResponseMsg responseMsg)
    {
        JsonData jsonData = JsonMapper.ToObject(responseMsg.mesgContent);

        int loginState = int.Parse(jsonData["loginState"].ToString());
        if (loginState == GlobalData.LLOGIN_EXPIRE)
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
        }
        else
        {
            if (jsonData.Keys.Contains("returnType"))
            {
                switch (jsonData["returnType"].ToString())
                {
                    case "0":
                        TipsManagerScript.getInstance().SetTipsTrue("领取红包成功");
                        ClosePage();
                        break;
                    case "-1":
                        TipsManagerScript.getInstance().SetTipsFalse("没有领取成功");
                        break;
                    default:
                        if (int.Parse(jsonData["returnType"].ToString()) > 0)
                        {
                            TipsManagerScript.getInstance().SetTipsFalse("只领取到一部分红包");
                        }
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Attached in Start and detached in ClosePage, including the close that follows a full claim.
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().UserGetSystemRedMoney += UserGetSystemRedMoney;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().UserGetSystemRedMoney -= UserGetSystemRedMoney;
    }
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }
    public void backBtnClick()
    {
        ClosePage();
    }
}
