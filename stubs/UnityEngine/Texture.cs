// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Texture, Texture2D and
// RenderTexture as blank placeholders with a size. Pixels are kept (blank until set); LoadImage reads the size
// of a PNG (IHDR) or JPEG (SOF) image and leaves the pixels blank.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
		RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
		ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47
	}
	public enum RenderTextureFormat
	{
		ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
		ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16
	}
	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

	public class Texture : Object
	{
		internal int widthValue, heightValue;

		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
		public Vector2 texelSize { get { return new Vector2(widthValue > 0 ? 1f / widthValue : 0f, heightValue > 0 ? 1f / heightValue : 0f); } }
	}

	public class Texture2D : Texture
	{
		TextureFormat formatValue = TextureFormat.RGBA32;
		int mipmaps = 1;
		Color[] pixels;
		static Texture2D white, black;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must be non-negative");
			widthValue = width;
			heightValue = height;
			formatValue = format;
			mipmaps = mipmap ? MipCount(width, height) : 1;
		}

		public override int width { get { return widthValue; } set { throw new NotSupportedException("Texture2D.width can't be set; use Resize"); } }
		public override int height { get { return heightValue; } set { throw new NotSupportedException("Texture2D.height can't be set; use Resize"); } }
		public TextureFormat format { get { return formatValue; } }
		public int mipmapCount { get { return mipmaps; } }

		public static Texture2D whiteTexture { get { if (white == null) { white = Filled(Color.white); white.name = "UnityWhite"; } return white; } }
		public static Texture2D blackTexture { get { if (black == null) { black = Filled(new Color(0f, 0f, 0f, 0f)); black.name = "UnityBlack"; } return black; } }
		static Texture2D Filled(Color c)
		{
			Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			for (int i = 0; i < 16; i++) t.SetPixel(i % 4, i / 4, c);
			return t;
		}

		static int MipCount(int w, int h)
		{
			int n = 1, size = Math.Max(w, h);
			while (size > 1) { size >>= 1; n++; }
			return n;
		}

		Color[] Pixels()
		{
			if (pixels == null || pixels.Length != widthValue * heightValue) pixels = new Color[widthValue * heightValue];
			return pixels;
		}

		public Color GetPixel(int x, int y)
		{
			if (widthValue == 0 || heightValue == 0) return new Color(0f, 0f, 0f, 0f);
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % widthValue) + widthValue) % widthValue;
				y = ((y % heightValue) + heightValue) % heightValue;
			}
			else
			{
				x = Math.Max(0, Math.Min(widthValue - 1, x));
				y = Math.Max(0, Math.Min(heightValue - 1, y));
			}
			if (pixels == null) return new Color(0f, 0f, 0f, 0f);
			return Pixels()[y * widthValue + x];
		}
		public Color GetPixelBilinear(float u, float v)
		{
			return GetPixel((int)Math.Floor(u * widthValue), (int)Math.Floor(v * heightValue));
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= widthValue || y >= heightValue) return;
			Pixels()[y * widthValue + x] = color;
		}
		public Color[] GetPixels() { return GetPixels(0, 0, widthValue, heightValue); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > widthValue || y + blockHeight > heightValue)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] result = new Color[blockWidth * blockHeight];
			Color[] all = Pixels();
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = all[(y + j) * widthValue + x + i];
			return result;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, widthValue, heightValue, colors); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null) throw new ArgumentNullException("colors");
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			if (x < 0 || y < 0 || x + blockWidth > widthValue || y + blockHeight > heightValue)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] all = Pixels();
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					all[(y + j) * widthValue + x + i] = colors[j * blockWidth + i];
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height) { return Resize(width, height, formatValue, mipmaps > 1); }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			if (width < 0 || height < 0) return false;
			widthValue = width;
			heightValue = height;
			formatValue = format;
			mipmaps = hasMipMap ? MipCount(width, height) : 1;
			pixels = null;
			return true;
		}

		// Replaces the texture with the image: its size is read from the PNG or JPEG header, the pixels are
		// left blank. Data that is no image gives false and Unity's 8x8 placeholder size.
		public bool LoadImage(byte[] data) { return LoadImage(data, false); }
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int w, h;
			bool png;
			if (data == null || !ReadImageSize(data, out w, out h, out png))
			{
				Resize(8, 8, TextureFormat.RGBA32, false);
				return false;
			}
			Resize(w, h, png ? TextureFormat.ARGB32 : TextureFormat.RGB24, mipmaps > 1);
			return true;
		}

		internal static bool ReadImageSize(byte[] d, out int width, out int height, out bool png)
		{
			width = height = 0;
			png = false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47 &&
				d[12] == (byte)'I' && d[13] == (byte)'H' && d[14] == (byte)'D' && d[15] == (byte)'R')
			{
				width = BigEndian(d, 16, 4);
				height = BigEndian(d, 20, 4);
				png = true;
				return width > 0 && height > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					int marker = d[i + 1];
					if (marker == 0xFF) { i++; continue; }
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					int length = BigEndian(d, i + 2, 2);
					bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (sof)
					{
						height = BigEndian(d, i + 5, 2);
						width = BigEndian(d, i + 7, 2);
						return width > 0 && height > 0;
					}
					if (marker == 0xD9 || marker == 0xDA) return false;
					i += 2 + length;
				}
			}
			return false;
		}
		static int BigEndian(byte[] d, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
			return v;
		}
	}

	public class RenderTexture : Texture
	{
		static RenderTexture activeTexture;
		bool created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			widthValue = width;
			heightValue = height;
			this.depth = depth;
			this.format = format;
		}
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool useMipMap { get; set; }

		public static RenderTexture active { get { return activeTexture; } set { activeTexture = value; } }

		public bool Create() { created = true; return true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created; }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }

		internal static void ResetActive() { activeTexture = null; }
	}
}
