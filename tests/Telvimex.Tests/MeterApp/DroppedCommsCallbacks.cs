using System.Threading.Tasks;
using Autofac;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.Tests.MeterApp
{
    /// <summary>
    /// Stands in for the comms handler's callbacks, which the retired app drops at their retirement check, and for
    /// nothing else: it hands the platform's pair-status, connection and data events, and the sub-handlers' Final
    /// events, to the app's own sub-handlers and record receiver (from the container the start built) in the order
    /// and state in which CommsHandler routes them once the check passes. The step a paired meter's screen takes
    /// next (the set-up with the options the user chose) follows the pair status as it does behind
    /// PairingCompleted.
    /// </summary>
    sealed class DroppedCommsCallbacks
    {
        enum State { Inactive, Pairing, MeterRecords, SyncTargetRange }

        readonly IPlatformCommsHandler platform;
        readonly IMeterRecordReceiver receiver;
        readonly PairingCommsHandler pairing;
        readonly GetMeterRecordsCommsHandler records;
        readonly SyncTargetRangeCommsHandler sync;
        readonly PairingOptions options;
        State state;
        MacAddress meter;
        DeviceType deviceType = DeviceType.Undefined;

        public DroppedCommsCallbacks(IComponentContext container, PairingOptions options)
        {
            this.options = options;
            platform = container.Resolve<IPlatformCommsHandler>();
            receiver = container.Resolve<IMeterRecordReceiver>();
            pairing = container.Resolve<PairingCommsHandler>();
            records = container.Resolve<GetMeterRecordsCommsHandler>();
            sync = container.Resolve<SyncTargetRangeCommsHandler>();
            platform.PairStatusChanged += PairStatusChanged;
            platform.ConnectionStateChanged += (id, e) => ConnectionStateChanged(e);
            platform.DataReceived += DataReceived;
            pairing.Final += () => { state = State.MeterRecords; records.VerifyMeterStatsAndDownloadRecords(meter, deviceType); };
            records.Final += RecordsFinal;
            sync.Final += successful => { state = State.MeterRecords; Complete(); };
        }

        /// <summary>The last pair status the platform reported, or null.</summary>
        public PairStatus? PairStatus { get; private set; }

        /// <summary>The meter's set-up, once the pairing has completed.</summary>
        public Task<MeterSetUpResult> SetUp { get; private set; }

        /// <summary>How many exchanges with the meter have ended (download and target-range sync done, or failed).</summary>
        public int Completed { get; private set; }

        /// <summary>The user keeps the app's target range on the screen the sync opened (the comms handler's step in that state).</summary>
        public void SyncAppTargetRangeToMeter()
        {
            if (state == State.SyncTargetRange)
            {
                sync.SyncAppTargetRangeToValueStream();
            }
        }

        void PairStatusChanged(string deviceIdentifier, PairStatusArgs e)
        {
            PairStatus = e.Status;
            if (e.Status == Telvimex.BLELib.Gatt.PairStatus.PairingFailed)
            {
                platform.Disconnect(deviceIdentifier);
            }
            else if (e.Status == Telvimex.BLELib.Gatt.PairStatus.Paired)
            {
                meter = new MacAddress(deviceIdentifier);
                deviceType = e.DeviceType;
                receiver.OnDeviceConnected(meter);
                state = State.Pairing;
                SetUp = pairing.PerformMeterSetUpAsync(options, deviceType);
            }
        }

        void ConnectionStateChanged(ConnectionStateArgs e)
        {
            if (e.State == DeviceState.Connected)
            {
                meter = new MacAddress(e.DeviceIdentifier);
                deviceType = e.DeviceType;
                receiver.OnDeviceConnected(meter);
                state = State.MeterRecords;
                records.VerifyMeterStatsAndDownloadRecords(meter, deviceType);
            }
            else if (e.State == DeviceState.Disconnected)
            {
                state = State.MeterRecords;
                records.Disconnect();
                sync.Disconnect();
                receiver.OnDeviceDisconnected();
            }
        }

        void DataReceived(string deviceIdentifier, ResponseDataArgs e)
        {
            switch (state)
            {
                case State.Pairing:
                    pairing.HandleResponse(deviceIdentifier, e);
                    break;
                case State.MeterRecords:
                    records.HandleResponse(deviceIdentifier, e);
                    break;
                case State.SyncTargetRange:
                    sync.HandleResponse(deviceIdentifier, e);
                    break;
            }
        }

        void RecordsFinal(bool successful)
        {
            if (successful)
            {
                state = State.SyncTargetRange;
                sync.ActivateSyncUIOnValueStreamMismatch(meter, deviceType);
            }
            else
            {
                Complete();
            }
        }

        void Complete()
        {
            platform.Disconnect(meter.Value);
            platform.SwitchMode(ManagerMode.Ready);
            receiver.OnDeviceCommunicationCompleted();
            Completed++;
        }
    }
}
