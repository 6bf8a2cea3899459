namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The insulin slot a dose was given from.
    /// </summary>
    public enum InsulinSlotType
    {
        Bolus,
        Basal,
        Other
    }
}
