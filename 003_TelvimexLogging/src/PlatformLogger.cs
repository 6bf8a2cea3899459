/*
 * Writes messages to the Android log at debug level, tagged with the given source or an empty
 * string.
 */
using Android.Util;

namespace Telvimex.Logging
{
	public class PlatformLogger
	{
		public static void Log (string msg)
		{			
			Android.Util.Log.Debug(string.Empty,msg);
		}

		public static void Log (string source, string msg)
		{
			Android.Util.Log.Debug(source,msg);
		}
	}
}
