// Stand-in for the Unity engine: Debug, the log, written to the console.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>
		/// Unlike Unity, Log, LogWarning and LogError here raise no log-message callback.
		/// </summary>
		public static void Log(object message) {
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) {
			Console.Error.WriteLine("Exception: " + exception);
			Application.RaiseLogMessage(exception.Message, exception.StackTrace, LogType.Exception);
		}
	}
}
