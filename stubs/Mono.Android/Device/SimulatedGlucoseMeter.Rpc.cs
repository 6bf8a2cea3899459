// Device stand-in (no Android counterpart): the simulated glucose meter's vendor RPC service. The
// phone writes command frames to the command control point in PDUs (index, count, up to 18 bytes);
// a frame is a code, an argument count, the arguments' byte length, the arguments (type, length,
// value; 16-bit fields little-endian) and a CRC. The meter answers in PDUs notified on the same
// characteristic: a command response frame (0xF003) with the values asked for, or a status frame
// (0xF004) with a big-endian code, 0 for done. Commands other than authentication need the phone to
// have signed the meter's challenge first. The service's record access control point and object
// data characteristic serve the vendor meal-time records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Java.Util;

namespace StandIn.Devices
{
    public sealed partial class SimulatedGlucoseMeter
    {
        const ushort CommandResponse = 0xF003;
        const ushort StatusResponse = 0xF004;
        const ushort NoError = 0x0000, InvalidParameters = 0x0003, InvalidData = 0x0004, UnrecognizedCommand = 0x0005, SecurityError = 0x000A;
        const int MaxPduData = 18;
        const ushort MilligramsPerDecilitre = 2130, MillimolesPerLitre = 4722;

        static readonly UUID CurrentTimeService = Sig(0x1805);
        static readonly UUID CurrentTimeUuid = Sig(0x2A2B);

        readonly object rpcGate = new object();
        BluetoothGattCharacteristic commandControl, mealRacp, objectData;
        MemoryStream incoming;
        int expectedPdu = 1;
        byte[] challenge;
        bool authenticated;
        TimeSpan clockSkew;

        /// <summary>Checks the phone's signature of a challenge (challenge, signature); without it the meter refuses every signature.</summary>
        public Func<byte[], byte[], bool> VerifySignature { get; set; }

        public bool AutoSend { get; set; }

        /// <summary>When on, the meter sets its clock from the phone's current-time service whenever it connects.</summary>
        public bool TimeSync { get; set; }

        /// <summary>Units the meter shows: true for mmol/L, false for mg/dL.</summary>
        public bool ShowsMmolPerL { get; set; }

        /// <summary>Target range status: 0 off, 1 single range, 2 before and after meal ranges.</summary>
        public int TargetRangeStatus { get; set; } = 1;
        public ushort TargetLow { get; set; } = 70;
        public ushort TargetHigh { get; set; } = 160;
        public ushort BeforeMealLow { get; set; } = 70;
        public ushort BeforeMealHigh { get; set; } = 130;
        public ushort AfterMealLow { get; set; } = 70;
        public ushort AfterMealHigh { get; set; } = 180;

        /// <summary>Minutes of the user's time offset the meter reports with its clock (sint32).</summary>
        public int ClockOffsetMinutes { get; set; }

        /// <summary>Whether the meter reports that its clock has lost the time.</summary>
        public bool TimeFault { get; set; }

        /// <summary>The meter's clock.</summary>
        public DateTime Clock
        {
            get { return DateTime.Now + clockSkew; }
            set { clockSkew = value - DateTime.Now; }
        }

        /// <summary>When the meter last set its clock from the phone, or null.</summary>
        public DateTime? LastTimeSync { get; private set; }

        BluetoothGattService RpcService()
        {
            var service = new BluetoothGattService(Vendor(0x0001), GattServiceType.Primary);
            commandControl = AddCharacteristic(service, Vendor(0x0002), GattProperty.Write | GattProperty.Notify);
            objectData = AddCharacteristic(service, Vendor(0x0003), GattProperty.Notify);
            mealRacp = AddCharacteristic(service, Vendor(0x0004), GattProperty.Write | GattProperty.Indicate);
            return service;
        }

        static UUID Vendor(ushort id)
        {
            return UUID.FromString("5a7e" + id.ToString("x4") + "-3c1d-4b8e-9f60-2d47e1b9c805");
        }

        void OnRpcConnected()
        {
            lock (rpcGate)
            {
                incoming = null;
                expectedPdu = 1;
                challenge = null;
                authenticated = false;
            }
            if (TimeSync)
            {
                SyncClockSoon();
            }
        }

        void OnRpcDisconnected()
        {
            lock (rpcGate)
            {
                incoming = null;
                challenge = null;
                authenticated = false;
            }
        }

