/*
 * Shows a short message that closes itself: SetData fills in the text, and two seconds later the
 * animator's IsClose flag is set. ClosePage destroys the object, and Exit quits the app on Android
 * only.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 退出游戏
/// </summary>
public class ExitGameScript : MonoBehaviour
{
    public Text bodyText;

    // Start is called before the first frame update
    void Start()
    {
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClosePage()
    {
        RemoveListner();
        Destroy(gameObject);
    }
    public void SetData(string str)
    {
        bodyText.text = str;
        // Invoke looks the method up by name, so renaming StartClosePageAni stops the timed close.
        Invoke("StartClosePageAni", 2f);
    }

    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void Exit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
           
            Application.Quit();
        }
       
    }

    

    public void AddListener()
    {
       
    }
    public void RemoveListner()
    {
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
