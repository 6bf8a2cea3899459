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
        GlucoseSupportedMeter,
        HrmDevice,

        // The names the app's core (008, 005) uses for the same types.
        Undefined = Unknown,
        GlucoseBridge = BrideZa,
        CalroZaMobile = BrideZa,
        GlucoseMSL = Value_System,
        Combo = Value_System,
        Meter_With_Bond = Value_System,
        GlucoseMainStream = Main_Stream,
        V2 = Main_Stream,
        GlucoseUnitedStatesMeter = UnitedStates_Meter,
        GlucoseMeter = GlucoseSupportedMeter
    }
}
