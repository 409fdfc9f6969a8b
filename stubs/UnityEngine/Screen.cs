// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Screen and Resolution, the
// size of the (imaginary) game window: 1920 x 1080 pixels at 96 dpi.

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

		// The window's width in pixels.
		public static int width { get { return DefaultWidth; } }

		// The window's height in pixels.
		public static int height { get { return DefaultHeight; } }

		public static float dpi { get { return DefaultDpi; } }

		// The display mode: the window's size at 60 Hz.
		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = DefaultWidth;
				r.height = DefaultHeight;
				r.refreshRate = 60;
				return r;
			}
		}
	}
}
