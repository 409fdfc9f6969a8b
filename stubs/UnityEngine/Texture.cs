// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Texture, Texture2D and
// RenderTexture as blank placeholders with a size. Pixels are kept (blank until set); LoadImage reads the size
// of a PNG (IHDR) or JPEG (SOF) image and leaves the pixels blank.
using System;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum RenderTextureFormat
	{
		ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
		ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16
	}

	public class Texture : Object
	{
		internal int widthValue, heightValue;

		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must be non-negative");
			widthValue = width;
			heightValue = height;
		}

		public override int width { get { return widthValue; } set { throw new NotSupportedException("Texture2D.width can't be set; use Resize"); } }
		public override int height { get { return heightValue; } set { throw new NotSupportedException("Texture2D.height can't be set; use Resize"); } }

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
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= widthValue || y >= heightValue) return;
			Pixels()[y * widthValue + x] = color;
		}
		public void Apply() { }

		void Resize(int width, int height)
		{
			widthValue = width;
			heightValue = height;
			pixels = null;
		}

		// Replaces the texture with the image: its size is read from the PNG or JPEG header, the pixels are
		// left blank. Data that is no image gives false and Unity's 8x8 placeholder size.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ReadImageSize(data, out w, out h))
			{
				Resize(8, 8);
				return false;
			}
			Resize(w, h);
			return true;
		}

		static bool ReadImageSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47 &&
				d[12] == (byte)'I' && d[13] == (byte)'H' && d[14] == (byte)'D' && d[15] == (byte)'R')
			{
				width = BigEndian(d, 16, 4);
				height = BigEndian(d, 20, 4);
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
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			widthValue = width;
			heightValue = height;
		}
	}
}
