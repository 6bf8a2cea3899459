// Stand-in for android.bluetooth.le.BluetoothLeScanner: starts and stops LE scans on the adapter; each
// advertising device heard is reported to the callback as a ScanResult on the UI thread.
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth.LE
{
    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        readonly BluetoothAdapter adapter;

        internal BluetoothLeScanner(BluetoothAdapter adapter)
        {
            this.adapter = adapter;
        }

        public void StartScan(ScanCallback callback)
        {
            StartScan(null, null, callback);
        }

        /// <summary>No filter, or an empty list, hears every device; otherwise a device must advertise a filter's service.</summary>
        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            var uuids = filters == null ? null : filters.Where(f => f.ServiceUuid != null).Select(f => f.ServiceUuid.Uuid).ToList();
            if (!adapter.StartScan(callback, uuids, (device, record) =>
                    callback.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(device, ScanRecord.ParseFrom(record), -60))))
            {
                callback.OnScanFailed(ScanFailure.InternalError);
            }
        }

        public void StopScan(ScanCallback callback)
        {
            adapter.StopScan(callback);
        }
    }
}
