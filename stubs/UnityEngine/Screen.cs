// Stand-in for UnityEngine.Screen, Resolution, FullScreenMode and ScreenOrientation: the game window's size and mode, set through SetResolution.
namespace UnityEngine
{
	public enum FullScreenMode
	{
		ExclusiveFullScreen = 0,
		FullScreenWindow = 1,
		MaximizedWindow = 2,
		Windowed = 3
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString()
		{
			return string.Format("{0} x {1} @ {2}Hz", width, height, refreshRate);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The window starts at a fixed 1920 x 1080 fullscreen window at 60 Hz, where Unity reports
		/// the real display.
		/// </summary>
		static int s_Width = 1920;
		static int s_Height = 1080;
		static FullScreenMode s_FullScreenMode = FullScreenMode.FullScreenWindow;
		static Resolution s_CurrentResolution = MakeResolution(1920, 1080);
		static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;
		static int s_SleepTimeout = -2;

		// The sizes a monitor offers, smallest first as Unity lists them.
		static readonly Resolution[] s_Resolutions = new Resolution[] {
			MakeResolution(1280, 720),
			MakeResolution(1366, 768),
			MakeResolution(1600, 900),
			MakeResolution(1920, 1080),
			MakeResolution(2560, 1440)
		};

		static Resolution MakeResolution(int width, int height)
		{
			Resolution r = new Resolution();
			r.width = width;
			r.height = height;
			r.refreshRate = 60;
			return r;
		}

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static Resolution currentResolution { get { return s_CurrentResolution; } }

		public static Resolution[] resolutions { get { return (Resolution[])s_Resolutions.Clone(); } }

		/// <summary>
		/// The new size shows in width, height and currentResolution at once, even in windowed
		/// mode; Unity applies the switch when the frame ends and gives the desktop size as
		/// currentResolution in a window.
		/// </summary>
		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
		{
			s_Width = width;
			s_Height = height;
			s_FullScreenMode = fullscreenMode;
			s_CurrentResolution = MakeResolution(width, height);
		}

		public static FullScreenMode fullScreenMode
		{
			get { return s_FullScreenMode; }
			set { s_FullScreenMode = value; }
		}

		public static bool fullScreen
		{
			get { return s_FullScreenMode != FullScreenMode.Windowed; }
			set { s_FullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
		}

		public static ScreenOrientation orientation
		{
			get { return s_Orientation; }
			set { s_Orientation = value; }
		}

		// SleepTimeout.NeverSleep is -1 and SystemSetting, the default, is -2.
		public static int sleepTimeout
		{
			get { return s_SleepTimeout; }
			set { s_SleepTimeout = value; }
		}
	}
}
