// Stand-in for the android.bluetooth constants the app uses as enums (Xamarin's State, Bond,
// GattStatus, ProfileState, GattProperty, GattPermission, GattDescriptorPermission, GattServiceType),
// with Android's values.
using System;

namespace Android.Bluetooth
{
    public enum State
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12,
    }

    public enum GattStatus
    {
        Success = 0,
        ReadNotPermitted = 2,
        WriteNotPermitted = 3,
        InsufficientAuthentication = 5,
        RequestNotSupported = 6,
        InvalidOffset = 7,
        InvalidAttributeLength = 13,
        InsufficientEncryption = 15,
        ConnectionCongested = 143,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    [Flags]
    public enum GattProperty
    {
        Broadcast = 1,
        Read = 2,
        WriteNoResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
        SignedWrite = 64,
        ExtendedProps = 128,
    }

    /// <summary>
    /// Android's BluetoothGattCharacteristic also defines the WriteSigned (128) and WriteSignedMitm
    /// (256) permissions, which this stub leaves out.
    /// </summary>
    [Flags]
    public enum GattPermission
    {
        Read = 1,
        ReadEncrypted = 2,
        ReadEncryptedMitm = 4,
        Write = 16,
        WriteEncrypted = 32,
        WriteEncryptedMitm = 64,
    }

    [Flags]
    public enum GattDescriptorPermission
    {
        Read = 1,
        ReadEncrypted = 2,
        ReadEncryptedMitm = 4,
        Write = 16,
        WriteEncrypted = 32,
        WriteEncryptedMitm = 64,
    }

    public enum GattServiceType
    {
        Primary = 0,
        Secondary = 1,
    }
}
