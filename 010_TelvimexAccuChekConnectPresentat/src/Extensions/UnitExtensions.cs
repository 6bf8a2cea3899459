namespace Telvimex.AccuChekConnect.Presentation.Extensions
{
    using Core.DomainModel.Units;

    /// <summary>
    /// Whether a value in the unit is typed with a decimal place, as the converters show it:
    /// grams, mg/dL and mmHg are whole numbers, the exchange units, mmol/L, kPa and weights are not.
    /// </summary>
    public static class UnitExtensions
    {
        public static bool IsDecimal(this CarbUnit unit)
        {
            return unit != CarbUnit.Grams;
        }

        public static bool IsDecimal(this BloodGlucoseUnit unit)
        {
            return unit == BloodGlucoseUnit.Mmoll;
        }

        public static bool IsDecimal(this BloodPressureUnit unit)
        {
            return unit == BloodPressureUnit.Kpa;
        }

        public static bool IsDecimal(this WeightUnit unit)
        {
            return true;
        }
    }
}
