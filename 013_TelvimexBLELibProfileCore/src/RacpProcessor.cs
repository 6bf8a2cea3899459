/*
 * Fetches glucose measurement records through a GlucoseService: all of them, the first, the last,
 * one by serial number, or a range. ExecuteRequest attaches HandleRACPDelegate and issues the
 * matching query. Any status but Success is reported as Failure at once, on the caller's thread.
 * Otherwise the records arrive later in HandleRACPDelegate, which detaches and reports them.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class RacpProcessor : AbstractRequestProcessor
    {
        private GlucoseService glucoseService;

        public RacpProcessor(BleRequest request, IService service)
            : base(request,service)
        {
            glucoseService = Service as GlucoseService;
        }

        private void HandleRACPDelegate(object sender, GlucoseMeasuerementEventArgs e)
        {
            // Built before the status check, so a Failure completion still carries a list made
            // from what arrived.
            var responsedata = new MeasurementList<GlucoseMeasurement>(e.measurementList);
            int retStatus = ExecuterResponseEventArgs.Failure;

            // NoRecordsFound counts as Success, so a meter with no stored records is not reported
            // as a failed query.
            if (e.responseCode == ResponseCode.Success || e.responseCode == ResponseCode.NoRecordsFound)
            {
                retStatus = ExecuterResponseEventArgs.Success;
            }
     
            var response = new ExecuterResponseEventArgs()
            {
                ResponseData = responsedata,
                RequestType = RequestCmd.GetRequestType(),
                Status = retStatus
            };

            // Detaching first keeps a later measurement event from completing the request twice.
            UnInit();
            RiseRequestCompleted(response);
        }

        protected override void Init()
        {
            if(glucoseService != null)
            {
                glucoseService.SetMeaurementEventHandler(HandleRACPDelegate);
            }
        }

        protected override void UnInit()
        {
            if(glucoseService != null)
            {
                glucoseService.SetMeaurementEventHandler((sender, args) =>
                {

                });
            }


        }

        public override void ExecuteRequest()
        {
            // Attached before the query so a quick reply is not missed.
            Init();
         
            // Starts as NotInitilaized, so a missing service, an unlisted type, or bad arguments
            // to GetRecord or GetRecordRange all stay non-Success and fail below.
            RacpRequestStatusCodes resposne = RacpRequestStatusCodes.NotInitilaized;
            var type = RequestCmd.GetRequestType();

            if (glucoseService == null)
            {
                resposne = RacpRequestStatusCodes.NotInitilaized;
            }
            else if (type == BleRequest.Type.GetAllRecords)
            {
                resposne = glucoseService.GetAllRecords();
            }
            else if (type == BleRequest.Type.GetFirstRecord)
            {
                resposne = glucoseService.GetFirstRecord();
            }
            else if (type == BleRequest.Type.GetLastRecord)
            {
                resposne = glucoseService.GetLastRecord();
            }
            else if (type == BleRequest.Type.GetRecord)
            {
                var arguments = RequestCmd.GetArguments();

                // Needs exactly one boxed int serial number; a null list or any other count leaves
                // the status unchanged, and the request fails.
                if(arguments != null && arguments.Count ==1)
                {
                    int serialNumber = (int) arguments[0];
                    resposne = glucoseService.GetRecord(serialNumber);      
                }
            }
            else if (type == BleRequest.Type.GetRecordRange)
            {
                var arguments = RequestCmd.GetArguments();
                // Needs two boxed ints, start then end; for example {10, 20} calls GetRecords(10,
                // 20).
                if (arguments != null && arguments.Count == 2)
                {
                    int beg = (int)arguments[0];
                    int end = (int)arguments[1];
                    resposne = glucoseService.GetRecords(beg, end);
                }
            }

            if (resposne != RacpRequestStatusCodes.Success) //raise failure response
            {
                var status = new ExecuterResponseEventArgs()
                {
                    ResponseData = null,
                    RequestType = RequestCmd.GetRequestType(),
                    Status = ExecuterResponseEventArgs.Failure
                };

                // Raised synchronously, before ExecuteRequest returns.
                RiseRequestCompleted(status);
            }
        }

        public override void HandleDisconnect()
        {
            base.HandleDisconnect();
        }

    
    }
}
