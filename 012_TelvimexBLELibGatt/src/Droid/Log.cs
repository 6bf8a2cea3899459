/*
 * Sends debug and error messages to the Android log under one fixed tag, so all library output can
 * be filtered together; the Debug overload with arguments builds the text with string.Format
 * first.
 */
using System;
using Android.Util;

namespace Telvimex.BLELib.Gatt.Droid
{
	public static class Log
	{
		private const string TagDroid="mono-Gatt";

		public static void Debug (string message)
		{
			Android.Util.Log.Debug (TagDroid, message);
		}

		public static void Debug(string message,params Object[] objectArray)
		{
			Android.Util.Log.Debug (TagDroid, string.Format (message, objectArray));
		}

		public static void Error(string message,Exception e)
		{
			Android.Util.Log.Error (TagDroid, message, new Object[] { e });
		}

		public static void Error(string message)
		{
			Android.Util.Log.Error (TagDroid, message);
		}

	}
}
