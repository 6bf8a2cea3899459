// Device stand-in (no Android counterpart): a simulated Bluetooth glucose meter on the stand-in
// host's air (Android.Bluetooth.RemotePeripheral). It holds the readings and settings its caller
// gives it, advertises for pairing or for sending, bonds (or refuses to), and serves the glucose
// service (measurement, context and the record access control point), device information and the
// vendor RPC service (SimulatedGlucoseMeter.Rpc.cs) in the byte layouts of the Bluetooth SIG's
// glucose profile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using Java.Util;

namespace StandIn.Devices
{
    /// <summary>One stored reading. Values are in mg/dL; the meter sends them in kg/L.</summary>
    public sealed class SimulatedReading
    {
        public int SequenceNumber { get; set; }

        /// <summary>The meter's wall-clock time of the reading (its base time).</summary>
        public DateTime Time { get; set; }

        /// <summary>Minutes the meter adds to the base time for the user's time (sint16).</summary>
        public int TimeOffsetMinutes { get; set; }

        public double MgPerDl { get; set; }

        /// <summary>Meal flag of the glucose context record (1 before meal … 5 bedtime), 0 for no context record.</summary>
        public int Meal { get; set; }

        /// <summary>The vendor's meal-time id sent through the RPC service's record access, 0 for none.</summary>
        public int MealTimeId { get; set; }

        public bool AboveRange { get; set; }

        public bool BelowRange { get; set; }

        public bool ControlSolution { get; set; }
    }

    public sealed partial class SimulatedGlucoseMeter : RemotePeripheral
    {
        static readonly UUID GlucoseService = Sig(0x1808);
        static readonly UUID MeasurementUuid = Sig(0x2A18);
        static readonly UUID ContextUuid = Sig(0x2A34);
        static readonly UUID RacpUuid = Sig(0x2A52);
        static readonly UUID DeviceInformationService = Sig(0x180A);

        const byte ReportStoredRecords = 0x01;
        const byte AbortOperation = 0x03;
        const byte ReportNumberOfRecords = 0x04;
        const byte NumberOfRecordsResponse = 0x05;
        const byte ResponseCode = 0x06;
        const byte Success = 0x01, OpCodeNotSupported = 0x02, InvalidOperator = 0x03, OperatorNotSupported = 0x04,
                   InvalidOperand = 0x05, NoRecordsFound = 0x06, OperandNotSupported = 0x09;
        const GattStatus ClientConfigurationImproper = (GattStatus)0xFD;

        /// <summary>Company id of the manufacturer data the app's scan filter keys on.</summary>
        const ushort CompanyId = 0x0170;

        readonly object gate = new object();
        readonly List<SimulatedReading> readings = new List<SimulatedReading>();
        readonly List<BluetoothGattService> services = new List<BluetoothGattService>();
        readonly BluetoothGattCharacteristic measurement, context, racp;
        bool sendingAdvertisement;

        /// <param name="address">Bluetooth address, upper-case hex pairs.</param>
        /// <param name="name">Advertised name.</param>
        /// <param name="modelId">Model id in the manufacturer data (0x21D5, 0x21D6 or 0x21D7 for the meters the app knows).</param>
        public SimulatedGlucoseMeter(string address, string name, ushort modelId) : base(address, name)
        {
            ModelId = modelId;
            var glucose = new BluetoothGattService(GlucoseService, GattServiceType.Primary);
            measurement = AddCharacteristic(glucose, MeasurementUuid, GattProperty.Notify);
            context = AddCharacteristic(glucose, ContextUuid, GattProperty.Notify);
            racp = AddCharacteristic(glucose, RacpUuid, GattProperty.Write | GattProperty.Indicate);
            services.Add(glucose);
            services.Add(DeviceInformation());
            services.Add(RpcService());
        }

        public ushort ModelId { get; private set; }

        public string Manufacturer { get; set; } = "Telvimex";
        public string ModelNumber { get; set; } = "GM-1";
        public string SerialNumber { get; set; } = "00000001";
        public string HardwareRevision { get; set; } = "1.0";
        public string FirmwareRevision { get; set; } = "1.0";
        public string SoftwareRevision { get; set; } = "1.0";

