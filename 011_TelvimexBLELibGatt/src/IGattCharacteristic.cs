/*
 * Contract for one GATT characteristic: its UUID, owning service, descriptors and capability
 * flags. It also offers operations to read, write and toggle notifications. Three events, each
 * carrying CharacteristicEventArgs, report value updates, notification state changes and completed
 * writes.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Gatt
{
    public interface IGattCharacteristic
    {
        event EventHandler<CharacteristicEventArgs> ValueUpdated;

        event EventHandler<CharacteristicEventArgs> NotificationStateChanged;

        event EventHandler<CharacteristicEventArgs> WroteCharacteristicValues;
        
        byte[] LastReceivedValues { get; set; } 

        Guid ID { get; }

        byte[] Value { get; }

        IGattService Service { get; }

        IList<IGattDescriptor> Descriptors { get; }

        CharacteristicProperty Properties { get; }

        IGattDescriptor GetDescriptor(Guid uuid);

        bool IsNotifiying { get; }

        void SetNotify(bool notify);

        bool Write(byte[] data);

        bool ReadValue();
    }
}
