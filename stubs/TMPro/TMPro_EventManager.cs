// Stand-in for TMPro.TMPro_EventManager: the event raised each time a text object rebuilds its text.
namespace TMPro
{
	public static class TMPro_EventManager
	{
		public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();

		public static void ON_TEXT_CHANGED(UnityEngine.Object obj)
		{
			TEXT_CHANGED_EVENT.Call(obj);
		}
	}
}
