namespace Telvimex.AccuChekConnect.Core.DomainModel.Units
{
    /// <summary>
    /// Unit a blood glucose value is entered, stored or shown in.
    /// </summary>
    public enum BloodGlucoseUnit
    {
        Mgdl,
        Mmoll,
        MilligramsPerDeciliter = Mgdl,
        MillimolesPerLiter = Mmoll,
    }
}
