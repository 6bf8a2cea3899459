namespace Telvimex.AccuChekConnect.Core.DomainModel.Time
{
    /// <summary>
    /// Where a reference time came from: a paired meter, the network time server, or the phone
    /// clock itself while the time keeper is bypassed.
    /// </summary>
    public enum TimeSource
    {
        Meter,
        Nist,
        Bypass
    }
}
