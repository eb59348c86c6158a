// Stand-in for Unity's textures: Texture, Texture2D (keeping real pixels, rows bottom-up as in Unity;
// PNG/JPG decoding through StbImageSharp, PNG encoding through StbImageWriteSharp), RenderTexture
// (size only: nothing renders into it), and the TextureFormat and FilterMode enums.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum FilterMode
    {
        Bilinear = 1,
        Trilinear = 2
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture() { }

        public int width => m_Width;
        public int height => m_Height;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private TextureFormat m_Format;
        private Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The mipChain argument is ignored, so this stub keeps a single level of pixels. In
            // Unity, true adds a chain of smaller mipmap levels.
            m_Format = textureFormat;
            Allocate(width, height);
        }

        private bool HasAlpha => m_Format != TextureFormat.RGB24;

        private void Allocate(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color32[m_Width * m_Height];
            if (!HasAlpha)
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i].a = 255;
        }

        // Coordinates outside the texture repeat (the default wrap mode).
        private int Index(int x, int y)
        {
            x %= m_Width; if (x < 0) x += m_Width;
            y %= m_Height; if (y < 0) y += m_Height;
            return y * m_Width + x;
        }

        private Color32 Stored(Color32 c)
        {
            if (!HasAlpha) c.a = 255;
            return c;
        }

        public Color GetPixel(int x, int y) => m_Pixels.Length == 0 ? Color.clear : (Color)m_Pixels[Index(x, y)];

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length == 0) return;
            m_Pixels[Index(x, y)] = Stored(color);
        }

        // Whole texture, row after row from the bottom.
        public Color[] GetPixels()
        {
            var result = new Color[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_Pixels[i];
            return result;
        }

        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            CheckLength(colors.Length);
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Stored(colors[i]);
        }

        private void CheckLength(int length)
        {
            if (length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available");
        }

        // Pixels are kept as set: there is no GPU copy to upload to.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // The texture's contents are blank afterwards.
        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        // The screen here is blank: the area read becomes opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = Math.Max(0, destY); y < Math.Min(m_Height, destY + h); y++)
                for (int x = Math.Max(0, destX); x < Math.Min(m_Width, destX + w); x++)
                    m_Pixels[y * m_Width + x] = new Color32(0, 0, 0, 255);
        }

        // PNG or JPG bytes; the texture takes the image's size. False (texture unchanged) if they can't be read.
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (image == null || image.Data == null) return false;

            m_Format = TextureFormat.RGBA32;
            Allocate(image.Width, image.Height);
            for (int y = 0; y < m_Height; y++)
            {
                int src = (m_Height - 1 - y) * m_Width * 4; // image rows run top-down
                for (int x = 0; x < m_Width; x++, src += 4)
                    m_Pixels[y * m_Width + x] = new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]);
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            int comps = HasAlpha ? 4 : 3;
            var data = new byte[m_Width * m_Height * comps];
            int dst = 0;
            for (int y = m_Height - 1; y >= 0; y--) // PNG rows run top-down
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = m_Pixels[y * m_Width + x];
                    data[dst++] = c.r; data[dst++] = c.g; data[dst++] = c.b;
                    if (comps == 4) data[dst++] = c.a;
                }
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(data, m_Width, m_Height,
                HasAlpha ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            // The depth argument is ignored here. In Unity it sets the bit count of the depth
            // buffer, with 0 for none.
            m_Width = width;
            m_Height = height;
        }

        public static RenderTexture active { get; set; }
    }
}
