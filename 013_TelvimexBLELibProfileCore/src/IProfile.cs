using System;
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Interface to connect to and initialize a profile for a device.
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// The gatt device this service represents.
        /// </summary>
        IGattDevice GattDevice { get; }

        /// <summary>
        /// Initial set the profile to the initial condition.
        /// The initialization of a profile means to discover the services and finding services and 
        /// tie them to service objects.
        /// 
        /// On profile connection call initilaize profile and set the notification on.
        /// </summary>
        /// <returns> True if the initialization was successfull, False otherwise. </returns>
        bool Initialize();

        /// <summary>
        /// Returns the requested service, or null if an instance of the service is not known.
        /// Note that the service will attached with the gatt service when the profile is initialized
        /// properly.
        /// </summary>
        /// <param name="serviceUuid">The service we are searching, for ex, DeviceInformation.</param>
        /// <returns> The respective service.</returns>
        IService GetService(Guid serviceUuid);

        /// <summary>
        /// This method will be called when the connection state changed for a device.
        /// </summary>
        /// <param name="device">The device on which the state changed. This will be passed incase of the
        /// though the profile if tied to a singlular device. This deice object will ne passed to all the
        /// services thus avoiding overhead of keeping device reference in all the services.</param>
        void OnConnectionStateChange(IGattDevice device);
    }
}
