using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Meter
{
    /// <summary>
    /// The Bluetooth address a meter is known by; readings, registrations and time sources are
    /// keyed by it. Two addresses are equal when their text is equal.
    /// </summary>
    public class MacAddress : IEquatable<MacAddress>
    {
        public MacAddress(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public bool Equals(MacAddress other)
        {
            return (object) other != null && string.Equals(Value, other.Value, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MacAddress);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public static bool operator ==(MacAddress left, MacAddress right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if ((object) left == null || (object) right == null)
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(MacAddress left, MacAddress right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
