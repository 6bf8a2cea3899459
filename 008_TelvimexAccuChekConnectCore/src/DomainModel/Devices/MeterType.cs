namespace Telvimex.AccuChekConnect.Core.DomainModel.Devices
{
    /// <summary>
    /// The family of a paired meter; stored by name with each registered meter.
    /// </summary>
    public enum MeterType
    {
        Unknown,
        Bridge,
        ValueStream,
        MainStream,
        UnitedStatesMeter
    }
}
