/*
 * Carries the characteristic whose event fired, plus the inherited error code.
 */
namespace Telvimex.BLELib.Gatt
{
    public class CharacteristicEventArgs : GattEventArgs
    {
        public IGattCharacteristic Characteristic { get; set; }

    }
}
