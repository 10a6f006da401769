// Stand-in for the NativeGallery plug-in: the picked image is the file named by env var GALLERY_IMAGE (unset = cancelled).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Granted = 1 }

    public delegate void MediaPickCallback(string path);

    static bool busy;

    public static bool IsMediaPickerBusy() { return busy; }

    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*")
    {
        busy = true;
        string path = Environment.GetEnvironmentVariable("GALLERY_IMAGE");
        NativeCallbacks.Later(() =>
        {
            busy = false;
            callback(string.IsNullOrEmpty(path) ? null : path);
        });
        return Permission.Granted;
    }

    // Loads the image, scaled down so its larger side is at most maxSize; null when it can't be read.
    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true,
        bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (!File.Exists(imagePath))
            return null;
        byte[] bytes = File.ReadAllBytes(imagePath);
        using (Image image = Image.FromFile(imagePath))
        {
            int larger = Math.Max(image.Width, image.Height);
            if (maxSize > 0 && larger > maxSize)
                bytes = Scaled(imagePath, image.Width * maxSize / larger, image.Height * maxSize / larger, ImageFormat.Png);
        }
        // markTextureNonReadable, generateMipmaps and linearColorSpace are ignored in this stub,
        // unlike the real NativeGallery, which applies them to the texture it returns.
        Texture2D texture = new Texture2D(2, 2);
        return texture.LoadImage(bytes) ? texture : null;
    }

    internal static byte[] Scaled(string path, int width, int height, ImageFormat format)
    {
        using (Bitmap source = new Bitmap(path))
        using (Bitmap scaled = new Bitmap(source, Math.Max(1, width), Math.Max(1, height)))
        using (MemoryStream stream = new MemoryStream())
        {
            scaled.Save(stream, format);
            return stream.ToArray();
        }
    }
}
