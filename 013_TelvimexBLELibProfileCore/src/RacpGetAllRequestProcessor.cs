/*
 * Collects all glucose records by sending three RACP requests one at a time: first record, then
 * last record, then all records. Every returned measurement goes into a dictionary sorted and
 * keyed by sequence number. When all three have answered, it finds the sequence numbers missing
 * between the lowest and highest collected ones and requests each of them individually. It ends by
 * raising RequestCompleted with the sorted measurements and status 0, or with null data and status
 * -1 when the service refuses a request. The measurement handler registered on the service is
 * swapped at each phase and replaced by an empty one at the end.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class RacpGetAllRequestProcessor : AbstractRequestProcessor
    {
        private GlucoseService glucoseService;

        /// <summary>
        /// Queue of pending requests; the head is the request in flight and is removed only when
        /// its response arrives.
        /// </summary>
        private LinkedList<BleRequest.Type> RequestList;

        /// <summary>
        /// Queue of sequence numbers still to fetch one by one, built by
        /// CalculateMissingRecordList.
        /// </summary>
        private LinkedList<int> MissingSeqList; 

        /// <summary>
        /// Keyed and sorted by sequence number, so the final list comes out in ascending order.
        /// </summary>
        private SortedDictionary<int, GlucoseMeasurement> MeasurementDictToBeSent; 

        public RacpGetAllRequestProcessor(BleRequest request, 
			IService service) : base (request,  service)
        {
            glucoseService = Service as GlucoseService;
			MeasurementDictToBeSent = new SortedDictionary<int, GlucoseMeasurement>();

            RequestList = new LinkedList<BleRequest.Type>();
            RequestList.AddLast(BleRequest.Type.GetFirstRecord);
            RequestList.AddLast(BleRequest.Type.GetLastRecord);
            RequestList.AddLast(BleRequest.Type.GetAllRecords);
        }

        override protected void Init()
        {
            if (glucoseService != null)
            {
                glucoseService.SetMeaurementEventHandler(
                    new EventHandler<GlucoseMeasuerementEventArgs>(HandleRACPDelegate));
            }
        }

        override protected void UnInit()
        {
            if (glucoseService != null)
            {
                glucoseService.SetMeaurementEventHandler(
                    (e, p) => { // have to empty handler for uninit Racp event handler.
                    }
                );
            }
        }

        override public void ExecuteRequest()
        {
            Init();
            ProcessRequest();
        }

        private void ProcessRequest()
        {
			// The head stays queued until HandleRACPDelegate removes it. A head that matches none
			// of the three types leaves the status NotInitilaized, and the request fails with -1.
			BleRequest.Type request = RequestList.First();
			RacpRequestStatusCodes status = 
                RacpRequestStatusCodes.NotInitilaized;

			if (request == BleRequest.Type.GetAllRecords)
            {
                status = glucoseService.GetAllRecords();
            }
            else if (request == BleRequest.Type.GetFirstRecord)
            {
                status = glucoseService.GetFirstRecord();
            }
			else if (request == BleRequest.Type.GetLastRecord)
            {
                status = glucoseService.GetLastRecord();
            }

            if (status != RacpRequestStatusCodes.Success)
            {
                SendRecords(-1);
            }
        }

        private void HandleRACPDelegate(object sender, GlucoseMeasuerementEventArgs e)
        {
            foreach(GlucoseMeasurement measurement in e.measurementList)
            {
                // The indexer overwrites, so a record returned by more than one request is kept
                // once; e.g. the first record also appears in the all-records reply.
                MeasurementDictToBeSent[measurement.GetSequenceNumber()] = measurement;
            }

            RequestList.RemoveFirst();
            if (RequestList.Count == 0)
            {
                // Having no records at all still counts as success and is sent as an empty list.
                if(MeasurementDictToBeSent.Count == 0)
                {
                    SendRecords(0);
                }
                else
                {
                    HandlerMissingRecords();
                }
            }
            else
            {
                ProcessRequest();
            }
        }

        private void HandlerMissingRecords()
        {
            CalculateMissingRecordList();

            if(MissingSeqList.Count > 0)
            {
                if (glucoseService != null)
                {
                    glucoseService.SetMeaurementEventHandler(
                        new EventHandler<GlucoseMeasuerementEventArgs>(HandleRACPDelegateForGetRecord));
                }

                ProcessMissingRequestQueues();
            }
            else
            {
                SendRecords(0);
            }
        }

        // Sorted existing records and re-add missing records into a list.
        private void CalculateMissingRecordList()
        {
            MissingSeqList = new LinkedList<int>();
            // First() needs a non-empty dictionary, which HandleRACPDelegate ensures. E.g. keys 3,
            // 4, 7, 9: 3 and 4 match the counter, 7 adds 5 and 6, and 9 adds 8, leaving 5, 6, 8.
            int firstIndex = MeasurementDictToBeSent.Keys.First();
            foreach (int sequenceNum in MeasurementDictToBeSent.Keys)
            {
                while (sequenceNum != firstIndex)
                {
                    MissingSeqList.AddLast(firstIndex);
                    firstIndex++;
                }
                firstIndex++;
            }
        }

        private void ProcessMissingRequestQueues()
        {
            // Only the head is requested; the next request follows when
            // HandleRACPDelegateForGetRecord removes the head.
            int sn = MissingSeqList.First();
            RacpRequestStatusCodes status =  glucoseService.GetRecord(sn);

            if(status != RacpRequestStatusCodes.Success)
            {
                SendRecords(-1);
            }
        }

        private void HandleRACPDelegateForGetRecord(object sender,
                                                GlucoseMeasuerementEventArgs e)
        {
            foreach(GlucoseMeasurement measurement in e.measurementList)
            {
                MeasurementDictToBeSent.Add(measurement.GetSequenceNumber(), measurement);
            }

            // The queue advances even when the reply holds no record, so that sequence number
            // stays absent from the result.
            MissingSeqList.RemoveFirst();
            if (MissingSeqList.Count == 0)
            {
                SendRecords(0);
            }
            else
            {
                ProcessMissingRequestQueues();
            }
        }

        /// <summary>
        /// Status 0 builds the response from the sorted dictionary, and any other status sends null
        /// data. UnInit runs before the event, so no further measurement events reach this
        /// processor.
        /// </summary>
        private void SendRecords(int status)
        {
            MeasurementList<GlucoseMeasurement> response = null;
            if (status == 0)
            {
				response = new MeasurementList<GlucoseMeasurement>();
				foreach (KeyValuePair<int, GlucoseMeasurement> measurementPair in MeasurementDictToBeSent)
				{
					response.Measurements.Add(measurementPair.Value);
				}
            }

			ExecuterResponseEventArgs args = new ExecuterResponseEventArgs
			{
				ResponseData = response,
				RequestType = this.RequestCmd.GetRequestType(),
				Status = status
			};

            UnInit();
			RiseRequestCompleted(args);
        }

        public override void HandleDisconnect()
        {
            base.HandleDisconnect();
        }
    }
}
