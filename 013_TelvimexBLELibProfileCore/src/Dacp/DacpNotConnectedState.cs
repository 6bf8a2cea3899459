/*
 * A state that does no work itself. The manager starts in it, OnDisconnected returns to it, and
 * OnConnected leaves it only from here.
 */
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core.Dacp
{
    public class DacpNotConnectedState : AbstractState<DacpStateManager>
    {
        public DacpNotConnectedState(DacpStateManager mgr)
            : base(mgr)
	    {
            
	    }

        public override void execute()
        {
            
        }

        public override void cleanUp()
        {
            
        }
    }   
}
