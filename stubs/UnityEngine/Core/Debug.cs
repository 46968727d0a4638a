// Stand-in for Unity's Debug (engine not available here): writes to the console and keeps the
// recent lines in EngineHost.LogLines for the tests.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		internal const int MaxLogLines = 2000;

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);

		public static void LogException(Exception exception) => Write("Error: ", exception == null ? null : exception.ToString());

		private static void Write(string prefix, object message)
		{
			string text = prefix + (message == null ? "Null" : message.ToString());
			lock (EngineHost.LogLines)
			{
				Console.Out.WriteLine(text);
				EngineHost.LogLines.Add(text);
				if (EngineHost.LogLines.Count > MaxLogLines)
					EngineHost.LogLines.RemoveRange(0, EngineHost.LogLines.Count - MaxLogLines);
			}
		}
	}
}
