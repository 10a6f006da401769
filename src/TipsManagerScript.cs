/*
 * Shows notice pop-ups and yes/no dialogs. It loads prefabs through PrefabManage.loadPerfab and
 * passes the text and callbacks to the TipsScript or DialogPanelScript on the loaded object.
 * getInstance returns one shared instance, created on first use.
 */
using UnityEngine;

public class TipsManagerScript : MonoBehaviour {
	private static TipsManagerScript _instance;
	public TipsManagerScript()
	{
	}
	public static TipsManagerScript getInstance()
	{
		// Compared as a plain object: a MonoBehaviour made with new always equals null to Unity.
		if ((object)_instance == null)
		{
			_instance = new TipsManagerScript();
		}
		return _instance;
	}

	public void SetTipsTrue(string str)
	{
		// Any TipsPage clone still on screen is destroyed first, so only one such notice shows at
		// a time.
		if (GameObject.Find ("TipsPage(Clone)")) {
			Destroy (GameObject.Find("TipsPage(Clone)").gameObject);
		}
		var tips =PrefabManage.loadPerfab("Prefab/TipsPage");
		tips.GetComponent<TipsScript> ().SetDataTrue (str);
	}

	public void SetTipsFalse(string str)
	{
		if (GameObject.Find ("TipsPage(Clone)")) {
			Destroy (GameObject.Find("TipsPage(Clone)").gameObject);
		}
		var tips =PrefabManage.loadPerfab("Prefab/TipsPage");
		tips.GetComponent<TipsScript> ().SetDataFalse (str);
	}


	/// <summary>
	/// These two variants remove nothing first, so repeated calls leave several pop-ups open.
	/// </summary>
	public void SetTipsTrue2(string str)
	{
		var tips =PrefabManage.loadPerfab("Prefab/TipsPage2");
		tips.GetComponent<TipsScript> ().SetDataFalse (str);
	}

	public void SetTipsFalse2(string str)
	{
		var tips =PrefabManage.loadPerfab("Prefab/TipsPage3");        
		tips.GetComponent<TipsScript> ().SetDataFalse (str);
      
	}

	public void loadDialog(string titlestr,string msgstr,DialogPanelScript.ButtonOnClick yesCallBack,DialogPanelScript.ButtonOnClick noCallBack)
	{
		var tips =PrefabManage.loadPerfab("Prefab/Panel_dialog");
		tips.GetComponent<DialogPanelScript>().setContent (titlestr,msgstr, true, yesCallBack, noCallBack);
	}


}
