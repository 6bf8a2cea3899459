/*
 * Tags pushed data as a battery status (0) or an error record (1) and declares the handler
 * signature that receives it.
 */
namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Pushed data type
    /// </summary>
    public enum PushedDataType
    {
        BatteryStatusPush = 0,
        ErrorRecordPush
    }

    public delegate void PushedDataEventhandler(string deviceIdentifier, PushedDataType type, IData data);
}
