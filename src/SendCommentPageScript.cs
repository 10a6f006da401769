/*
 * Shows one order on a comment page and posts the user's review of it. Start subscribes
 * SendComment to the shared SendCommentFishFarm HTTP event. SetData stores the order, applies a
 * theme by order type and fills the texts. SendCommentClick posts the comment, and the reply comes
 * back through that event. On success the page raises orderEvaluationStatus and closes, and
 * ClosePage removes the subscription before the object is destroyed.
 * StayEvaluationOrderItemScript.OpenSendCommentPage creates this page and calls SetData right
 * away.
 */
using System;
using AssemblyCSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Random = UnityEngine.Random;
public class SendCommentPageScript : MonoBehaviour, PageInterface
{
	public Image backgroundImage;
	public Image piao;
	public Text fisherieNameText;
	public Text fisherieNameText2;
	public Text fisherieAddressText;
	public Text useTimeText;
	public Text fisherieFareText;
	public InputField evaluationIF;
	/// <summary>
	/// Set only by SetData. SendCommentClick reads fishFarmId and orderId from it, so SetData must
	/// run before the send button is used.
	/// </summary>
	private OrderVo ordervo;

	void Start()
    {
        // Subscribes to the global SendCommentFishFarm event. ClosePage holds the matching
        // unsubscribe, and without it a destroyed page would still receive replies.
        AddListener();
	}
	void Update ()
	{
		
	}

	public void SetData(OrderVo orderVo)
	{
		ordervo = orderVo;
		// Types 1 and 2 share one theme, and types 3 and 4 each have their own. Any other type
		// keeps the sprites and colours the prefab already has.
		switch (orderVo.type)
		{
			case 1:
			case 2:
			backgroundImage.sprite=Resources.Load<Sprite> ("Image/MySelf/huodong3");
			piao.sprite=Resources.Load<Sprite> ("Image/MySelf/huodong2");
			fisherieNameText.GetComponent<Text>().color=new Color32(196,13,34,255);
			fisherieNameText2.GetComponent<Text>().color=new Color32(196,13,34,255);
			useTimeText.GetComponent<Text>().color=new Color32(196,13,34,255);
			fisherieFareText.GetComponent<Text>().color=new Color32(196,13,34,255);
			break;
			case 3:
			backgroundImage.sprite=Resources.Load<Sprite> ("Image/MySelf/yupiao3");
			piao.sprite=Resources.Load<Sprite> ("Image/MySelf/yupiao2");
			fisherieNameText.GetComponent<Text>().color=new Color32(253,56,40,255);
			fisherieNameText2.GetComponent<Text>().color=new Color32(253,56,40,255);
			useTimeText.GetComponent<Text>().color=new Color32(253,56,40,255);
			fisherieFareText.GetComponent<Text>().color=new Color32(253,56,40,255);
			break;
			case 4:
			backgroundImage.sprite=Resources.Load<Sprite> ("Image/MySelf/tuangou3");
			piao.sprite=Resources.Load<Sprite> ("Image/MySelf/tuangou2");
			fisherieNameText.GetComponent<Text>().color=new Color32(16,29,194,255);
			fisherieNameText2.GetComponent<Text>().color=new Color32(16,29,194,255);
			useTimeText.GetComponent<Text>().color=new Color32(16,29,194,255);
			fisherieFareText.GetComponent<Text>().color=new Color32(16,29,194,255);
			break;
		}
		fisherieNameText.text=orderVo.fishFarmName;
		fisherieAddressText.text=orderVo.fishFarmAddress;
		useTimeText.text=TimeToolScript.getTimeStr3(orderVo.startTime)+"-"+TimeToolScript.getTimeStr3(orderVo.endTime);
		if (orderVo.ticketNum>0)
		{
			// fee is in hundredths. With fee 2500 and ticketNum 2 the text is 25元/2票. With
			// ticketNum 0 or less only 25元 is shown.
			fisherieFareText.text=(orderVo.fee/100.0)+"元/"+orderVo.ticketNum+"票";
		}else
		{
			fisherieFareText.text=orderVo.fee/100.0+"元";
		}
	}

	public void SendCommentClick()
	{
		// An empty comment stops here with a tip, and no request is sent.
		if (evaluationIF.text==string.Empty)
		{
			TipsManagerScript.getInstance ().SetTipsTrue ("填写信息不完整!");
			return;
		} 
		WWWForm post = new WWWForm();
		post.AddField("insertId",ordervo.fishFarmId);
		post.AddField("type",1);
		post.AddField("orderId",ordervo.orderId);
		post.AddField("comment",evaluationIF.text);                              //评价内容
		// The reply is not returned here. It arrives through the SendCommentFishFarm event for
		// this message id and is handled by SendComment.
		WWWUtil.getInstance().HttpsPostAsyn("https://api.fishing.example:8082/appServer/controller/CommentController/sendComment", post, (int)Const.MessageID.SendCommentFishFarm);
	}

	private void SendComment(ResponseMsg responseMsg)
	{
		JsonData json=JsonMapper.ToObject(responseMsg.mesgContent);
		int loginState=int.Parse(json["loginState"].ToString());
		// An expired login skips all result handling and raises notLogged instead.
		if (loginState!=GlobalData.LLOGIN_EXPIRE)
		{
			int infoFlag=int.Parse(json["type"].ToString());
			switch (infoFlag)
			{
				// Only type 0 is success: it notifies orderEvaluationStatus listeners so the
				// pending list reloads, then closes this page. Types 1 and 2 show an error and
				// clear the typed comment. Other values do nothing.
				case 0:
				TipsManagerScript.getInstance().SetTipsTrue("发表成功");
				if (CommonEvent.getInstance().orderEvaluationStatus!=null)
				{
					CommonEvent.getInstance().orderEvaluationStatus();
				}
				ClosePage();
				break;
				case 1:
				TipsManagerScript.getInstance().SetTipsFalse("系统错误OX1");
				evaluationIF.text=string.Empty;
				break;
				case 2:
				TipsManagerScript.getInstance().SetTipsFalse("系统错误OX2");
				evaluationIF.text=string.Empty;
				break;
			}
		}else
		{
			if (CommonEvent.getInstance().notLogged!=null)
			{
				CommonEvent.getInstance().notLogged(true);
			}
		}
	}
	public void AddListener()
	{
		HttpEventHandle.getInstance().SendCommentFishFarm += new HttpEventHandle.ServerCallBackEvent(SendComment);

	}
	public void RemoveListner()
	{
		HttpEventHandle.getInstance().SendCommentFishFarm -= new HttpEventHandle.ServerCallBackEvent(SendComment);

	}
	public void ClosePage()
	{
        RemoveListner();
        Destroy(this.gameObject);
    }

	public void backBtnClick()
	{
		ClosePage ();
	}
}
