using UnityEngine;
using UnityEngine.UI;

public class CallPhoneScript : MonoBehaviour {
    public Text phoneText;
    public InputField pinglunInput;
    private int fishFarmId;
    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClosePage()
    {
        GameObject.Destroy(gameObject);
    }

    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void SetData( string phone)
    {
        phoneText.text = phone;
    }

    public void Click()
    {
        // The number dialed is whatever the text field holds, so SetData must run first.
        Application.OpenURL("tel://" + phoneText.text);
    }

    public void sendPinglun()
    {
        // Whitespace-only input is refused, but the text is sent as typed, untrimmed.
        if (pinglunInput.text.Trim() == string.Empty)
        {
            TipsManagerScript.getInstance().SetTipsFalse("请先输入评论内容");
            return ;
        }

        WWWForm parms = new WWWForm();
        // fishFarmId is 0 unless setFishFarmId ran first; type 1 is sent with every comment.
        parms.AddField("insertId", fishFarmId);
        parms.AddField("type", 1);
        parms.AddField("comment", pinglunInput.text);
        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.SEND_COMMENT, parms, (int)HttpRequestType.SendComment);

        StartClosePageAni();
    }


    public void setFishFarmId(int fishFarmId)
    {
        this.fishFarmId = fishFarmId;
    }

}
