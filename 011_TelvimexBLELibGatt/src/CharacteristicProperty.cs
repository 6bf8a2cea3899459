/*
 * Wraps a CharacteristicPropertyType bit set and answers capability questions by testing its bits;
 * every Can property goes through IsPropertySupported.
 */
namespace Telvimex.BLELib.Gatt
{
    public class CharacteristicProperty
    {
        private CharacteristicPropertyType Properties { get; set; }

        public CharacteristicProperty(CharacteristicPropertyType type)
        {
            Properties = type;
        }

        public bool CanRead
        {
            get { return IsPropertySupported(CharacteristicPropertyType.Read); }
        }

        public bool CanNotify
        {
            get { return IsPropertySupported(CharacteristicPropertyType.Notify); }
        }

        public bool CanIndicate
        {
            get { return IsPropertySupported(CharacteristicPropertyType.Indicate); }
        }

        public bool CanWrite
        {
            // True when either write flag is set, because IsPropertySupported tests for any
            // overlap between the bits.
            get { return IsPropertySupported(CharacteristicPropertyType.Write | CharacteristicPropertyType.WriteWithoutResponse); }
        }

        public bool IsPropertySupported(CharacteristicPropertyType propertyType)
        {
            // A non-zero AND means at least one requested bit is present. For example, Read|Notify
            // (0x12) tested against Write|WriteWithoutResponse (0x0C) gives 0, so the result is
            // false.
            return (Properties & propertyType) != 0;
        }
    }
}
