// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Screen and Resolution, the
// size of the (imaginary) game window: 1920 x 1080 pixels at 96 dpi until the host says otherwise.
// Host surface: Screen.SetSize(width, height) and Screen.SetDpi(dpi); currentResolution follows the size.
using System;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	public static class Screen
	{
		public const int DefaultWidth = 1920;
		public const int DefaultHeight = 1080;
		public const float DefaultDpi = 96f;

		static int widthValue = DefaultWidth;
		static int heightValue = DefaultHeight;
		static float dpiValue = DefaultDpi;

		// The window's width in pixels.
		public static int width { get { return widthValue; } }

		// The window's height in pixels.
		public static int height { get { return heightValue; } }

		public static float dpi { get { return dpiValue; } }

		// The display mode: the window's size at 60 Hz.
		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = widthValue;
				r.height = heightValue;
				r.refreshRate = 60;
				return r;
			}
		}

		// Host surface: sets width and height (pixels, at least 1).
		public static void SetSize(int width, int height)
		{
			if (width < 1 || height < 1) throw new ArgumentOutOfRangeException("width", "The screen size must be at least 1 x 1.");
			widthValue = width;
			heightValue = height;
		}

		// Host surface: sets dpi.
		public static void SetDpi(float dpi)
		{
			dpiValue = dpi;
		}
	}
}
