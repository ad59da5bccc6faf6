// Stand-in for UnityEngine.QualitySettings: the current quality level (Unity's default project starts desktop builds at its highest level, 5).
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level = 5;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_Level = index;
		}
	}
}
