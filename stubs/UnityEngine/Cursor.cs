// Stand-in for UnityEngine.Cursor and UnityEngine.CursorLockMode: the hardware cursor's state, kept for the host to read.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public static class Cursor
	{
		static bool s_Visible = true;
		static CursorLockMode s_LockState = CursorLockMode.None;

		public static bool visible
		{
			get { return s_Visible; }
			set { s_Visible = value; }
		}

		public static CursorLockMode lockState
		{
			get { return s_LockState; }
			set { s_LockState = value; }
		}
	}
}
