/*
 * Yes/no dialog loaded by TipsManagerScript.loadDialog. Either button runs its callback and closes
 * the dialog; the Back key closes it without running either.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

public class DialogPanelScript : MonoBehaviour, PageInterface
{
    public delegate void ButtonOnClick();

    public Text titleText;
    public Text msgText;
    public GameObject cancelBtnObj;

    ButtonOnClick yesCallBack;
    ButtonOnClick noCallBack;

    /// <summary>
    /// showCancel false leaves only the confirm button.
    /// </summary>
    public void setContent(string title, string msg, bool showCancel, ButtonOnClick yesCallBack, ButtonOnClick noCallBack)
    {
        titleText.text = title;
        msgText.text = msg;
        cancelBtnObj.SetActive(showCancel);
        this.yesCallBack = yesCallBack;
        this.noCallBack = noCallBack;
    }

    public void yesClick()
    {
        ClosePage();
        if (yesCallBack != null)
        {
            yesCallBack();
        }
    }

    public void noClick()
    {
        ClosePage();
        if (noCallBack != null)
        {
            noCallBack();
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
        Destroy(gameObject);
    }
}
