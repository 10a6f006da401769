/*
 * Confirmation page for publishing an activity: SetData stores the activity and shows the
 * non-refundable publishing fee, CreateActivity asks for confirmation in a dialog, and TrueClick
 * sends the activity and closes the page. SetData must run before TrueClick so there is an
 * activity to send.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class CreateActivityTrueScript : MonoBehaviour
{
    public Text postFeeText;
    private MatchBaseVo matchBaseVo;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ClosePage()
    {
        GameObject.Destroy(gameObject);
    }

    public void StartClosePageAni()
    {
        gameObject.GetComponent<Animator>().SetBool("IsClose", true);
    }

    public void SetData(MatchBaseVo matchBaseVo, int psotFee)
    {
        this.matchBaseVo = matchBaseVo;
        // For a fee of 20 the text reads （发布费用20元，已经发布概不退还）.
        postFeeText.text = "（发布费用" + psotFee + "元，已经发布概不退还）";
    }

    public void CreateActivity()
    {
        TipsManagerScript.getInstance().loadDialog("确认发布活动", string.Empty, new DialogPanelScript.ButtonOnClick(TrueClick), new DialogPanelScript.ButtonOnClick(cancelExitClick));
    }

    public void cancelExitClick()
    {
        
    }

    public void TrueClick()
    {
        WWWForm parms = new WWWForm();
        // LitJson serializes the whole activity object into the single msg field.
        parms.AddField("msg", JsonMapper.ToJson(matchBaseVo));

        WWWUtil.getInstance().HttpsPostAsyn(GlobalData.HTTPS_HEAD + GlobalData.CREATE_MATCH, parms, (int)HttpRequestType.CreateMatch);
        StartClosePageAni();
        ClosePage();
    }
}
