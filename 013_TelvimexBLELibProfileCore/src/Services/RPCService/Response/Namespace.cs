// SetTargetRangeSettingRequest imports this namespace for TargetRangeStatus, which the other
// files of this part find in Telvimex.BLELib.Profile.Core (Enum.cs); the namespace only has to
// exist.
namespace Telvimex.BLELib.Profile.Core.Services.RPCService.Response
{
}
