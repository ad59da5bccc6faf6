// Stand-in for UnityEngine.ScreenCapture: there is no renderer here, so CaptureScreenshot has no image to save and writes nothing.
namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			// Nothing is drawn in this stand-in, so there is no frame to write to filename.
		}
	}
}