        GattStatus OnRpcWrite(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            if (characteristic == mealRacp)
            {
                if (!IsSubscribed(mealRacp))
                {
                    return ClientConfigurationImproper;
                }
                HandleRecordAccess(mealRacp, value, true);
                return GattStatus.Success;
            }
            if (characteristic != commandControl)
            {
                return GattStatus.WriteNotPermitted;
            }
            byte[] frame = null;
            lock (rpcGate)
            {
                if (value == null || value.Length < 3 || value[0] != expectedPdu || value[0] > value[1])
                {
                    incoming = null;
                    expectedPdu = 1;
                    return GattStatus.Success;
                }
                if (value[0] == 1)
                {
                    incoming = new MemoryStream();
                }
                incoming.Write(value, 2, value.Length - 2);
                expectedPdu++;
                if (value[0] == value[1])
                {
                    frame = incoming.ToArray();
                    incoming = null;
                    expectedPdu = 1;
                }
            }
            if (frame != null)
            {
                Answer(frame);
            }
            return GattStatus.Success;
        }

        sealed class Argument
        {
            public int Type;
            public byte[] Value;
        }

        void Answer(byte[] frame)
        {
            List<Argument> args;
            ushort code;
            if (!TryParse(frame, out code, out args))
            {
                SendStatus(InvalidData);
                return;
            }
            if (code == 0x8301)
            {
                var bytes = new byte[32];
                new Random().NextBytes(bytes);
                lock (rpcGate)
                {
                    challenge = bytes;
                }
                SendFrame(CommandResponse, new Argument { Type = 0x0011, Value = bytes });
                return;
            }
            if (code == 0x8302)
            {
                byte[] asked;
                lock (rpcGate)
                {
                    asked = challenge;
                    challenge = null;
                }
                var check = VerifySignature;
                bool valid = asked != null && args.Count == 1 && check != null && check(asked, args[0].Value);
                lock (rpcGate)
                {
                    authenticated = valid;
                }
                SendStatus(valid ? NoError : SecurityError);
                return;
            }
            bool allowed;
            lock (rpcGate)
            {
                allowed = authenticated;
            }
            if (!allowed)
            {
                SendStatus(SecurityError);
                return;
            }
            switch (code)
            {
                case 0x538D:
                    SendFrame(CommandResponse, Flag(AutoSend));
                    break;
                case 0x0C8D:
                    SetFlag(args, on => AutoSend = on);
                    break;
                case 0x538E:
                    SendFrame(CommandResponse, Flag(TimeSync));
                    break;
                case 0x0C8E:
                    SetFlag(args, on =>
                    {
                        TimeSync = on;
                        if (on)
                        {
                            SyncClockSoon();
                        }
                    });
                    break;
                case 0x5333:
                    SendFrame(CommandResponse, new Argument { Type = 0x0003, Value = BigEndian(ShowsMmolPerL ? MillimolesPerLitre : MilligramsPerDecilitre) });
                    break;
                case 0x888F:
                    SendFrame(CommandResponse, ClockArguments());
                    break;
                case 0x5390:
                    SendFrame(CommandResponse,
                        new Argument { Type = 0x0003, Value = BigEndian((ushort)TargetRangeStatus) },
                        Range(TargetLow, TargetHigh), Range(BeforeMealLow, BeforeMealHigh), Range(AfterMealLow, AfterMealHigh));
                    break;
                case 0x0C90:
                    SetTargetRange(args);
                    break;
                default:
                    SendStatus(UnrecognizedCommand);
                    break;
            }
        }

        void SetFlag(List<Argument> args, Action<bool> apply)
        {
            if (args.Count != 1 || args[0].Value.Length != 2 || args[0].Value[0] != 0 || args[0].Value[1] > 1)
            {
                SendStatus(InvalidParameters);
                return;
            }
            apply(args[0].Value[1] == 1);
            SendStatus(NoError);
        }

        /// <summary>Status, then the single, before-meal and after-meal ranges; a range in use must have its low below its high.</summary>
        void SetTargetRange(List<Argument> args)
        {
            if (args.Count != 4 || args[0].Value.Length != 2 || args.Skip(1).Any(a => a.Value.Length != 4))
            {
                SendStatus(InvalidParameters);
                return;
            }
            int status = ReadBigEndian(args[0].Value, 0);
            Func<int, ushort> value = i => (ushort)ReadBigEndian(args[1 + i / 2].Value, (i % 2) * 2);
            bool singleValid = value(0) < value(1);
            bool mealsValid = value(2) < value(3) && value(4) < value(5);
            if (status > 2 || (status == 1 && !singleValid) || (status == 2 && !mealsValid))
            {
                SendStatus(InvalidParameters);
                return;
            }
            TargetRangeStatus = status;
            if (status == 1)
            {
                TargetLow = value(0);
                TargetHigh = value(1);
            }
            else if (status == 2)
            {
                BeforeMealLow = value(2);
                BeforeMealHigh = value(3);
                AfterMealLow = value(4);
                AfterMealHigh = value(5);
            }
            SendStatus(NoError);
        }

