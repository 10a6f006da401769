/*
 * Backs an exit confirmation dialog. AppExites quits the application, while Close and ClosePage
 * only destroy the dialog; its listener methods and backBtnClick do nothing.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;



public class TipsExitesScript : MonoBehaviour,PageInterface
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void Close()
    {
        Destroy(this.gameObject);
    }

    public void AppExites()
    {
        Application.Quit();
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
    
    }

}
