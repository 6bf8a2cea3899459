/*
 * Fetches stored error records from an RPCService for the two error-record request types.
 * ExecuteRequest attaches HandleDACPDelegate and asks for all records or the last one. A status
 * other than Success is reported as Failure at once, on the caller's thread. Otherwise the records
 * arrive later in HandleDACPDelegate, which detaches and reports them.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using System;
    using Telvimex.BLELib.Profile.Core.Dacp;

    public class DacpRquestProcessor : AbstractRequestProcessor
    {
        #region constructors
        private RPCService rpcService;

        public DacpRquestProcessor(BleRequest request, IService service) : base(request, service) {
            rpcService = Service as RPCService;
        }

        #endregion constructors

        #region publicmethods
        protected override void Init() {
            if(rpcService != null)
            {
                rpcService.SetRpcStoredErrorDataEventHandler(HandleDACPDelegate);
            }
        }

        protected override void UnInit() {
            if(rpcService != null)
            {
                rpcService.SetRpcStoredErrorDataEventHandler((sender, args) =>
                {
                });
            }
        }

        public override void ExecuteRequest() {
            Init();
            // Starting from NotInitilaized makes any other request type fall through to the
            // Failure path.
            DacpRequestStatusCodes response = DacpRequestStatusCodes.NotInitilaized;
            var type = this.RequestCmd.GetRequestType();

            if (type == BleRequest.Type.GetAllErrorRecords)
            {
                response = this.rpcService.GetAllStoredErrorRecords();
            }
            else if (type == BleRequest.Type.GetLastErrorRecord)
            {
                response = this.rpcService.GetLastStoredErrorRecord();
            }

            if (response != DacpRequestStatusCodes.Success) //raise failure arguments
            {
                ExecuterResponseEventArgs status = new ExecuterResponseEventArgs()
                {
                    ResponseData = null,
                    RequestType = RequestCmd.GetRequestType(),
                    Status = ExecuterResponseEventArgs.Failure
                };

                // Unlike the DIS and battery processors, this runs synchronously, so the listener
                // is called before ExecuteRequest returns.
                RiseRequestCompleted(status);               
            }
        }

        /// <summary>
        /// clean up the data here
        /// </summary>
        public override void HandleDisconnect() {
            base.HandleDisconnect();
        }

        private void HandleDACPDelegate(object sender, RpcStoredErrorDataEventArgs e) {

            ExecuterResponseEventArgs response;
            // The list is built before the status is checked, so even a Failure completion carries
            // what arrived.
            MeasurementList<StoredErrorRecord> responsedata = new MeasurementList<StoredErrorRecord>(e.recordList);

            int retStatus = ExecuterResponseEventArgs.Failure;

            // NoRecordsFound counts as Success, so a meter with no stored errors reports Success
            // rather than Failure.
            if (e.responseCode == DacpResponseCode.Success || e.responseCode == DacpResponseCode.NoRecordsFound)
            {
                retStatus = ExecuterResponseEventArgs.Success;
            }

            response = new ExecuterResponseEventArgs()
            {
                ResponseData = responsedata,
                RequestType = RequestCmd.GetRequestType(),
                Status = retStatus
            };

            // Detaching before raising keeps a further error-data event from completing this
            // request again.
            UnInit();
            this.RiseRequestCompleted(response);
        }

        #endregion methods
    }
}
