using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// 昵称页面脚本
/// </summary>
public class Nicknamemodification : MonoBehaviour,PageInterface
{
	public InputField nickname;
    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {

    }

    /// <summary>
    /// 退出按钮点击
    /// </summary>
    public void backBtnClick()
    {

    }

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {
        RemoveListner();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListner()
    {

    }

    /// <summary>
    /// 点击修改昵称
    /// </summary>
    public void Modification()
    {
        // Only an empty string is rejected; whitespace-only names still go to the server.
        if (nickname.text.ToString() == string.Empty)
        {
            TipsManagerScript.getInstance().SetTipsFalse("昵称不能为空");
            return;
        }
        WWWForm form = new WWWForm();
        form.AddField("nickname", nickname.text);
        // 400011 is the response event id for the rename request.
        WWWUtil.getInstance().HttpsPostAsyn("https://www.app-server.example:8082/syratixServer/controller/UserAccountController/changeUserName",form,Api.CHANGEUSERNAME);
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
