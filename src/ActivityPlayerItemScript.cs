using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row in the signed-up player list. Its rank number is set by ActivityPlayerScript.
/// </summary>
public class ActivityPlayerItemScript : MonoBehaviour
{
    public RawImage headImg;
    public Text nickNameText;
    public Text number;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void activityPlayerItemAssignment(UserBaseVo userBaseVo)
    {
        // The head icon path is used as a full URL, with no host prefix like the posters.
        CacheImage.getInstance().DownLoad(this, userBaseVo.headIconPath, headImg);

        nickNameText.text = userBaseVo.nickname;
    }
}
