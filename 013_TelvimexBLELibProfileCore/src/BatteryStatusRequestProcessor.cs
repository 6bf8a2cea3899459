/*
 * Reads the meter's battery status through an RPCService and reports the outcome once.
 * ExecuteRequest installs the battery handler and then starts the read, and a successful read
 * completes later in HandleBatteryStatusDelegate. A refused read, a missing RPCService or any
 * request type other than GetBatteryStatus is reported as Failure from a background task.
 */
using System;
using System.Threading.Tasks;

namespace Telvimex.BLELib.Profile.Core
{
    public class BatteryStatusRequestProcessor : AbstractRequestProcessor
    {
        private RPCService rpcService;

        public BatteryStatusRequestProcessor(BleRequest request, IService meter)
            : base(request, meter)
        {
            // Stays null when the service is not an RPCService; Init, UnInit and ExecuteRequest
            // check for that instead of throwing.
            rpcService = Service as RPCService;
        }

        protected override void Init()
        {
            if (rpcService != null)
            {
                rpcService.SetBatteryStatusEventHandler(HandleBatteryStatusDelegate);
            }
        }

        protected override void UnInit()
        {
            if (rpcService != null)
            {
                rpcService.SetBatteryStatusEventHandler((sender, args) =>
                {
                });
            }
        }

        public override void ExecuteRequest()
        {
            // The handler must be in place before the read starts, or a fast reply could arrive
            // with no one listening.
            Init();
            bool basicStatus = false;
            var type = RequestCmd.GetRequestType();

            if (rpcService == null)
            {
                basicStatus = false;
                //raise command fail event
            }
            else if (type == BleRequest.Type.GetBatteryStatus)
            {
                basicStatus = rpcService.ReadBatteryStatus();
            }

            if (basicStatus == false)
            {
                // The failure is raised on a thread-pool task, so the listener runs after this
                // call returns, and any exception it throws there is swallowed.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var ac = new ExecuterResponseEventArgs()
                        {
                            ResponseData = null,
                            RequestType = type,
                            Status = ExecuterResponseEventArgs.Failure
                        };

                        RiseRequestCompleted(ac); //raise command fail event   
                    }
                    catch (Exception)
                    {
                    }

                });
            }
        }

        public override void HandleDisconnect()
        {
            base.HandleDisconnect();
        }

        private void HandleBatteryStatusDelegate(object sender, BatteryStatusEventArgs e)
        {
            var ac = new ExecuterResponseEventArgs()
            {
                ResponseData = e.BatteryStatusResponse,
                RequestType = RequestCmd.GetRequestType(),
                Status = ExecuterResponseEventArgs.Success
            };

            // Resetting the handler first keeps a repeated battery notification from completing
            // this request twice.
            UnInit();
            RiseRequestCompleted(ac);

        }
    }
}
