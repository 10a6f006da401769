/*
 * Shows one withdrawal record: its creation time, formatted by TimeToolScript, and its amount
 * converted from cents.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyWithdrawalRecordItemScript : MonoBehaviour
{

    public Text timeText;
    public Text withdrawalAmountText;

    private void Start()
    {
       
    }
    private void Update()
    {
        
    }

    /// <summary>
    /// 设置提现信息
    /// </summary>
    public void SetWithdrawalInformation(WithdrawalRecordVo withdrawalRecord)
    {
        timeText.text = TimeToolScript.getTimeStr5(withdrawalRecord.createTime);
        // money is in cents and is divided as a double, so 1999 shows as 19.99.
        double withdrawalAmount = (withdrawalRecord.money / 100.0);
        withdrawalAmountText.text = withdrawalAmount.ToString();
    }



}
