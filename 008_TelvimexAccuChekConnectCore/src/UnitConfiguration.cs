/*
 * Groups one unit choice per measurement kind; ApplicationConfiguration builds these per country
 * code and exposes one as DefaultUnits.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core
{
    public class UnitConfiguration
    {
        public BloodGlucoseUnit Bg { get; set; }
        public BloodPressureUnit Bp { get; set; }
        public CalorieUnit Meal { get; set; }
        public CarbUnit Carb { get; set; }
        public WeightUnit Weight { get; set; }
    }
}
