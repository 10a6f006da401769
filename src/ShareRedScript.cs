/*
 * Shows a red-packet amount given in hundredths as a decimal, so 1234 displays as 12.34. It
 * subscribes to nothing, and ClosePage only destroys the object.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using ZXing;
using ZXing.QrCode;


public class ShareRedScript : MonoBehaviour,PageInterface
{
	public Text redMoney;

	public void SetUI(long money)
	{
		redMoney.text = (money/100.0)+"";
	}

    public void AddListener()
    {
        
    }


	public void backBtnClick()
	{
		
	}

	public void ClosePage()
	{
        RemoveListner();
        Destroy(this.gameObject);
    }

    public void RemoveListner()
    {
        
    }

	void Start () {
		
	}
	void Update () {
		
	}
}
