// Stand-in for android.os.Build: the stand-in host reports itself as an Android 13 (API 33) phone.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        O = 26,
        S = 31,
        Tiramisu = 33,
    }

    public static class Build
    {
        public const string Manufacturer = "Telvimex";
        public const string Model = "Stand-in host";
        public static class VERSION
        {
            public const BuildVersionCodes SdkInt = BuildVersionCodes.Tiramisu;
        }
    }
}
