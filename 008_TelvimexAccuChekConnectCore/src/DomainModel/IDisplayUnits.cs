using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The units the user has chosen to see values in.
    /// </summary>
    public interface IDisplayUnits
    {
        BloodGlucoseUnit BgUnit { get; set; }
        BloodPressureUnit BloodPressureUnit { get; set; }
        CarbUnit CarbUnit { get; set; }
        WeightUnit WeightUnit { get; set; }
        CalorieUnit CalorieUnit { get; set; }
    }
}
