namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The period the blood glucose trend report covers.
    /// </summary>
    public enum TrendDateRange
    {
        ThreeDays,
        SevenDays,
        ThirtyDays,
        CustomDateRange
    }
}
