/*
 * Lists twelve time and date format codes as ushort values, one per RPC_TimeDate member, counting
 * from 0 to 11.
 */
namespace Telvimex.BLELib.Profile.Core.Services.RPCService.Request
{
    public enum TimeDateFormat : ushort
    {
        RPC_TimeDate_0 = 0,
        RPC_TimeDate_1,
        RPC_TimeDate_2,
        RPC_TimeDate_3,
        RPC_TimeDate_4,
        RPC_TimeDate_5,
        RPC_TimeDate_6,
        RPC_TimeDate_7,
        RPC_TimeDate_8,
        RPC_TimeDate_9,
        RPC_TimeDate_10,
        RPC_TimeDate_11
    }
}
