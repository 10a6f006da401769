/*
 * Report dialog: sureClick shows a tip that the report was received and closes the dialog. No
 * request is sent from here, and backBtnClick does nothing.
 */
using UnityEngine;

public class JubaoDialogScript : MonoBehaviour,AssemblyCSharp.PageInterface {
    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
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
        GameObject.Destroy(gameObject);
    }

    public void backBtnClick()
    {
    }

    public void sureClick()
    {
        TipsManagerScript.getInstance().SetTipsTrue("您的举报信息我们已经收到，并会根据实际情况尽快处理");
        ClosePage();
    }
}
