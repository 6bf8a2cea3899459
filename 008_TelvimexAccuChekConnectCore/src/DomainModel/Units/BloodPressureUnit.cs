/*
 * Units a blood pressure value is entered or shown in.
 */
namespace Telvimex.AccuChekConnect.Core.DomainModel.Units
{
    public enum BloodPressureUnit
    {
        Mmhg,
        Kpa
    }
}