        /// <summary>Whether the meter accepts the phone's bonding request.</summary>
        public bool AcceptsBonding { get; set; } = true;

        /// <summary>The readings the meter holds, in sequence order.</summary>
        public IList<SimulatedReading> Readings
        {
            get { lock (gate) { return readings.ToList(); } }
        }

        /// <summary>Stores a reading; a sequence number of 0 takes the next one.</summary>
        public SimulatedReading AddReading(SimulatedReading reading)
        {
            lock (gate)
            {
                if (reading.SequenceNumber == 0)
                {
                    reading.SequenceNumber = readings.Count == 0 ? 1 : readings.Max(r => r.SequenceNumber) + 1;
                }
                readings.Add(reading);
                readings.Sort((a, b) => a.SequenceNumber.CompareTo(b.SequenceNumber));
            }
            return reading;
        }

        /// <summary>The user holds the pairing button: the meter advertises in limited discoverable mode.</summary>
        public void StartPairing()
        {
            sendingAdvertisement = false;
            StartAdvertising(Advertisement(0x05));
        }

        /// <summary>
        /// The meter sends its records: it advertises in general discoverable mode, so the phone it is
        /// bonded with connects and reads them, and goes quiet again when the phone disconnects.
        /// </summary>
        public void SendRecords()
        {
            sendingAdvertisement = true;
            StartAdvertising(Advertisement(0x06));
        }

        /// <summary>The meter switches its radio off.</summary>
        public void Sleep()
        {
            StopAdvertising();
            Disconnect();
        }

        protected internal override IList<BluetoothGattService> GattServices
        {
            get { return services; }
        }

        protected internal override bool OnBondRequest()
        {
            return AcceptsBonding;
        }

        protected override void OnConnected()
        {
            OnRpcConnected();
        }

        protected override void OnDisconnected()
        {
            OnRpcDisconnected();
            if (sendingAdvertisement)
            {
                StopAdvertising();
            }
        }

        protected override GattStatus OnWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            if (characteristic == racp)
            {
                if (!IsSubscribed(racp))
                {
                    return ClientConfigurationImproper;
                }
                HandleRecordAccess(racp, value, false);
                return GattStatus.Success;
            }
            return OnRpcWrite(characteristic, value);
        }

        /// <summary>
        /// A record access request: report the stored records (all, first, last, up to, from or within
        /// a range of sequence numbers) or their number, or abort; the glucose service answers with
        /// measurement and context records, the RPC service (mealRecords) with meal-time objects; the
        /// control point then indicates the response code.
        /// </summary>
        void HandleRecordAccess(BluetoothGattCharacteristic controlPoint, byte[] request, bool mealRecords)
        {
            if (request == null || request.Length < 2)
            {
                Notify(controlPoint, new byte[] { ResponseCode, 0x00, request == null || request.Length == 0 ? (byte)0 : request[0], InvalidOperator });
                return;
            }
            byte opCode = request[0];
            if (opCode == AbortOperation)
            {
                Notify(controlPoint, new byte[] { ResponseCode, 0x00, opCode, Success });
                return;
            }
            if (opCode != ReportStoredRecords && opCode != ReportNumberOfRecords)
            {
                Notify(controlPoint, new byte[] { ResponseCode, 0x00, opCode, OpCodeNotSupported });
                return;
            }
            IList<SimulatedReading> selected;
            byte error = Select(request, mealRecords, out selected);
            if (error != Success)
            {
                Notify(controlPoint, new byte[] { ResponseCode, 0x00, opCode, error });
                return;
            }
            if (opCode == ReportNumberOfRecords)
            {
                Notify(controlPoint, new byte[] { NumberOfRecordsResponse, 0x00, (byte)selected.Count, (byte)(selected.Count >> 8) });
                return;
            }
            if (selected.Count == 0)
            {
                Notify(controlPoint, new byte[] { ResponseCode, 0x00, opCode, NoRecordsFound });
                return;
            }
            foreach (var reading in selected)
            {
                if (mealRecords)
                {
                    NotifyMealRecord(reading);
                }
                else
                {
                    Notify(measurement, MeasurementRecord(reading));
                    if (reading.Meal != 0)
                    {
                        Notify(context, ContextRecord(reading));
                    }
                }
            }
            Notify(controlPoint, new byte[] { ResponseCode, 0x00, opCode, Success });
        }

