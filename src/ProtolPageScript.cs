/*
 * User agreement page. Open flag 1 is the first start: the user must agree (saved as "hasArgee" =
 * "yes", then agreeCallback runs) or disagree (the app quits). Open flag 2 is reading it again
 * from the "my" tab, with only a back button.
 */
using System;
using AssemblyCSharp;
using UnityEngine;

public class ProtolPageScript : MonoBehaviour, PageInterface
{
    public GameObject agreeBtnsObj;
    public GameObject backBtnObj;

    public Action agreeCallback;

    public void setopenFlag(int flag)
    {
        agreeBtnsObj.SetActive(flag == 1);
        backBtnObj.SetActive(flag == 2);
    }

    public void agreeClick()
    {
        LocalDataStorage.saveLocalStringData("hasArgee", "yes");
        ClosePage();
        if (agreeCallback != null)
        {
            agreeCallback();
        }
    }

    public void disagreeClick()
    {
        Application.Quit();
    }

    public void backBtnClick()
    {
        ClosePage();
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
