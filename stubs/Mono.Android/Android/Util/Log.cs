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

        static int Write(char level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}
