/*
 * Tests the meter library directly, below the app. Some tests drive simulated meters through
 * MeterLink's CommsManager, pairing first and then sending requests. One test feeds the
 * GlucoseMeter profile hand-made GATT fakes and pushes a notification into them. One test feeds
 * raw PDUs to an RpcPacketReceiver and checks what its response listener gets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.BLELib.Utility.Core;
using Xunit;

namespace Telvimex.Tests.Meter
{
    public class MeterCommsTests
    {
        /// <summary>
        /// Passed as both bounds of the second and third target ranges, so only the first range
        /// carries real values.
        /// </summary>
        const ushort UnusedField = 0xFFFF;
        readonly RequestFactory requests = new RequestFactory();

        /// <summary>
        /// Single throws unless exactly one response of the given type is present, so a missing or
        /// duplicated reply also fails the test.
        /// </summary>
        static BleResponse Response(IList<BleResponse> responses, BleRequest.Type type)
        {
            return responses.Single(r => r.RequestType == type);
        }

        /// <summary>
        /// A target range the meter refuses comes back as a failed response and the meter keeps its own (the app's
        /// tests in MeterApp/ only ever send ranges that the meter takes).
        /// </summary>
        [Fact]
        public void TargetRangeTheMeterRejectsFailsAndLeavesItsRange()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:04");
                link.Pair(meter);

                // The low bound of 200 is above the high bound of 100, so this first range is
                // inverted.
                var responses = link.Request(meter.Address,
                    requests.SetTargetRangeSettings(TargetRangeStatus.Active, new RPCTargetRange { LowRange = 200, HighRange = 100 },
                        new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }, new RPCTargetRange { LowRange = UnusedField, HighRange = UnusedField }));

                Assert.False(Response(responses, BleRequest.Type.SetTargetRangeSettings).IsSuccess);
                // The meter keeps the range it started with, 70 to 160, rather than taking any
                // part of the refused one.
                Assert.Equal(new ushort[] { 70, 160 }, new[] { meter.TargetLow, meter.TargetHigh });
            }
        }

        /// <summary>The PnP id is read field by field after its one-byte vendor id source.</summary>
        [Fact]
        public void PnpIdGivesTheMetersVendorProductAndVersion()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:05");
                link.Pair(meter);

                var pnpId = (PnpID)Response(link.Request(meter.Address, requests.GetPnpId()), BleRequest.Type.GetPnpId).Data;

                // The product id 0x21D7 is the one MeterLink.NewMeter gives the simulated meter.
                Assert.Equal(new[] { 0x01, 0x0170, 0x21D7, 0x0100 }, new[] { pnpId.VendorIdSource, pnpId.VendorId, pnpId.ProductId, pnpId.ProdVersion });
            }
        }

        /// <summary>A meter that goes quiet is reported disconnected, also after a request list with nothing in it.</summary>
        [Fact]
        public void MeterGoingQuietAfterAnEmptyRequestListIsReportedDisconnected()
        {
            using (var link = new MeterLink())
            {
                var meter = link.NewMeter("00:60:19:0A:00:06");
                link.Pair(meter);
                var disconnected = false;
                // The |= latches the flag: it turns true only on this meter's Disconnected event
                // and never back to false.
                link.Comms.ConnectionStateChanged += (id, e) => disconnected |= id == meter.Address && e.State == DeviceState.Disconnected;

                // An empty request list is refused with false, but the link stays watched, so the
                // later sleep is still reported.
                Assert.False(link.Comms.GetData(new List<BleRequest>(), meter.Address));
                meter.Sleep();

                // WaitFor pumps the main looper and gives up with a failed assertion after thirty
                // seconds.
                MeterLink.WaitFor(() => disconnected);
            }
        }

        /// <summary>
        /// DiscoverServices does nothing, so the device exposes exactly the services the test
        /// assigns.
        /// </summary>
        sealed class GattDevice : IGattDevice
        {
            public event EventHandler<GattEventArgs> ServicesDiscovered = delegate { };
            public string Identifier { get { return "00:60:19:0A:00:07"; } }
            public string Name { get { return "meter"; } }
            public DeviceState State { get; set; }
            public IList<IGattService> Services { get; set; }
            public void DiscoverServices() { }
        }

        /// <summary>
        /// Reports the RPC service ID, and GetCharacteristic returns the first characteristic with
        /// a matching ID, or null if there is none.
        /// </summary>
        sealed class GattService : IGattService
        {
            public event EventHandler CharacteristicsDiscovered = delegate { };
            public Guid ID { get { return BleUuid.RPC.Service; } }
            public bool IsPrimary { get { return true; } }
            public IList<IGattCharacteristic> Characteristics { get; set; }
            public IGattCharacteristic GetCharacteristic(Guid uuid) { return Characteristics.FirstOrDefault(c => c.ID == uuid); }
            public void DiscoverCharacteristics() { }
        }

        /// <summary>
        /// Reads, writes and SetNotify report success without doing anything, and the
        /// characteristic always claims to be notifying.
        /// </summary>
        sealed class GattCharacteristic : IGattCharacteristic
        {
            public event EventHandler<CharacteristicEventArgs> ValueUpdated = delegate { };
            public event EventHandler<CharacteristicEventArgs> NotificationStateChanged = delegate { };
            public event EventHandler<CharacteristicEventArgs> WroteCharacteristicValues = delegate { };
            public byte[] LastReceivedValues { get; set; }
            public Guid ID { get; set; }
            public byte[] Value { get; set; }
            public IGattService Service { get { return null; } }
            public IList<IGattDescriptor> Descriptors { get { return new List<IGattDescriptor>(); } }
            public CharacteristicProperty Properties { get { return default(CharacteristicProperty); } }
            public IGattDescriptor GetDescriptor(Guid uuid) { return null; }
            public bool IsNotifiying { get { return true; } }
            public void SetNotify(bool notify) { }
            public bool Write(byte[] data) { return true; }
            public bool ReadValue() { return true; }

            /// <summary>
            /// Setting Value before raising ValueUpdated lets a handler read the pushed bytes from
            /// the characteristic it is given.
            /// </summary>
            public void Notify(byte[] value)
            {
                Value = value;
                ValueUpdated(this, new CharacteristicEventArgs { Characteristic = this });
            }
        }

        /// <summary>A meter set up while out of reach forwards the battery status it pushes once it connects.</summary>
        [Fact]
        public void MeterSetUpBeforeItConnectsForwardsItsPushedBatteryStatus()
        {
            var battery = new GattCharacteristic { ID = BleUuid.RPC.Characteristic.BatteryStatus };
            var device = new GattDevice { State = DeviceState.Disconnected, Services = new List<IGattService> { new GattService
                { Characteristics = new List<IGattCharacteristic> { battery, new GattCharacteristic { ID = BleUuid.RPC.Characteristic.RpcCommandControl } } } } };
            var profile = new GlucoseMeter(device);
            var pushed = new List<PushedDataType>();
            profile.PushedDataReceived += (id, type, data) => pushed.Add(type);

            // Initialize runs while the device is still Disconnected. The connection change that
            // follows is the profile's first sight of a connected device.
            profile.Initialize();
            device.State = DeviceState.Connected;
            profile.OnConnectionStateChange(device);
            battery.Notify(new byte[] { 0x00, 0x01 });

            // The single notification must yield exactly one BatteryStatusPush and no other pushed
            // type.
            Assert.Equal(new[] { PushedDataType.BatteryStatusPush }, pushed);
        }

        /// <summary>
        /// A reply that lost its last PDU fails, and the next reply, from its PDU 1 on (index, count, data), still
        /// arrives whole.
        /// </summary>
        [Fact]
        public void AReplyThatLostItsLastPduLeavesTheNextReplyWhole()
        {
            var replies = new List<byte[]>();
            var receiver = new RpcPacketReceiver();
            // A failed reply is recorded as null, which keeps failures in sequence with complete
            // replies.
            receiver.SetResponseListener((buffer, status) => replies.Add(status ? buffer : null));

            // PDU 1 of 2 carries AA BB. Its PDU 2 never arrives.
            receiver.UpdateResponsePacket(new byte[] { 1, 2, 0xAA, 0xBB });
            // A fresh PDU 1 of 2 arrives instead. The test expects the pending reply to fail here
            // and a new reply to start with 01 02.
            receiver.UpdateResponsePacket(new byte[] { 1, 2, 0x01, 0x02 });
            // PDU 2 of 2 adds 03, completing the new reply as 1, 2, 3.
            receiver.UpdateResponsePacket(new byte[] { 2, 2, 0x03 });

            Assert.Equal(new[] { null, new byte[] { 1, 2, 3 } }, replies);
        }
    }
}
