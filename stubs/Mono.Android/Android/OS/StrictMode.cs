// Stand-in for android.os.StrictMode: the VM policy a caller sets is kept; the stand-in host has
// no checks to apply it to.
namespace Android.OS
{
    public sealed class StrictMode : Java.Lang.Object
    {
        static VmPolicy vmPolicy = new VmPolicy();

        StrictMode()
        {
        }

        public static VmPolicy GetVmPolicy()
        {
            return vmPolicy;
        }

        public static void SetVmPolicy(VmPolicy policy)
        {
            vmPolicy = policy;
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            internal VmPolicy()
            {
            }

            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build()
                {
                    return new VmPolicy();
                }
            }
        }
    }
}
