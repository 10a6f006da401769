/*
 * Full-size picture viewer: setPic downloads the picture at a server-relative path into RawImage,
 * sized to the Canvas width, and closePage destroys the viewer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TieziBigPicScript : MonoBehaviour
{
    public RawImage RawImage;


	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void setPic(string path)
    {
        
        Debug.Log("Screen.width======" + GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x);
        // Needs an object named Canvas with a RectTransform; its width is used as the target size.
        CacheImage.getInstance().DownLoadBig(this, Config.servUrl + path, RawImage, GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.x);
    }
    public void closePage()
    {
        Destroy(this.gameObject);

    }
}
