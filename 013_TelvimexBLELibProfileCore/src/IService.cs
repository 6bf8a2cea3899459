using Telvimex.BLELib.Gatt;
using System;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Interface to connect to and initialize a service.
    /// </summary>
    public interface IService
    {
        /// <summary>
        /// Binds this service to the discovered gatt service; GetCharacteristics is expected to
        /// return characteristics of that gatt service, which DacpStateManager relies on being
        /// non-null once the service is attached, because it only checks for null before
        /// subscribing.
        /// </summary>
        void AttachService(IGattService service);

        /// <summary>
        /// The gatt service this service represents.
        /// </summary>
        IGattService GattService { get; }

        /// <summary>
        /// Initial set the service to the initial condition.
        /// The initialization of a service means to discover the characteristics and finding charactersitics and 
        /// tie them to respective class objects.
        /// 
        /// On profile connection, the profile initilaize the service and set the appropriate notification mask 
        /// in the characteristics to get the indication/notification.
        /// </summary>
        /// <returns> True if the initialization was successfull, False otherwise. </returns>
        bool Initialize();


        /// <summary>
        /// This method will be called when the connection state changed for a device.
        /// </summary>
        /// <param name="device">The device on which the state changed. This will be passed incase of the
        /// though the profile if tied to a singlular device. This deice object will ne passed to all the
        /// services thus avoiding overhead of keeping device reference in all the services.</param>
        void OnConnectionStateChange(IGattDevice device);

       /// <summary>
        /// Returns the requested Characteristic, or null if an instance of the gatt characteristic is 
        /// not know.
        /// </summary>
        /// <param name="charGuid">The characteristic we are searching.</param>
        /// <returns> The respective service.</returns>
        IGattCharacteristic GetCharacteristics(Guid charGuid);
    }
}
