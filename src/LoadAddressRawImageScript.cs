/*
 * Loads the picture at an address into a RawImage through CacheImage, on the coroutines of the
 * given behaviour. A width of -1 keeps the RawImage's size; another width resizes it to that width.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadAddressRawImageScript
{
    public LoadAddressRawImageScript(RawImage rawImage, MonoBehaviour mb, string path, float width)
    {
        if (width == -1)
        {
            CacheImage.getInstance().DownLoad(mb, path, rawImage);
        }
        else
        {
            CacheImage.getInstance().DownLoadBig(mb, path, rawImage, width);
        }
    }
}
