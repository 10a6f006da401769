/*
 * Lives on the "ResidentObj" object, which stays for the whole run. It holds a waiting overlay
 * with a message that stays up until hideWaitingObj is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResidentScript : MonoBehaviour
{
    public GameObject waitingObj;
    public Text waitingText;

    public void showWaitingObjNoHide(string str)
    {
        waitingText.text = str;
        waitingObj.SetActive(true);
    }

    public void hideWaitingObj()
    {
        waitingObj.SetActive(false);
    }
}
