/*
 * Wraps a discovered GATT service in its profile service by comparing the service ID against the
 * glucose, device-information and RPC UUIDs.
 */
using System;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    // a static class which represents a factory to create a Service instance by a Gatt Service
    public static class ServiceFactory
    {
        /// <summary>
        /// Returns null for any other service ID. gattService must not be null, because its ID is
        /// read in the first comparison.
        /// </summary>
        public static IService NewService(IGattService gattService)
        {
            IService service = null;
            if (BleUuid.Glucose.Service.Equals(gattService.ID))
            {
                service = new GlucoseService(gattService);
            }
            else if (BleUuid.DIS.Service.Equals(gattService.ID))
            {
                service = new DeviceInfoService(gattService);
            }
            else if (BleUuid.RPC.Service.Equals(gattService.ID))
            {
                service = new RPCService(gattService);
            }

            return service;
        }
    }
}
