/*
 * Lets the user pick a gallery image, fit it into a crop view, zoom it with a two-finger pinch,
 * and capture the centered screen area as the profile picture. addBtn starts the flow. PickImage
 * loads the texture, shows the screenCapture panel and sizes loadImg. Update rescales loadImg each
 * frame while two fingers are down. sureScreenShotClick runs screenCarture, which reads the
 * pixels, passes them to uploadOriginal and destroys the page. The crop size in width and height
 * is set by iniCaptureTool and read again by screenCarture.
 */
using System;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///图片选择页面
/// </summary>
public class AddRoundImgScritp : MonoBehaviour, AssemblyCSharp.PageInterface
{
    /// <summary>
    /// Raw bytes of the picked gallery file, kept apart from the PNG bytes that the capture
    /// produces.
    /// </summary>
    private byte[] bytes;
    /// <summary>
    /// Receives the captured texture together with its PNG-encoded bytes.
    /// </summary>
    public delegate void ServerCallBackEvent(Texture2D texture2D, byte[] bytes);
    GameObject uploadOriginalObj;
    public GameObject screenCapture;
    public GameObject captureTool;
    public GameObject loadImg;
    public int primaryBilie;
    public Vector2 primarySiz;
    public int pointClick;
    public int countDown;
    public int enlargeType;
    public int width;
    public int height;
    /// <summary>
    /// Size of loadImg after the last pinch frame; each frame's ratio is applied to it, so the zoom
    /// compounds from frame to frame.
    /// </summary>
    public Vector2 vector2;
    public Texture2D testTexture;
    public ServerCallBackEvent uploadOriginal;
    /// <summary>
    /// Finger positions from the previous frame; a zero vector means there was no previous frame,
    /// so the first frame of a pinch only records positions.
    /// </summary>
    private Vector2 tempPosition01, tempPosition02;
    private double magnification;
    private void Start()
    {
        AddListener();
        enlargeType = 1;
        primarySiz = loadImg.GetComponent<RectTransform>().sizeDelta;
        tempPosition01 = new Vector2(0, 0);
        tempPosition02 = new Vector2(0, 0);
        magnification = 1;
    }

    private void Update()
    {
        if (Input.touchCount > 1)
        {
            Vector2 fingerposition01 = Input.GetTouch(0).position;
            Vector2 fingerposition02 = Input.GetTouch(1).position;
            if(tempPosition01!= new Vector2(0, 0)&& tempPosition02!= new Vector2(0, 0))
            {
                // The ratio compares squared distances: fingers moving from 100 to 110 pixels
                // apart give 12100 / 10000 = 1.21, so a view 1000 wide becomes 1210 wide.
                double lastDistanceSquared = System.Math.Round(Math.Pow(tempPosition01.x - tempPosition02.x, 2.0) + Math.Pow(tempPosition01.y - tempPosition02.y, 2.0),2);
                double distanceSquared= System.Math.Round(Math.Pow(fingerposition01.x - fingerposition02.x, 2.0) + Math.Pow(fingerposition01.y - fingerposition02.y,2.0),2);
                double ratio = distanceSquared / lastDistanceSquared;
                if(ratio>1)
                {
                    loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2((float)(vector2.x * ratio), (float)(vector2.y * ratio));
                }
                else
                {
                    loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2((float)(vector2.x * ratio), (float)(vector2.y * ratio));
                }
                Debug.Log("放大倍数" + magnification);
            }
            tempPosition01= fingerposition01;
            tempPosition02= fingerposition02;
            vector2=loadImg.GetComponent<RectTransform>().sizeDelta;
        }
        else
        {
            // Clearing both positions when fewer than two fingers touch keeps a later pinch from
            // being compared with an old finger spread.
            tempPosition01 = new Vector2(0, 0);
            tempPosition02 = new Vector2(0, 0);
        }
    }

    public void addBtn()
    {
        // While the picker is open, a second request is refused and a tip is shown instead.
        if (NativeGallery.IsMediaPickerBusy())
        {
            TipsManagerScript.getInstance().SetTipsFalse("系统相册正在被使用,请稍后");
            return;
        }
        PickImage(512);
    }

