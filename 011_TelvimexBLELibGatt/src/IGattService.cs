/*
 * Contract for a service on a device: its UUID, primary flag and characteristics.
 * DiscoverCharacteristics is paired with the CharacteristicsDiscovered event.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Gatt
{
    public interface IGattService
    {
        event EventHandler CharacteristicsDiscovered;

        Guid ID { get; }

        bool IsPrimary { get; }
        
        IList<IGattCharacteristic> Characteristics { get; }

        IGattCharacteristic GetCharacteristic(Guid uuid);
        
        void DiscoverCharacteristics();
    }
}
