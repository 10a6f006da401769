/*
 * Waiting overlay that destroys its own object one second after Start, through Invoke calling
 * HideObj by name.
 */
using UnityEngine;

public class HideWaitingScript : MonoBehaviour {
    // Use this for initialization
	void Start () {
        Invoke("HideObj", 1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 隐藏请求界面
    /// </summary>
    public void HideObj()
    {
        GameObject.Destroy(gameObject);
    }
}
