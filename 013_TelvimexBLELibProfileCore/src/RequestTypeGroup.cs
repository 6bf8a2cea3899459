/*
 * Groups requests by type, numbered from Invalid at 0 to BATTERY_STATUS at 5.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public enum RequestTypeGroup
    {
        Invalid = 0,
        RPC,
        RACP,
        DIS,
        DACP,
        BATTERY_STATUS        
    }
}
