/*
 * Contract for a remote device: identifier, name, connection state and services. DiscoverServices
 * is paired with the ServicesDiscovered event, whose arguments carry an error code.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Gatt
{
    public interface IGattDevice
    {
        event EventHandler<GattEventArgs> ServicesDiscovered;

        string Identifier { get; }

        string Name { get; }

        DeviceState State { get; }
        
        IList<IGattService> Services { get; }

        void DiscoverServices();
    }
}
