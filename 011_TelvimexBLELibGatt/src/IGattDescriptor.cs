/*
 * Contract for a descriptor, exposing its UUID and the characteristic that owns it.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    public interface IGattDescriptor
    {
        Guid ID { get; }
        IGattCharacteristic Characteristic { get; }
    }
}