        byte Select(byte[] request, bool mealRecords, out IList<SimulatedReading> selected)
        {
            selected = null;
            List<SimulatedReading> all;
            lock (gate)
            {
                all = readings.Where(r => !mealRecords || r.MealTimeId != 0).ToList();
            }
            int min = int.MinValue, max = int.MaxValue;
            switch (request[1])
            {
                case 0x01:
                    selected = all;
                    return Success;
                case 0x05:
                    selected = all.Take(1).ToList();
                    return Success;
                case 0x06:
                    selected = all.Skip(Math.Max(0, all.Count - 1)).ToList();
                    return Success;
                case 0x02:
                case 0x03:
                case 0x04:
                    int operandLength = request[1] == 0x04 ? 4 : 2;
                    if (request.Length < 3)
                    {
                        return InvalidOperand;
                    }
                    if (request[2] != 0x01)
                    {
                        return OperandNotSupported;
                    }
                    if (request.Length != 3 + operandLength)
                    {
                        return InvalidOperand;
                    }
                    int first = request[3] | (request[4] << 8);
                    if (request[1] == 0x02)
                    {
                        max = first;
                    }
                    else
                    {
                        min = first;
                    }
                    if (request[1] == 0x04)
                    {
                        max = request[5] | (request[6] << 8);
                        if (min > max)
                        {
                            return InvalidOperand;
                        }
                    }
                    selected = all.Where(r => r.SequenceNumber >= min && r.SequenceNumber <= max).ToList();
                    return Success;
                case 0x00:
                    return InvalidOperator;
                default:
                    return request[1] > 0x06 ? InvalidOperator : OperatorNotSupported;
            }
        }

        /// <summary>
        /// Glucose measurement: flags, sequence number, base time (year, month, day, hours, minutes,
        /// seconds), time offset, concentration in kg/L as an SFLOAT with the type and sample location
        /// nibbles, and the sensor status when there is any.
        /// </summary>
        static byte[] MeasurementRecord(SimulatedReading reading)
        {
            int status = (reading.AboveRange ? 0x0020 : 0) | (reading.BelowRange ? 0x0040 : 0);
            byte flags = 0x01 | 0x02;
            if (status != 0)
            {
                flags |= 0x08;
            }
            if (reading.Meal != 0)
            {
                flags |= 0x10;
            }
            var bytes = new List<byte> { flags };
            AddUInt16(bytes, reading.SequenceNumber);
            AddUInt16(bytes, reading.Time.Year);
            bytes.AddRange(new[] { (byte)reading.Time.Month, (byte)reading.Time.Day, (byte)reading.Time.Hour, (byte)reading.Time.Minute, (byte)reading.Time.Second });
            AddUInt16(bytes, (ushort)(short)reading.TimeOffsetMinutes);
            AddUInt16(bytes, Sfloat(reading.MgPerDl, -5));
            byte type = reading.ControlSolution ? (byte)0x0A : (byte)0x02;
            byte location = reading.ControlSolution ? (byte)0x04 : (byte)0x01;
            bytes.Add((byte)(type | (location << 4)));
            if (status != 0)
            {
                AddUInt16(bytes, status);
            }
            return bytes.ToArray();
        }

        /// <summary>Glucose measurement context: flags (meal present), sequence number, meal.</summary>
        static byte[] ContextRecord(SimulatedReading reading)
        {
            var bytes = new List<byte> { 0x02 };
            AddUInt16(bytes, reading.SequenceNumber);
            bytes.Add((byte)reading.Meal);
            return bytes.ToArray();
        }

