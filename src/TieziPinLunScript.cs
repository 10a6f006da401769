/*
 * Runs the comment entry popup that TieziPageScript.OpenInputPinlun opens and hands tieziId to.
 * SendCommentClick posts the same form fields as TieziPageScript.SendCommentClick, and Close shows
 * the detail page's comment button again when that page exists before destroying the popup.
 */
using UnityEngine;
using UnityEngine.UI;



public class TieziPinLunScript : MonoBehaviour
{
    public InputField commentInput;

    public int tieziId;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Close()
    {
        if (GameObject.Find("TieziPage(Clone)") != null)
        {
            this.gameObject.GetComponent<Animator>().SetBool("tiziDownanim", true);
            GameObject.Find("TieziPage(Clone)").GetComponent<TieziPageScript>().inputbutton.SetActive(true);
        }
        Destroy(this.gameObject);
    }

    public void SendCommentClick()
    {
        if (commentInput.text == string.Empty)
        {
            return;
        }

        WWWForm from = new WWWForm();
        from.AddField("insertId", tieziId);
        from.AddField("type", 2);
        from.AddField("comment", commentInput.text);
        WWWUtil.getInstance().HttpsPostAsyn(NetWorkUrl.sendComment, from, (int)NetWorkEvent.SendComment);
    }
}
