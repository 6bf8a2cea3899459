/*
 * Marks the RPC link as down. Its Execute does nothing, so entering this state starts no action.
 */
namespace Telvimex.BLELib.Profile.Core.RPC
{
    public class NotConnectedState : AbstractRPCState
    {
        public NotConnectedState(RPCStateManager manager) : base(manager)
        {
        }

        public override void Execute()
        {
            //do nothing
        }
    }
}
