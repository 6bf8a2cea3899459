// Stand-in for android.bluetooth.le.ScanFilter and ScanSettings with their builders: a scan may be
// limited to devices advertising a service; the scan mode is kept and does not change what is heard.
namespace Android.Bluetooth.LE
{
    public enum ScanMode
    {
        Opportunistic = -1,
        LowPower = 0,
        Balanced = 1,
        LowLatency = 2,
    }

    public sealed class ScanFilter : Java.Lang.Object
    {
        public Android.OS.ParcelUuid ServiceUuid { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly ScanFilter filter = new ScanFilter();

            public Builder SetServiceUuid(Android.OS.ParcelUuid serviceUuid)
            {
                filter.ServiceUuid = serviceUuid;
                return this;
            }

            public ScanFilter Build()
            {
                return filter;
            }
        }
    }

    public sealed class ScanSettings : Java.Lang.Object
    {
        public ScanMode ScanMode { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly ScanSettings settings = new ScanSettings();

            public Builder SetScanMode(ScanMode scanMode)
            {
                settings.ScanMode = scanMode;
                return this;
            }

            public ScanSettings Build()
            {
                return settings;
            }
        }
    }
}
