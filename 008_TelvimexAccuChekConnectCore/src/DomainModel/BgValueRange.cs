namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A closed range of blood glucose values; both ends are inclusive.
    /// </summary>
    public class BgValueRange
    {
        public BgValueRange(Bg min, Bg max)
        {
            Min = min;
            Max = max;
        }

        public Bg Min { get; private set; }

        public Bg Max { get; private set; }

        /// <summary>
        /// False for no value.
        /// </summary>
        public bool ContainsValue(Bg value)
        {
            return value != null && value >= Min && value <= Max;
        }

        /// <summary>
        /// The value itself when within the range, else the nearer end; no value stays none.
        /// </summary>
        public Bg ConstrainValueToRange(Bg value)
        {
            if (value == null)
                return null;
            if (value < Min)
                return Min;
            if (value > Max)
                return Max;
            return value;
        }
    }
}
