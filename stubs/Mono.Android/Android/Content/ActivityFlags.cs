// Stand-in for the android.content.Intent FLAG_ACTIVITY_* and FLAG_* values.
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
    }
}
