namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Glucose unit setting
    /// </summary>
    public class GlucoseUnitSettings : IData
    {
        /// <summary>
        /// Unit setting reported by the meter.
        /// </summary>
        public Units UnitValue { get; set; }
    }
}
