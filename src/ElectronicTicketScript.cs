/*
 * Shows an electronic ticket: SetData writes the order's start–end time and turns its
 * ticketActivationCode into a QR code on qrCodeImg. createCode gets a pixel array from ZXing's
 * BarcodeWriter through Encode, copies it into a fresh 256×256 texture, uploads it with Apply and
 * shows it. backBtnClick goes through ClosePage to tear the page down.
 */
using UnityEngine;
using ZXing;//引用二维码生成类
using UnityEngine.UI;
using ZXing.QrCode;
using AssemblyCSharp;

/// <summary>
/// 电子票
/// </summary>
public class ElectronicTicketScript : MonoBehaviour, PageInterface
{
    public Text electronicTicketsUseTimeNYR;//使用时间
    public RawImage qrCodeImg;
    private Texture2D encoded;
    private string ticketActivationCode;

    // Use this for initialization
    void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
    public void SetData(OrderVo orderVo)
    {
        ticketActivationCode = orderVo.ticketActivationCode;
        encoded = new Texture2D(256, 256);
        electronicTicketsUseTimeNYR.text = TimeToolScript.getTimeStr3(orderVo.startTime)+"-"+TimeToolScript.getTimeStr3(orderVo.endTime);
        createCode(ticketActivationCode);
    }  

    private void createCode(string DownloadUrl)
    {
        // Encode is given the texture's own width and height, so the returned Color32 array has
        // exactly 256×256 entries, the length SetPixels32 needs to fill the whole texture.
        var color32 = Encode(DownloadUrl, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        qrCodeImg.texture = encoded;
    }

    ///创建二维码
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    public void AddListener()
    {
      
    }

    public void RemoveListner()
    {

    }

    public void ClosePage()
    {
        RemoveListner();
        // The QR texture made by SetData goes with the page.
        Destroy(encoded);
        Destroy(this.gameObject);
    }

    public void backBtnClick()
    {
        ClosePage();
    }

}