        /// <summary>The clock as packed BCD (century, year, month, day, hour, minute, second, hundredths), the offset and the time fault.</summary>
        Argument[] ClockArguments()
        {
            var now = Clock;
            Func<int, byte> bcd = v => (byte)(((v / 10) << 4) | (v % 10));
            var time = new[] { bcd(now.Year / 100), bcd(now.Year % 100), bcd(now.Month), bcd(now.Day), bcd(now.Hour), bcd(now.Minute), bcd(now.Second), bcd(now.Millisecond / 10) };
            var offset = BitConverter.GetBytes(ClockOffsetMinutes);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(offset);
            }
            return new[]
            {
                new Argument { Type = 0x0990, Value = time },
                new Argument { Type = 0x001C, Value = offset },
                new Argument { Type = 0x0010, Value = new byte[] { (byte)(TimeFault ? 1 : 0), 0x00 } },
            };
        }

        /// <summary>Reads the phone's current time (year, month, day, hours, minutes, seconds) and sets the clock from it.</summary>
        void SyncClockSoon()
        {
            Task.Run(async () =>
            {
                await Task.Delay(100);
                var time = ReadFromPhone(CurrentTimeService, CurrentTimeUuid);
                if (time != null && time.Length >= 7)
                {
                    // Only the Current Time characteristic's leading date and time fields are
                    // used; its day of week, fractions and adjust reason are ignored.
                    Clock = new DateTime(time[0] | (time[1] << 8), time[2], time[3], time[4], time[5], time[6]);
                    LastTimeSync = DateTime.Now;
                }
            });
        }

        /// <summary>A vendor meal-time object: header, sequence number, flags, meal-time id, organ, reserved, check (16-bit big-endian each).</summary>
        void NotifyMealRecord(SimulatedReading reading)
        {
            var record = new List<byte>();
            foreach (var field in new[] { 0x0001, reading.SequenceNumber, 0, reading.MealTimeId, 0, 0 })
            {
                record.AddRange(BigEndian((ushort)field));
            }
            record.AddRange(BigEndian(Crc(record.ToArray(), record.Count)));
            Notify(objectData, record.ToArray());
        }

        void SendStatus(ushort status)
        {
            SendFrame(StatusResponse, new Argument { Type = 0x0003, Value = BigEndian(status) });
        }

        void SendFrame(ushort code, params Argument[] args)
        {
            var frame = new List<byte>();
            AddUInt16(frame, code);
            AddUInt16(frame, args.Length);
            AddUInt16(frame, args.Sum(a => 4 + a.Value.Length));
            foreach (var arg in args)
            {
                AddUInt16(frame, arg.Type);
                AddUInt16(frame, arg.Value.Length);
                frame.AddRange(arg.Value);
            }
            AddUInt16(frame, Crc(frame.ToArray(), frame.Count));
            int count = (frame.Count + MaxPduData - 1) / MaxPduData;
            for (int i = 0; i < count; i++)
            {
                var pdu = new List<byte> { (byte)(i + 1), (byte)count };
                pdu.AddRange(frame.Skip(i * MaxPduData).Take(MaxPduData));
                Notify(commandControl, pdu.ToArray());
            }
        }

        static bool TryParse(byte[] frame, out ushort code, out List<Argument> args)
        {
            code = 0;
            args = new List<Argument>();
            if (frame.Length < 8 || Crc(frame, frame.Length - 2) != ReadLittleEndian(frame, frame.Length - 2))
            {
                return false;
            }
            code = (ushort)ReadLittleEndian(frame, 0);
            int count = ReadLittleEndian(frame, 2);
            int pos = 6;
            for (int i = 0; i < count; i++)
            {
                if (pos + 4 > frame.Length - 2)
                {
                    return false;
                }
                int length = ReadLittleEndian(frame, pos + 2);
                if (pos + 4 + length > frame.Length - 2)
                {
                    return false;
                }
                args.Add(new Argument { Type = ReadLittleEndian(frame, pos), Value = frame.Skip(pos + 4).Take(length).ToArray() });
                pos += 4 + length;
            }
            return pos == frame.Length - 2 && pos - 6 == ReadLittleEndian(frame, 4);
        }

        /// <summary>CRC-16 of the frame: reflected polynomial 0x8408, initial value 0xFFFF, no final XOR.</summary>
        static ushort Crc(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
                }
            }
            return (ushort)crc;
        }

        static Argument Flag(bool on)
        {
            return new Argument { Type = 0x0010, Value = new byte[] { 0x00, (byte)(on ? 1 : 0) } };
        }

        static Argument Range(ushort low, ushort high)
        {
            return new Argument { Type = 0x000E, Value = BigEndian(low).Concat(BigEndian(high)).ToArray() };
        }

        static byte[] BigEndian(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        static int ReadBigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 8) | bytes[offset + 1];
        }

        static int ReadLittleEndian(byte[] bytes, int offset)
        {
            return bytes[offset] | (bytes[offset + 1] << 8);
        }
    }
}