        /// <summary>A value as an SFLOAT: a 12-bit signed mantissa with a 4-bit signed base-10 exponent, rounded.</summary>
        static int Sfloat(double mgPerDl, int exponent)
        {
            int mantissa = (int)Math.Round(mgPerDl);
            return ((exponent & 0x0F) << 12) | (mantissa & 0x0FFF);
        }

        static void AddUInt16(List<byte> bytes, int value)
        {
            bytes.Add((byte)value);
            bytes.Add((byte)(value >> 8));
        }

        /// <summary>Flags, the 16-bit list of services (glucose), the name and the manufacturer data with the model id.</summary>
        byte[] Advertisement(byte flags)
        {
            var bytes = new List<byte> { 0x02, 0x01, flags, 0x03, 0x03, 0x08, 0x18 };
            var name = Encoding.UTF8.GetBytes(Name ?? "");
            bytes.Add((byte)(name.Length + 1));
            bytes.Add(0x09);
            bytes.AddRange(name);
            bytes.AddRange(new byte[] { 0x05, 0xFF, (byte)(CompanyId & 0xFF), (byte)(CompanyId >> 8), (byte)ModelId, (byte)(ModelId >> 8) });
            return bytes.ToArray();
        }

        BluetoothGattService DeviceInformation()
        {
            var service = new BluetoothGattService(DeviceInformationService, GattServiceType.Primary);
            foreach (var id in new[] { 0x2A23, 0x2A24, 0x2A25, 0x2A26, 0x2A27, 0x2A28, 0x2A29, 0x2A50 })
            {
                service.AddCharacteristic(new BluetoothGattCharacteristic(Sig((ushort)id), GattProperty.Read, GattPermission.Read));
            }
            return service;
        }

        /// <summary>Device information: the strings as UTF-8, the system id (40-bit manufacturer id, 24-bit OUI) and the PnP id.</summary>
        protected override GattStatus OnRead(BluetoothGattCharacteristic characteristic, out byte[] value)
        {
            value = null;
            if (!characteristic.Service.Uuid.Equals(DeviceInformationService))
            {
                return base.OnRead(characteristic, out value);
            }
            switch ((int)(characteristic.Uuid.MostSignificantBits >> 32))
            {
                case 0x2A23:
                    var address = Address.Split(':').Select(h => Convert.ToByte(h, 16)).ToArray();
                    value = new byte[] { address[5], address[4], address[3], 0xFE, 0xFF, address[2], address[1], address[0] };
                    break;
                case 0x2A24: value = Encoding.UTF8.GetBytes(ModelNumber); break;
                case 0x2A25: value = Encoding.UTF8.GetBytes(SerialNumber); break;
                case 0x2A26: value = Encoding.UTF8.GetBytes(FirmwareRevision); break;
                case 0x2A27: value = Encoding.UTF8.GetBytes(HardwareRevision); break;
                case 0x2A28: value = Encoding.UTF8.GetBytes(SoftwareRevision); break;
                case 0x2A29: value = Encoding.UTF8.GetBytes(Manufacturer); break;
                case 0x2A50: value = new byte[] { 0x01, (byte)(CompanyId & 0xFF), (byte)(CompanyId >> 8), (byte)ModelId, (byte)(ModelId >> 8), 0x00, 0x01 }; break;
            }
            return value == null ? GattStatus.ReadNotPermitted : GattStatus.Success;
        }

        static BluetoothGattCharacteristic AddCharacteristic(BluetoothGattService service, UUID uuid, GattProperty properties)
        {
            var characteristic = new BluetoothGattCharacteristic(uuid, properties, GattPermission.Read | GattPermission.Write);
            characteristic.AddDescriptor(new BluetoothGattDescriptor(ClientConfigurationUuid, GattDescriptorPermission.Read | GattDescriptorPermission.Write));
            service.AddCharacteristic(characteristic);
            return characteristic;
        }

        static UUID Sig(ushort id)
        {
            return UUID.FromString(id.ToString("x8") + "-0000-1000-8000-00805f9b34fb");
        }
    }
}
