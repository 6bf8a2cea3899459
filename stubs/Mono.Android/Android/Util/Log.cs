// Stand-in for android.util.Log: writes each entry to standard error as "D/tag: message".
using System;

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            return Write('D', tag, msg);
        }

        public static int Error(string tag, string msg)
        {
            return Write('E', tag, msg);
        }

        public static int Error(string tag, string format, params object[] args)
        {
            // The args are appended after a space here; Mono.Android fills the format's
            // placeholders instead.
            return Write('E', tag, args == null || args.Length == 0 ? format : format + " " + string.Join(" ", args));
        }

        static int Write(char level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}
