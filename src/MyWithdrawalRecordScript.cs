/*
 * Builds the withdrawal history page from a list that the caller passes to
 * GenerateWithdrawalRecord. It makes no requests and subscribes to no events, so AddListener and
 * RemoveListner are empty and closing only destroys the page.
 */
using AssemblyCSharp;
using System;
using UnityEngine;

/// <summary>
/// 我的提现记录
/// </summary>
public class MyWithdrawalRecordScript : MonoBehaviour, PageInterface
{
    public GameObject content;
    public GameObject nodataObj;

    private void Start()
    {
    }
    private void Update()
    {
    }
    /// <summary>
    /// 根据数据创建提现记录
    /// </summary>
    public void GenerateWithdrawalRecord(ResponseVo<WithdrawalRecordVo> withdrawalRecordList)
    {
        // A null response or an empty list shows the empty-state object and adds no rows.
        if (withdrawalRecordList == null || withdrawalRecordList.list.Count <= 0)
        {
            nodataObj.SetActive(true);
            return;
        }
        nodataObj.SetActive(false);
        // Existing rows are not cleared first, so each call appends one prefab row per record
        // under content.
        for (int i = 0; i < withdrawalRecordList.list.Count; i++)
        {
            var item = PrefabManage.loadPerfab("Prefab/Myself/MyWithdrawalRecord_Item", this.content);
            item.GetComponent<MyWithdrawalRecordItemScript>().SetWithdrawalInformation(withdrawalRecordList.list[i]);
        }
    }
    
    public void AddListener()
    {

    }
    public void RemoveListner()
    {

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
