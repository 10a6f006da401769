/*
 * Fills one envelope row with the amount in hundredths divided by 100 and a fixed permanent label.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

public class NewPeopleRedEnvelope_ItemScript : MonoBehaviour
{
    public Text amountText;
    public Text timeText;

    public void SetData(RedMoneyBaseVo redMoneyBase)
    {
         amountText.text = ((double)redMoneyBase.money/100).ToString();
        timeText.text = "永久";
    }
}
