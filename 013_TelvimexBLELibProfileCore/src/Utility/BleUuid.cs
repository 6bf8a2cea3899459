/*
 * Builds the GATT ids once, as static readonly fields, from short numeric ids through two helpers.
 * One helper places a 16-bit id into the standard Bluetooth base UUID; the other places it into
 * the vendor's fixed template. Each nested class groups one service's id with the ids of its
 * characteristics.
 */
using System;

namespace Telvimex.BLELib.Utility.Core
{
    /// <summary>
    /// GATT service and characteristic ids the meter profile uses. The glucose and device
    /// information ids are the Bluetooth SIG's 16-bit ids on the SIG base UUID; the RPC service is
    /// the vendor's own 128-bit service.
    /// </summary>
    public static class BleUuid
    {
        private static Guid Sig(ushort id)
        {
            // X4 gives exactly four uppercase hex digits for any ushort, and PadLeft puts four
            // zeros in front. So 0x1808 becomes 00001808-0000-1000-8000-00805f9b34fb; Guid parsing
            // ignores case.
            return new Guid (id.ToString ("X4").PadLeft (8, '0') + "-0000-1000-8000-00805f9b34fb");
        }

        private static Guid Vendor(ushort id)
        {
            // The id's four lowercase hex digits follow the fixed four-character prefix to fill
            // the first group's eight digits. Vendor(0x0002) therefore differs from Vendor(0x0001)
            // only in that group.
            return new Guid ("5a7e" + id.ToString ("x4") + "-3c1d-4b8e-9f60-2d47e1b9c805");
        }

        public static class Glucose
        {
            public static readonly Guid Service = Sig (0x1808);

            public static class Characteristic
            {
                public static readonly Guid GlucoseMeasurement = Sig (0x2A18);
                public static readonly Guid GlucoseContext = Sig (0x2A34);
                public static readonly Guid Racp = Sig (0x2A52);
            }
        }

        public static class DIS
        {
            public static readonly Guid Service = Sig (0x180A);

            public static class Characteristic
            {
                public static readonly Guid SystemID = Sig (0x2A23);
                public static readonly Guid Model = Sig (0x2A24);
                public static readonly Guid SerialNumber = Sig (0x2A25);
                public static readonly Guid FirmwareRevision = Sig (0x2A26);
                public static readonly Guid HardwareRevision = Sig (0x2A27);
                public static readonly Guid SoftwareRevision = Sig (0x2A28);
                public static readonly Guid Manufacturer = Sig (0x2A29);
                public static readonly Guid RegDataCertList = Sig (0x2A2A);
                public static readonly Guid PnpId = Sig (0x2A50);
            }
        }

        public static class RPC
        {
            public static readonly Guid Service = Vendor (0x0001);

            public static class Characteristic
            {
                public static readonly Guid RpcCommandControl = Vendor (0x0002);
                public static readonly Guid RpcObjectData = Vendor (0x0003);
                /// <summary>
                /// This is not the same id as Glucose.Characteristic.Racp: this one sits in the
                /// vendor's RPC service.
                /// </summary>
                public static readonly Guid Racp = Vendor (0x0004);
                public static readonly Guid BatteryStatus = Vendor (0x0005);
                public static readonly Guid StoredErrorData = Vendor (0x0006);
                public static readonly Guid DeviceAnalysisControlPoint = Vendor (0x0007);
            }
        }
    }
}
