// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture, Sprite, Graphics.Blit, Material): pixels in memory, PNG/JPEG through System.Drawing.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Bitmap = System.Drawing.Bitmap;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum RenderTextureFormat { Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear }

    // Pixels bottom row first, as Unity stores them.
    public class Texture : Object
    {
        internal int w, h;
        internal Color32[] pixels = new Color32[0];
        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }

        internal void Allocate(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height);
            pixels = new Color32[w * h];
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Allocate(width, height); }

        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        /// <summary>
        /// Apply and Compress do nothing here, as the pixels stay in memory; Unity uploads the
        /// pixels to the GPU and compresses the texture.
        /// </summary>
        public void Apply() { }
        public void Compress(bool highQuality) { }

        // Copies from RenderTexture.active; the screen reads as blank (opaque black).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    var c = new Color32(0, 0, 0, 255);
                    if (rt != null && sx >= 0 && sy >= 0 && sx < rt.w && sy < rt.h) c = rt.pixels[sy * rt.w + sx];
                    SetPixel(destX + x, destY + y, c);
                }
        }

        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            try
            {
                using (var bmp = new Bitmap(new MemoryStream(data)))
                {
                    var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var raw = new byte[bd.Stride * bmp.Height];
                    Marshal.Copy(bd.Scan0, raw, 0, raw.Length);
                    bmp.UnlockBits(bd);
                    // On success the size changes but format stays as the constructor set it,
                    // whereas Unity sets the format from the image data.
                    Allocate(bmp.Width, bmp.Height);
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                        {
                            int i = (h - 1 - y) * bd.Stride + x * 4;
                            pixels[y * w + x] = new Color32(raw[i + 2], raw[i + 1], raw[i], raw[i + 3]);
                        }
                }
                return true;
            }
            catch (Exception e) when (e is ArgumentException || e is ExternalException) { return false; }
        }

        public byte[] EncodeToPNG() { return Encode(ImageFormat.Png, 0); }

        byte[] Encode(ImageFormat fmt, int quality)
        {
            if (w == 0 || h == 0) return null;
            using (var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                var raw = new byte[bd.Stride * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        var c = pixels[y * w + x];
                        int i = (h - 1 - y) * bd.Stride + x * 4;
                        raw[i] = c.b; raw[i + 1] = c.g; raw[i + 2] = c.r; raw[i + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
                    }
                Marshal.Copy(raw, 0, bd.Scan0, raw.Length);
                bmp.UnlockBits(bd);
                var ms = new MemoryStream();
                if (fmt == ImageFormat.Jpeg)
                {
                    var codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                    var ps = new EncoderParameters(1);
                    ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                    bmp.Save(ms, codec, ps);
                }
                else bmp.Save(ms, fmt);
                return ms.ToArray();
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { Allocate(width, height); }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            // Each call allocates a new texture, and ReleaseTemporary does nothing, unlike Unity,
            // which pools temporary textures for reuse.
            return new RenderTexture(width, height, depthBuffer, format);
        }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        // Scales source's pixels into dest (nearest pixel).
        public static void Blit(Texture source, RenderTexture dest)
        {
            // A null dest does nothing here, whereas Unity draws to the screen.
            if (dest == null || source == null || source.w == 0 || source.h == 0) return;
            for (int y = 0; y < dest.h; y++)
                for (int x = 0; x < dest.w; x++)
                    dest.pixels[y * dest.w + x] = source.pixels[(y * source.h / dest.h) * source.w + x * source.w / dest.w];
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            // The pivot and pixelsPerUnit arguments are dropped, while Unity's Sprite keeps both.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Material : Object
    {
    }
}
