/*
 * Shows the user's nickname and balance, and sends a withdrawal request. SetMyInformation fills
 * the fields, either when it is called directly or from account-info replies handled by
 * GetUserAccountInfo. The click handler checks the typed yuan amount and posts it in hundredths,
 * and UserWithdrawal reads the server's flags. Subscriptions made in Start are removed in
 * ClosePage before the page is destroyed.
 */
using AssemblyCSharp;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyWithdrawalScript : MonoBehaviour,PageInterface
{
    public GameObject myWithdrawalObj;
    public Text myWeXinNameText;//微信昵称
    public InputField myMoneyOneText;//钱数1
    public Text myMoneyTwoText;//钱数2
    public GameObject myWithdrawalPromptObj;//提现提示
    public Text withdrawalTimeText;
    /// <summary>
    /// Account last given to SetMyInformation; it stays null until then, and the withdrawal click
    /// treats null like an empty balance.
    /// </summary>
    UserBaseVo userBaseVo;
    // Use this for initialization
    void Start()
    {
        AddListener();
    }
	
    void Update()
    {
        
    }

    /// <summary>
    /// The balance arrives in hundredths and is shown divided by 100, so 1250 shows as 12.5. The
    /// first field is editable and becomes the amount to withdraw.
    /// </summary>
    public void SetMyInformation(UserBaseVo userBase)
    {
        userBaseVo = userBase;
        myWeXinNameText.text = userBase.nickname;
        double d = userBase.money / 100d;
        myMoneyOneText.text = d.ToString();
        myMoneyTwoText.text = d.ToString();
    }

    //立即提现
    public void ImmediatelyWithdrawalClick()
    {
        // A missing account or a balance of zero or less stops here, before the typed amount is
        // read.
        if (userBaseVo==null||userBaseVo.money <= 0)
        {
            TipsManagerScript.getInstance().SetTipsFalse("账户余额不足,不能提现");
            return;
        }
        if ((myMoneyOneText.text).ToString() == string.Empty)
        {
            TipsManagerScript.getInstance().SetTipsFalse("提现金额不能为空");
            return;
        }
        // The minimum is 1 yuan. It is checked on the yuan value the user typed, before the
        // conversion below; what is no number (such as ".") gets the same tip.
        double amount;
        if (!double.TryParse((myMoneyOneText.text).ToString(), out amount) || amount < 1)
        {
            TipsManagerScript.getInstance().SetTipsFalse("提现金额不能小于1元");
            return;
        }
        // The text is parsed again and scaled to hundredths, rounded to a whole number, so typing
        // 12.3 sends 1230.
        long money =(long)Math.Round(double.Parse((myMoneyOneText.text).ToString()) * 100);
        WWWForm form = new WWWForm();
        form.AddField("money", money.ToString());
        // Only the amount is sent. The reply comes back asynchronously to the UserWithdrawal
        // handler subscribed in AddListener.
        WWWUtil.getInstance().HttpsPostAsyn("https://www.fishing-app.example:8082/appServer/controller/UserAccountController/userWithdrawal", form, Api.USERWITHDRAWAL);
    }

    /// <summary>
    /// Only loginState 1 reads returnFlag. A flag of 0 shows the prompt with the local time, zeroes
    /// both fields and asks for an account refresh. Flags 1 to 4 each show their own failure tip,
    /// and any other flag shows nothing. Every other loginState raises notLogged.
    /// </summary>
    private void UserWithdrawal(ResponseMsg response)
    {
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);
        int loginState= int.Parse(jsonData["loginState"].ToString());
        if (loginState== 1)
        {
            int result = int.Parse(jsonData["returnFlag"].ToString());
            if (result == 0)
            {
                DateTime dateTime= DateTime.Now;
                withdrawalTimeText.text = dateTime.ToString("yyyy-MM-dd  HH:mm:ss");
                myWithdrawalPromptObj.SetActive(true);
                myMoneyOneText.text = "0";
                myMoneyTwoText.text = "0";
                // A delegate with no listeners is null, so it is checked before it is invoked.
                if (CommonEvent.getInstance().refreshAccountInfo != null)
                {
                    CommonEvent.getInstance().refreshAccountInfo();
                }
            }
            else if (result == 1)
            {
                TipsManagerScript.getInstance().SetTipsFalse("userId错误");
            }
            else if (result == 2)
            {
                TipsManagerScript.getInstance().SetTipsFalse("账户余额不足");
            }
            else if (result == 3)
            {
                TipsManagerScript.getInstance().SetTipsFalse("微信转款失败");
            }
            else if (result == 4)
            {
                TipsManagerScript.getInstance().SetTipsFalse("保存数据库失败");
            }
        }
        else
        {
            if (CommonEvent.getInstance().notLogged != null)
            {
                CommonEvent.getInstance().notLogged(true);
            }
        }
    }
    public void ExitMyWithdrawalPromptObjClick()
    {
        myWithdrawalPromptObj.SetActive(false);
    }

    /// <summary>
    /// Both handlers stay attached until RemoveListner runs. ClosePage calls it before destroying
    /// the page, so the shared HttpEventHandle stops calling into it.
    /// </summary>
    public void AddListener()
    {
        HttpEventHandle.getInstance().UserWithdrawal += UserWithdrawal;
        HttpEventHandle.getInstance().GetUserAccountInfo += GetUserAccountInfo;
    }
    public void RemoveListner()
    {
        HttpEventHandle.getInstance().UserWithdrawal -= UserWithdrawal;
        HttpEventHandle.getInstance().GetUserAccountInfo -= GetUserAccountInfo;
    }
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Here loginState is compared with GlobalData.LLOGIN_EXPIRE, not with 1. Any other value maps
    /// userAccount to a UserBaseVo and shows it through SetMyInformation.
    /// </summary>
    private void GetUserAccountInfo(ResponseMsg responseMsg)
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
            UserBaseVo userBaseVo = JsonUtility.FromJson<UserBaseVo>(jsonData["userAccount"].ToJson());
            SetMyInformation(userBaseVo);
        }
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
