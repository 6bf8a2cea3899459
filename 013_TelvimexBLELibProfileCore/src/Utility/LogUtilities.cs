using System;
using Telvimex.Logging;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// Info, warning and error logging for the meter library, handed on to Telvimex.Logging.
    /// </summary>
    public static class LogUtilities
    {
        public static void ILog<T>(string message) where T : class
        {
            Logger.Log<T> (message);
        }

        public static void ILog(Type tag, string message)
        {
            Logger.Log (tag, message);
        }

        public static void WLog(Type tag, string message)
        {
            Logger.Log (tag, "Warning: " + message);
        }

        public static void ELog<T>(string message, Exception e) where T : class
        {
            Logger.Log<T> (message, e);
        }
    }
}