    // 选择图片
    private void PickImage(int maxSize)
    {
       var permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            // A null path means nothing was chosen, so the page is left as it was.
            if (path != null)
            {
                // Create Texture from selected image
                Texture2D texture = NativeGallery.LoadImageAtPath(path, maxSize, true, true);
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }
                bytes = ReadTexture(path);
                Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

                screenCapture.SetActive(true);
                // The crop area is set to 1000 by 618 canvas units before the image is laid out
                // under it.
                iniCaptureTool(1000, 618);
                // Fits the image to 1000 units wide and keeps its aspect: a 2000 by 1500 texture
                // gives size 0.5 and a view of 1000 by 750.
                float size = 1000f / texture.width;
                loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, texture.height * size);
                Debug.Log("初始缩放比例===" + size);
                Debug.Log("texture.height* nav=====" + texture.height * size);
                primarySiz = new Vector2(texture.width, texture.height);
                loadImg.GetComponent<Image>().sprite = s;

              
            }
        }, "选择一张图片作为头像", "image/*");


        Debug.Log("Permission result: " + permission);
    }
    /// <summary>
    /// 图片大小调整
    /// </summary>
    /// <param name="picWidth"></param>
    /// <param name="picHeight"></param>
    public void reSizePic(int picWidth, int picHeight)
    {
        // A picture whose short side is below the crop is scaled up to it, keeping its aspect: a
        // 1600 by 400 picture with height 618 gives a view of 2472 by 618. A picture whose short
        // side already meets the crop keeps its own size. A zero side throws on the division.
        if (picWidth > picHeight)
        {//宽图
            primaryBilie = picWidth / picHeight;
            //高度小于固定值
            if (picHeight < height)
            {
                loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2(picWidth * height / picHeight, height);
                return;
            }
        }
        else
        {//长图
            primaryBilie = picHeight / picWidth;
            //宽度小于固定值
            if (picWidth < width)
            {
                loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2(width, picHeight * width / picWidth);
                return;
            }
        }
        loadImg.GetComponent<RectTransform>().sizeDelta = new Vector2(picWidth, picHeight);
    }
    /// <summary>
    /// 转换byte
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static byte[] ReadTexture(string path)
    {

        Debug.Log(" @ ! the texture path is + !!    " + path);
        // Reads the whole file into memory in one call; opening a path that does not exist throws.
        FileStream files = new FileStream(path, FileMode.Open, FileAccess.Read);
        files.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, (int)files.Length);
        files.Close();
        files.Dispose();
        files = null;
        return bytes;

    }




    public void sureScreenShotClick()
    {
        StartCoroutine(screenCarture());
    }

    public void iniCaptureTool(int widthSet, int heightSet)
    {
        // Converts canvas units to pixels by the canvas localScale, so 1000 at scale 0.5 gives a
        // width of 500.
        width = (int)(widthSet * GlobalData.getInstance().canvs.GetComponent<RectTransform>().localScale.x);
        height = (int)(heightSet * GlobalData.getInstance().canvs.GetComponent<RectTransform>().localScale.y);
        Debug.Log("width====" + width);
        Debug.Log("height====" + height);
    }
    public RawImage image;
    public int num;
    IEnumerator screenCarture()
    {

        // Waiting for the end of the frame lets rendering finish before ReadPixels copies the
        // screen.
        yield return new WaitForEndOfFrame();
        Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);  //记得给UI的相机增加渲染组件，不然这里抓到的图片是空的
        // Centers the crop rectangle: on a 1080 by 1920 screen with a 500 by 309 crop, it starts
        // at x 290, y 805.
        int beginHPoint = (Screen.height - height) / 2;
        int beginWPoint = (Screen.width - width) / 2;
        Debug.Log("beginHPoint====" + beginHPoint);
        Debug.Log("beginWPoint====" + beginWPoint);
        texture2D.ReadPixels(new Rect(beginWPoint, beginHPoint, width, height), 0, 0);
        texture2D.Apply(); //应用上面的设置
        byte[] bytes = texture2D.EncodeToPNG(); //转换成 byte[] 
        
      
       
        image.texture = texture2D; //赋值给图片Image    
        // The page is destroyed right after this callback, so a subscriber must keep the texture
        // and bytes itself.
        if (uploadOriginal != null)
        {
            uploadOriginal(texture2D,bytes);
        }
        ClosePage();
    }
    public void returnClick()
    {
        // Hides the crop panel but keeps the page and the picked bytes.
        screenCapture.SetActive(false);
    }

    public void enlargeImg()
    {
    }

    public void AddListener()
    {

    }
    public void RemoveListner()
    {
    }

    /// <summary>
    /// Destroying the game object ends this page, and any coroutine running on it stops with it.
    /// </summary>
    public void ClosePage()
    {
        num = 0;
        RemoveListner();
        Destroy(gameObject);
    }

    public void backBtnClick()
    {
        ClosePage();
    }
}
