/*
 * Runs RPC-group requests against an RPCService: meter settings, authentication and meal-time
 * records. ExecuteRequest attaches two handlers, one for plain RPC responses and one for meal-time
 * record lists, then issues the command that matches the request type. A command that cannot be
 * sent is reported as Failure at once, on the caller's thread. A failed authentication reply
 * starts the request again on a background task until MaxRetry attempts have been made, and every
 * other reply becomes one Success or Failure completion.
 */
using System;
using System.Threading.Tasks;
using Telvimex.BLELib.Profile.Core.Services.RPCService;

namespace Telvimex.BLELib.Profile.Core
{
    public class RpcRequestProcessor : AbstractRequestProcessor
    {
        #region properties
        private RPCService rpcService;
        /// <summary>
        /// Counts attempts, not retries: with 3, authentication is sent at most three times.
        /// </summary>
        private const int MaxRetry = 3;

        /// <summary>
        /// Raised in ExecuteRequest before each authentication send and never reset, so it counts
        /// attempts over this processor's whole life.
        /// </summary>
        private int RetryAuthentication { get; set; }

        #endregion properties

        #region constructors

        public RpcRequestProcessor(BleRequest request, IService meter) : base(request, meter)
        {
            rpcService = Service as RPCService;
            RetryAuthentication = 0;
        }

        #endregion constructors

        #region publicmethods
        protected override void Init()
        {
            if (rpcService != null)
            {
                rpcService.SetRpcResponseEventHandler(HandleRpcDelegate);
                rpcService.SetRpcMealTimeMeasueremenDataEventHandler(HandleRpcMealTimeDelegate);
            }
        }

        protected override void UnInit()
        {
            if (this.rpcService != null)
            {
                this.rpcService.SetRpcResponseEventHandler((sender, args) =>
                {

                });
            }
        }

        public override void ExecuteRequest()
        {
            // Handlers go in first so that a reply racing the command still reaches this
            // processor; a retry calls Init again to reattach them.
            Init();
            bool basicStatus = false;
            var type = this.RequestCmd.GetRequestType();

            // With no RPCService, every type ends in the Failure path below.
            if(rpcService != null)
            {
                if (type == BleRequest.Type.GetTimeDateFormat)
                {
                    basicStatus = this.rpcService.GetTimeDateFormat();
                }
                else if (type == BleRequest.Type.SetTimeDateFormat)
                {
                    var arguments = RequestCmd.GetArguments();
                    // Precondition: the argument list holds the TimeDateFormat at index 0. A null
                    // list, an empty list or a value of another type throws here rather than
                    // reporting Failure.
                    Services.RPCService.Request.TimeDateFormat format = (Services.RPCService.Request.TimeDateFormat)arguments[0];
                    basicStatus = this.rpcService.SetTimeDateFormat(format);
                }
                else if (type == BleRequest.Type.Authenticate)
                {
                    // Counted before sending. Example: the first send makes it 1, and a failed
                    // reply sees 1 < 3 and retries. The second send makes it 2 and retries again.
                    // The third makes it 3, and 3 < 3 is false, so that failure is reported.
                    RetryAuthentication++;
                    basicStatus = this.rpcService.Authennticate();
                }
                else if (type == BleRequest.Type.DisableAutoSend)
                {
                    basicStatus = this.rpcService.SetAutoSend(false);
                }
                else if (type == BleRequest.Type.DisableTimeSync)
                {
                    basicStatus = this.rpcService.SetAutoTimeSync(false);
                }
                else if (type == BleRequest.Type.EnableAutoSend)
                {
                    basicStatus = this.rpcService.SetAutoSend(true);
                }
                else if (type == BleRequest.Type.EnableTimeSync)
                {
                    basicStatus = this.rpcService.SetAutoTimeSync(true);
                }
                else if (type == BleRequest.Type.GetAutoSend)
                {
                    basicStatus = this.rpcService.ReadAutoSend();
                }
                else if (type == BleRequest.Type.GetTimeSync)
                {
                    basicStatus = this.rpcService.ReadTimeSync();
                }
                else if (type == BleRequest.Type.GetPatternDetection)
                {
                    basicStatus = this.rpcService.ReadPatternDetection();
                }
                else if (type == BleRequest.Type.DisablePatternDetection)
                {
                    basicStatus = this.rpcService.DisablePatternDetection();
                }
                else if (type == BleRequest.Type.GetTargetRangeSettings)
                {
                    basicStatus = this.rpcService.ReadTargetRange();
                }
                else if (type == BleRequest.Type.SetTargetRangeSettings)
                {
                    // Works only when the caller built a SetTargetRangeSettingRequest; a plain
                    // BleRequest with this type throws InvalidCastException.
                    var o = (SetTargetRangeSettingRequest)this.RequestCmd;
                    basicStatus = this.rpcService.SetTargetRangeSettings(o.Status, o.SingleRange, o.BeforeMealRange, o.AfterMealRange);
                }
                else if (type == BleRequest.Type.GetBaseTime)
                {
                    // GetBaseTime and GetManagedBaseTimeOffset issue the same read; the
                    // completion's RequestType tells the caller which one was asked.
                    basicStatus = this.rpcService.ReadTimeOffset();
                }
                else if (type == BleRequest.Type.GetUnitOfMeasure)
                {
                    basicStatus = this.rpcService.ReadGlucoseUnit();
                }
                else if (type == BleRequest.Type.GetAllErrorRecords)
                {
                    rpcService.GetAllStoredErrorRecords();
                }
                else if (type == BleRequest.Type.GetLastErrorRecord)
                {
                    rpcService.GetLastStoredErrorRecord();
                }
                else if (type == BleRequest.Type.GetManagedBaseTimeOffset)
                {
                    basicStatus = this.rpcService.ReadTimeOffset();
                }
                #region RPC Meal time command
                else if (type == BleRequest.Type.GetAllMealRecords)
                {
                    var ret = rpcService.GetAllRpcMealRecords();
                    // Meal-record calls return an RACP-style status, so only Success counts as
                    // sent; the records themselves arrive in HandleRpcMealTimeDelegate.
                    if (ret == RacpRequestStatusCodes.Success) basicStatus = true;
                }
                else if (type == BleRequest.Type.GetFirstMealRecord)
                {
                    var ret = rpcService.GetFirstRpcMealRecord();
                    if (ret == RacpRequestStatusCodes.Success) basicStatus = true;
                }
                else if (type == BleRequest.Type.GetLastMealRecord)
                {
                    var ret = rpcService.GetLastRpcMealRecord();
                    if (ret == RacpRequestStatusCodes.Success) basicStatus = true;
                }
                else if (type == BleRequest.Type.GetMealRecord)
                {
                    var arguments = RequestCmd.GetArguments();
                    // Needs exactly one argument, a boxed int serial number; a boxed long or any
                    // other type throws InvalidCastException on the unboxing cast.
                    if (arguments == null || arguments.Count != 1) basicStatus = false;
                    else
                    {
                        int serialNumber = (int)arguments[0];
                        var ret = rpcService.GetRpcMealRecord(serialNumber);
                        if (ret == RacpRequestStatusCodes.Success) basicStatus = true;
                    }
                }
                else if (type == BleRequest.Type.GetMealRecordRange)
                {
                    var arguments = RequestCmd.GetArguments();
                    // Needs exactly two boxed ints, start then end; for example {5, 9} becomes
                    // GetRpcMealRecords(5, 9). Any other count gives Failure.
                    if (arguments == null || arguments.Count != 2) basicStatus = false;
                    else
                    {
                        int beg = (int)arguments[0];
                        int end = (int)arguments[1];
                        var ret = rpcService.GetRpcMealRecords(beg, end);
                        if (ret == RacpRequestStatusCodes.Success) basicStatus = true;
                    }
                }
                #endregion RPC Meal time command
            }
         

            if (!basicStatus)
            {
                ExecuterResponseEventArgs status = new ExecuterResponseEventArgs()
                {
                    ResponseData = null,
                    RequestType = RequestCmd.GetRequestType(),
                    Status = ExecuterResponseEventArgs.Failure
                };

                // Raised synchronously, so the listener runs before ExecuteRequest returns.
                RiseRequestCompleted(status);
            }
        }

