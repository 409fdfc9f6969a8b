// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Debug, logging to the console.
// Log writes the message on a line of Console.Out; LogWarning, LogError and LogException write there too, after
// "Warning: " or "Error: " (an exception with its stack trace). A null message prints as "Null". DrawLine draws
// nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write("", message);
		}

		// The context object is not used.
		public static void Log(object message, Object context)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		// Writes "Error: " and the exception with its stack trace.
		public static void LogException(Exception exception)
		{
			Write("Error: ", exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine(prefix + text);
		}
	}
}
