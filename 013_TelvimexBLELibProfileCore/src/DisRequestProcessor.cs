/*
 * Reads one device-information field through a DeviceInfoService: manufacturer, model, serial
 * number, hardware, firmware or software revision, PnP ID, system ID or certification list.
 * ExecuteRequest attaches HandleDeviceInfoDelegate and starts the matching read, and the value
 * arrives later in that handler, which detaches and reports it. A refused read or an unusable
 * service is reported as Failure from a background task.
 */
using System;
using System.Threading.Tasks;

namespace Telvimex.BLELib.Profile.Core
{
    public class DisRequestProcessor : AbstractRequestProcessor
    {
        private DeviceInfoService DISService { get; set; }

        public DisRequestProcessor(BleRequest request, IService service)
            : base(request, service)
        {
            // Null when the service is not a DeviceInfoService; Init, UnInit and ExecuteRequest
            // all test for that.
            DISService = Service as DeviceInfoService;
        }

        protected override void Init()
        {
            if (DISService != null)
            {
                DISService.SetMeaurementEventHandler(HandleDeviceInfoDelegate);
            }
        }

        protected override void UnInit()
        {
            if (DISService != null)
            {
                DISService.SetMeaurementEventHandler((sender, args) =>
                {
                });
            }
        }

        public override void ExecuteRequest()
        {
            // Attaching before the read means a quick reply cannot be lost.
            Init();
            bool basicStatus = false;
            var type = RequestCmd.GetRequestType();

            // Each request type gets one read. A type outside this chain, such as an RPC request
            // routed here, leaves basicStatus false and ends as Failure.
            if (DISService == null)
            {
                basicStatus = false;
            } //raise command fail event
            else if (type == BleRequest.Type.GetManufacturer)
            {
                basicStatus = DISService.ReadManufacturerName();
            }
            else if (type == BleRequest.Type.GetModelNumber)
            {
                basicStatus = DISService.ReadModelNumber();
            }
            else if (type == BleRequest.Type.GetSerialNumber)
            {
                basicStatus = DISService.ReadSerialNumber();
            }
            else if (type == BleRequest.Type.GetFirmwareRevision)
            {
                basicStatus = DISService.ReadFirmwareRevision();
            }
            else if (type == BleRequest.Type.GetHardwareRevision)
            {
                basicStatus = DISService.ReadHardwareRevision();
            }
            else if (type == BleRequest.Type.GetPnpId)
            {
                basicStatus = DISService.ReadPnpId();
            }
            else if (type == BleRequest.Type.GetSystemID)
            {
                basicStatus = DISService.ReadSystemID();
            }
            else if (type == BleRequest.Type.GetSoftwareRevision)
            {
                basicStatus = DISService.ReadSoftwareRevision();
            }
            else if (type == BleRequest.Type.GetRegDataCertList)
            {
                basicStatus = DISService.ReadRegDataCertList();
            }

            if (basicStatus == false)
            {
                // Raised from a thread-pool task, so the listener is called after ExecuteRequest
                // returns, and exceptions the listener throws there are swallowed.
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

        private void HandleDeviceInfoDelegate(object sender, DeviceInfoEventArgs e)
        {
            int retStatus = ExecuterResponseEventArgs.Failure;
            // The service's error code is compared with ExecuterResponseEventArgs.Success, which
            // is 0. Any other code becomes Failure, though disInfo is still passed on.
            if (e.ErrorCode == ExecuterResponseEventArgs.Success)
            {
                retStatus = ExecuterResponseEventArgs.Success;
            }

            var ac = new ExecuterResponseEventArgs()
            {
                ResponseData = e.disInfo,
                RequestType = RequestCmd.GetRequestType(),
                Status = retStatus
            };    
 
            // Detaching first stops a second device-info event from completing the request twice.
            UnInit();
            RiseRequestCompleted(ac);
        }
    }
}
