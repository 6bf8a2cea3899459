using System;
using System.Threading.Tasks;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Issues record access requests for stored glucose readings and forwards parsed measurements
    /// to one registered handler.
    /// </summary>
    public class GlucoseService : AbstractService
    {
        /// <summary>
        /// Starts as an empty lambda so raising it never needs a null check; a setter replaces it
        /// rather than adding to it.
        /// </summary>
        private event EventHandler<GlucoseMeasuerementEventArgs> GlucoseMeasurementsReceived = ((e, p) => { });

        protected readonly StateManager StateMgr;
        private readonly TimeSpan RecordDelayAmount = TimeSpan.FromMilliseconds(200);

        public GlucoseService(IGattService gattService)
            : base(gattService)
        {
            this.StateMgr = new StateManager(this);
        }

        protected GlucoseService(IGattService gattService, StateManager stateMgr)
            : base(gattService)
        {
            this.StateMgr = stateMgr;
        }

        public override bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Handle the event after a device supporting this service is connected
        /// </summary>
        public override void OnDeviceConnected()
        {
            // Waits up to 3 seconds for setup; on timeout the connect handler returns anyway, so
            // setup may still be running afterwards.
            Task t = this.StateMgr.Initialized();

            t.Wait(3000);
        }

        /// <summary>
        /// Handle the event after a device supporting this service is disconnected
        /// </summary>
        public override void OnDeviceDisconnected()
        {
            StateMgr.OnDisconnected();
        }

        /// <summary>
        /// Get all records of the device
        /// </summary>
        public RacpRequestStatusCodes GetAllRecords()
        {
            // Blocks the caller for about 200 ms before every whole-store request, spacing
            // requests to the meter.
            Task.WaitAll(new[] { Task.Delay(RecordDelayAmount) }, RecordDelayAmount);
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorAllRecords };
            return StateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the first record of the device
        /// </summary>
        public RacpRequestStatusCodes GetFirstRecord()
        {
            Task.WaitAll(new[] { Task.Delay(RecordDelayAmount) }, RecordDelayAmount);
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorFirstRecord };
            return StateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the last record of the device
        /// </summary>
        public RacpRequestStatusCodes GetLastRecord()
        {
            Task.WaitAll(new[] { Task.Delay(RecordDelayAmount) }, RecordDelayAmount);
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorLastRecord };
            return StateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the record from device by sequence number
        /// </summary>
        /// <param name="sequenceNo">Sequence Numer of Record</param>
        public RacpRequestStatusCodes GetRecord(int sequenceNo)
        {
            return GetRecords(sequenceNo, sequenceNo);
        }

        /// <summary>
        /// Get records between start and end sequence
        /// </summary>
        /// <param name="startSeq">Start Sequence Number</param>
        /// <param name="endSeq">End Sequence Number</param>
        public RacpRequestStatusCodes GetRecords(int startSeq, int endSeq)
        {
            // Range filter with both sequence numbers little-endian and truncated to 16 bits: 300
            // to 305 gives 2C 01 31 01. Values above 65535 wrap silently.
            byte[] request = new byte[7] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorSeqNumberRange, RACPConstants.FilterSeqNumberRange,
                                        (byte) (startSeq & 0xFF), (byte)((startSeq & 0xFF00) >> 8), (byte) (endSeq & 0xFF), (byte) ((endSeq & 0xFF00) >> 8) };
            return StateMgr.StartRequest(request);
        }

        /// <summary>
        /// Set Glucose Measurement handler
        /// </summary>
        public void SetMeaurementEventHandler(EventHandler<GlucoseMeasuerementEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                // Replaces any earlier handler; null is ignored, so the previous handler stays in
                // place.
                this.GlucoseMeasurementsReceived = eveHandler;
            }
        }

        /// <summary>
        /// Raise event when new Glucose Measurement Received
        /// </summary>
        /// <param name="sender">Sender of Event</param>
        /// <param name="args">Event Args contain necessary data</param>
        protected internal void RiseGlucoseMeasurementsReceivedEvent(object sender, GlucoseMeasuerementEventArgs args)
        {
            // Raised on a thread-pool task so the caller is not blocked; handlers may run in any
            // order relative to each other.
            Task.Factory.StartNew(() =>
            {
                GlucoseMeasurementsReceived(sender, args);
            });
        }
    }
}
