/*
 * Shows a message in bodyText and destroys its own GameObject two seconds later, or at once when
 * the back button is clicked; SetDataTrue and SetDataFalse behave the same.
 */
using AssemblyCSharp;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TipsScript : MonoBehaviour, PageInterface
{
    public Text bodyText;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDataTrue(string str)
    {
        bodyText.text = str;
        // The string must match the method name ClosePage, or the page never closes; once the
        // object is destroyed, the pending call is dropped.
        Invoke("ClosePage", 2);
    }

    public void SetDataFalse(string str)
    {
        bodyText.text = str;
        Invoke("ClosePage", 2);
    }

    public void StartClosePageAni()
    {
        // Needs an Animator on this same object, or GetComponent returns null and this call
        // throws.
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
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

    public void backBtnClick()
    {
        ClosePage();
    }
}
