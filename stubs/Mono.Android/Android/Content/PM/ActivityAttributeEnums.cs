// Stand-in for the android.content.pm enums that the [Activity] attribute takes.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        KeyboardHidden = 0x20,
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
