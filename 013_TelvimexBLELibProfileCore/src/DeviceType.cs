namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// The device type. All the supported device types 
    /// </summary>
    public enum DeviceType:int
    {
        /// <summary>
        /// Unknown is -1; the other types are numbered from 1.
        /// </summary>
        Unknown=-1,
        BrideZa = 1,
        Value_System,
        Main_Stream,
        UnitedStates_Meter,
        GlucoseSupportedMeter
    }
}
