namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// NA is 0, so a default Units value reads as no unit.
    /// </summary>
    public enum Units
    {
        /// <summary>
        /// N A 
        /// </summary>
        NA = 0,
        mgdL = 1,
        mmolL = 2,
        Mgdl = mgdL
    }
}
