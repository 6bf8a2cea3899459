// Stand-in for android.bluetooth.le.ScanRecord: the raw advertising bytes, with the advertised
// service UUIDs (16-bit and 128-bit lists) read out for scan filters.
using System.Collections.Generic;
using Android.OS;
using Java.Util;

namespace Android.Bluetooth.LE
{
    public sealed class ScanRecord : Java.Lang.Object
    {
        readonly byte[] bytes;

        ScanRecord(byte[] bytes, IList<ParcelUuid> serviceUuids)
        {
            this.bytes = bytes;
            ServiceUuids = serviceUuids;
        }

        public IList<ParcelUuid> ServiceUuids { get; private set; }

        public byte[] GetBytes()
        {
            return (byte[])bytes.Clone();
        }

        internal static ScanRecord ParseFrom(byte[] bytes)
        {
            var uuids = new List<ParcelUuid>();
            for (int pos = 0; pos + 1 < bytes.Length && bytes[pos] != 0; pos += bytes[pos] + 1)
            {
                int length = bytes[pos] - 1;
                int type = bytes[pos + 1];
                int data = pos + 2;
                if (data + length > bytes.Length)
                {
                    break;
                }
                // Only 16-bit and 128-bit service UUID lists are read. Android also reads 32-bit
                // lists, the device name, transmit power, service data and manufacturer data.
                if (type == 0x02 || type == 0x03)
                {
                    for (int i = 0; i + 1 < length; i += 2)
                    {
                        int id = bytes[data + i] | (bytes[data + i + 1] << 8);
                        uuids.Add(new ParcelUuid(UUID.FromString(id.ToString("x8") + "-0000-1000-8000-00805f9b34fb")));
                    }
                }
                else if (type == 0x06 || type == 0x07)
                {
                    for (int i = 0; i + 15 < length; i += 16)
                    {
                        long lsb = 0, msb = 0;
                        for (int b = 7; b >= 0; b--)
                        {
                            lsb = (lsb << 8) | bytes[data + i + b];
                            msb = (msb << 8) | bytes[data + i + 8 + b];
                        }
                        uuids.Add(new ParcelUuid(new UUID(msb, lsb)));
                    }
                }
            }
            return new ScanRecord(bytes, uuids.Count == 0 ? null : uuids);
        }
    }
}
