namespace Telvimex.AccuChekConnect.Core.DomainModel.Devices
{
    /// <summary>
    /// The meter model, known from its model number (see DeviceModelNumberMappings).
    /// </summary>
    public enum DeviceModel
    {
        Unknown,
        AvivaConnect,
        PerformaConnect
    }
}
