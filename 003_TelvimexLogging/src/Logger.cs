/*
 * Routes the typed, generic and exception overloads into the two-string Log overload, using the
 * type's full name as the source.
 */
using System;

namespace Telvimex.Logging
{
	public static class Logger
	{
		public static void Log (string msg)
		{
		}

		public static void Log (string source, string msg)
		{
		}

		public static void Log<T>(string msg) where T : class
		{
			Log(typeof(T).FullName, msg);
		}

		public static void Log(Type category, string msg)
		{
			Log (category.FullName, msg);
		}

		public static void Log<T>(string msg, Exception e) where T : class
		{
			// Only the exception's Message is kept, after a space: "Load failed" plus "timeout"
			// gives "Load failed timeout".
			Log(typeof(T).FullName, msg + " " + e.Message);
		}

		public static void Log(Type category, string msg, Exception e)
		{
			Log (category.FullName, msg + " " + e.Message);
		}

		public static void Time<T>(string message)
		{
			Time (typeof(T), message);
		}

		public static void Time(Type category, string message)
		{
			Log (category, message);
			// Logs the message a second time, prefixed with local time to milliseconds.
			Log (category, "[" + DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss.fff") + "] " + message);
		}
	}
}
