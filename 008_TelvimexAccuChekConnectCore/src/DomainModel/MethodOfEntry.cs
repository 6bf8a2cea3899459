namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// How a logbook entry came in.
    /// </summary>
    public enum MethodOfEntry
    {
        Manual,
        Meter,
        BolusAdvisor
    }
}