        public override void HandleDisconnect()
        {
            base.HandleDisconnect();
        }

        private void HandleAuthenticationRetry(RPCResponseEventArgs e)
        {
            // Detach first so a reply to the old attempt cannot complete the request while the new
            // attempt runs.
            UnInit();

            // ExecuteRequest reruns on the thread pool and re-sends authentication. Reading
            // tft.Exception marks a faulted task's exception as observed.
            Task.Factory
               .StartNew(() => ExecuteRequest())
               .ContinueWith(tft => {
                   var exception = tft.Exception;
               });
        }

        private void HandleRpcDelegate(object sender, RPCResponseEventArgs e)
        {
            // Retries only for an authentication reply that carries an error, and only while fewer
            // than MaxRetry attempts have been made; everything else completes the request.
            if (e != null && (e.CmdType == RPCCommandType.Authentication) && (e.ErrorCode != RpcErrorCode.NoError)
                            && RetryAuthentication < MaxRetry)
            {
                HandleAuthenticationRetry(e);
            }
            else
            {

                int retStatus = ExecuterResponseEventArgs.Failure;
                // ReponseData is passed on even when the error code makes this a Failure.
                if (e.ErrorCode == RpcErrorCode.NoError)
                {
                    retStatus = ExecuterResponseEventArgs.Success;
                }

                var ac = new ExecuterResponseEventArgs()
                {
                    ResponseData = e.ReponseData,
                    RequestType = RequestCmd.GetRequestType(),
                    Status = retStatus
                };

                // Detach before raising so a later response cannot complete this request twice.
                UnInit();
                RiseRequestCompleted(ac);
            }
        }

        private void HandleRpcMealTimeDelegate(object sender, RpcMealTimeMeasuerementEventArgs e)
        {
            var responsedata = new MeasurementList<RpcMealTime>(e.measurementList);
            int retStatus = ExecuterResponseEventArgs.Failure;

            // NoRecordsFound counts as Success, so asking a meter that has no meal records still
            // succeeds, with the list as received.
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

            UnInit();
            RiseRequestCompleted(response);
        }

        #endregion methods
    }
}
