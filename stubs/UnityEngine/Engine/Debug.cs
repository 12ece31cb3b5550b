// Stand-in for Unity's Debug: log lines go to standard error, so the host's standard output stays its own.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// Unlike Unity, the context object is dropped.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}
}
