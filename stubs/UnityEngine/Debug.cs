// Stand-in for UnityEngine.Debug: log calls raise Application.logMessageReceived and write nothing themselves.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Application.RaiseLog(Text(message), string.Empty, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Application.RaiseLog(Text(message), string.Empty, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Application.RaiseLog(Text(message), string.Empty, LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		// Lines are drawn only in the editor's Scene view, which the stand-in does not have.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
