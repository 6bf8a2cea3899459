namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Where a blood glucose value falls against the user's targets.
    /// </summary>
    public enum BgRange
    {
        None,
        Hypo,
        Low,
        InRange,
        High,
        Na = None,
    }
}
