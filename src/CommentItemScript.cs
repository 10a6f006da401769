/*
 * One comment row: SetData loads the avatar from headPath into headImg and fills the name,
 * indented body and formatted time. jubaoClick opens the report dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentItemScript : MonoBehaviour {
    public RawImage headImg;
    public Text nickNameText;
    public Text bodyText;
    public Text timeText;


    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetData(CommentVo commentVo)
    {
        LoadAddressRawImageScript loadAddressRawImageScript = new LoadAddressRawImageScript(headImg, gameObject.GetComponent<MonoBehaviour>(), commentVo.headPath, -1);

        nickNameText.text = commentVo.nickname;
        // Five leading spaces indent the first line of the comment body.
        bodyText.text = "     " + commentVo.comment;
        timeText.text = TimeToolScript.getTimeStr5(commentVo.createTime);

    }

    public void jubaoClick()
    {
        PrefabManage.loadPerfab(LoadPefabPath.JUBAO_PATH);
    }
}
