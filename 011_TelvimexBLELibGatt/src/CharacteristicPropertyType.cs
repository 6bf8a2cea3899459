/*
 * Bit flags for characteristic capabilities; each member is a distinct power of two, so values
 * combine with bitwise OR.
 */
using System;

namespace Telvimex.BLELib.Gatt
{
    [Flags]
    public enum CharacteristicPropertyType
    {
        Broadcast = 0x01,
        Read = 0x02,
        WriteWithoutResponse = 0x04,
        Write = 0x08,
        Notify = 0x10,
        Indicate = 0x20,
        AuthenticatedSignedWrites = 0x40,
        ExtendedProperties = 0x80,
        NotifyEncryptionRequired = 0x100,
        IndicateEncryptionRequired = 0x200,
    }
}
