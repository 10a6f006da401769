/*
 * Lets the user pick a gallery image, shows it in the RawImage and uploads a compressed copy.
 * LoadImageClick opens the picker with a 1024 size cap. The pick callback shrinks the image to 70%
 * through a native Android or iOS compressor and hands the bytes to saveToSendPic. That method
 * starts the upload and shows a status text. Results come back through uploadSuccess, uploadFail
 * or GetSavePicResponse, which store the server paths, and GetSavePicResponse also notifies
 * uploadImageReturn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.IO;
using System.Runtime.InteropServices;
using System;
using System.Linq;
using AssemblyCSharp;
using Object = UnityEngine.Object;
/// <summary>
/// 上传图片预制体脚本
/// </summary>
public class UploadImageScript : MonoBehaviour, PageInterface
{
    private byte[] bytes;
    //选择图片展示
    public RawImage rawImage;

    //回调对象
    private GameObject uploadOriginalObj;

    //上传完成回调
    public UploadImageReturn uploadImageReturn;
    public delegate void UploadImageReturn(string path, string listPicPath);

    //加载开始回调
    public eventHandle loadStartLoad;
    public delegate void eventHandle(int index);

    //ios裁剪与压缩
    [DllImport("__Internal")]
    private static extern string CompressPic(string path, float width, float height);

    //上传状态提示
    public Text text;

    /// <summary>
    /// Passed unchanged with every upload request.
    /// </summary>
    public int index = 0;

    //图片的路径
   public string imgurl = string.Empty;
    /// <summary>
    /// Server paths set by uploadSuccess or GetSavePicResponse; uploadFail clears both.
    /// </summary>
    public string listPicPath = string.Empty;

    // Use this for initialization
    void Start()
    {
        //加载监听
        AddListener();
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    /// <summary>
    /// 上传成功
    /// </summary>
    public void uploadSuccess(string imgurl,string listPicPath)
    {
        this.imgurl = imgurl;
        this.listPicPath = listPicPath;
        text.gameObject.SetActive(false);
    }

    /// <summary>
    /// 上传失败
    /// </summary>
    public void uploadFail()
    {
        this.imgurl = string.Empty;
        this.listPicPath = string.Empty;
        text.text = "上传失败";
    }


    /// <summary>
    /// 选择图片
    /// </summary>
    public void LoadImageClick()
    {
        // Don't attempt to import/export media if the media picker is already busy
        if (NativeGallery.IsMediaPickerBusy())
        {
            return;
        }
        //选择图片
        PickImage(1024);
    }

    /// <summary>
    /// 选择图片作为上传
    /// </summary>
    private void PickImage()
    {
        // Uploads whatever the RawImage currently shows, re-encoded as PNG rather than the
        // original file bytes.
        byte[] mybytes = duplicateTexture(rawImage.texture);

        saveToSendPic(mybytes);
    }

    //复制贴图并返回值图像
    byte[] duplicateTexture(Texture source)
    {
        // Copies through a temporary RenderTexture so the pixels can be read even when the source
        // texture is not CPU-readable.
        RenderTexture renderTex = RenderTexture.GetTemporary(
                    source.width,
                    source.height,
                    0,
                    RenderTextureFormat.Default,
                    RenderTextureReadWrite.Linear);


        Graphics.Blit(source, renderTex);
        // ReadPixels reads from the active RenderTexture, so the copy is made active for the read,
        // the previous one is restored afterwards, and the temporary goes back to the pool.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = renderTex;
        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();
        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(renderTex);
        
        byte[] b = readableText.EncodeToPNG();
        
        return b;
    }


    /// <summary>
    /// 选择图片作为上传
    /// </summary>
    /// <param name="maxSize"></param>
    private void PickImage(int maxSize)
    {
        // The callback runs after the user picks or cancels, and a null path means nothing was
        // chosen. Only Android and iOS compress and upload the picked image; other platforms just
        // display it.
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            if (path != null)
            {
                // Create Texture from selected image
                Texture2D texture = NativeGallery.LoadImageAtPath(path, maxSize, true, true, false);
                // A file that cannot be loaded leaves the shown image and the upload state
                // untouched.
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }
                rawImage.gameObject.SetActive(true);

                //显示选择的图片
                if (rawImage.texture != null)
                    Destroy(rawImage.texture);
                // The previous texture was destroyed just above, so repeated picks do not pile up
                // textures.
                rawImage.texture = texture;
                bytes = ReadTexture(path);

                //判断是否是安卓系统
                if (Application.platform == RuntimePlatform.Android)
                {
                    
                    
                    // The target size is 70% of the loaded texture, which maxSize 1024 already
                    // limits: a 1000x800 texture asks the compressor for 700x560.
                    float width = texture.width*0.7f;
                    float height = texture.height*0.7f;
                    Debug.LogError("texture.width=======" + texture.width);
                    //AndroidJavaClass 用来调用包内的java方法
                    AndroidJavaClass pictureCompressUtil = new AndroidJavaClass("com.solnerex.syratix.PictureCompressUtil");

                    //调用压缩图片的静态方法
                    byte[] newPicBytes = pictureCompressUtil.CallStatic<byte[]>("compressPic", path, width ,height);
                    // A null result from the Java compressor marks the upload as failed without
                    // sending anything.
                    if (newPicBytes==null)
                    {
                        uploadFail();
                        return;
                    }
                    Debug.LogError("newPicBytes======" + newPicBytes);
                    saveToSendPic(newPicBytes);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    //ios 压缩的方法
                    float width = texture.width * 0.7f;
                    float height = texture.height * 0.7f;
                    // The iOS compressor returns a file path; only an existing file is uploaded,
                    // otherwise nothing is sent and the status text is left unchanged.
                    string str = CompressPic(path,width,height);   //压缩图片路径
                    Debug.Log("文件路径: " + str);
                    if (File.Exists(str))
                    {
                       
                        //得到较小图片
                        byte[] dateBytes = File.ReadAllBytes(str);   //图片Bytes
                        this.saveToSendPic(dateBytes);
                        
                    }
                    else
                    {
                        Debug.Log("文件不存在");
                    }
                }
            }
        }, "选择一张图片作为头像", "image/png");

        Debug.Log("Permission result: " + permission);
    }

    //选择完成后，将图片发送
    public void saveToSendPic(byte[] bytes)
    {
        // The upload runs asynchronously; the status text stays on "上传中" until a result handler
        // hides or changes it.
        WWWHelper.getInstance().uploadImg("https://www.app-server.example:8082/syratixServer/controller/UploadAndDownController/uploadImgSaveSmallAndBig", bytes, Api.UPLOAD_IMAGE, index);
        //打开上传提示
        text.gameObject.SetActive(true);
        text.text = "上传中";

    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static byte[] ReadTexture(string path)
    {
        Debug.Log(" @ ! the texture path is + !!    " + path);
        // Reads the whole file from its start into one array sized to the file length.
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        return bytes;
    }


    /// <summary>
    /// 旧的上传图片方式：弃用
    /// </summary>
    private void UpdateHeadImgRequest()
    {
        List<int> paramList = new List<int>();
    }

    /// <summary>
    /// 获取储存好的图片
    /// </summary>
    /// <param name="response"></param>
    private void GetSavePicResponse(ResponseMsg response)
    {
        JsonData jsonData = JsonMapper.ToObject(response.mesgContent);
        int statusCode = int.Parse(jsonData["statusCode"].ToString());
        // statusCode 0 means the image was stored: both paths are kept, the status text is hidden
        // and uploadImageReturn is called if set. Any other code leaves paths, text and callback
        // unchanged.
        if (statusCode == 0)
        {

            //上传成功后的图片地址
            imgurl = jsonData["picPath"].ToString();

            listPicPath = jsonData["listPicPath"].ToString();

            text.gameObject.SetActive(false);
            if (uploadImageReturn != null)
            {
                uploadImageReturn(imgurl,listPicPath);
            }
        }
        else
        {
            string errMsg = jsonData["errorMsg"].ToString();
        }
    }


    /// <summary>
    /// 添加监听
    /// </summary>
    public void AddListener()
    {

    }

    /// <summary>
    /// 移除监听
    /// </summary>
    public void RemoveListner()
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
    /// 退出按钮点击
    /// </summary>
    public void backBtnClick()
    {
        ClosePage();
    }
}
