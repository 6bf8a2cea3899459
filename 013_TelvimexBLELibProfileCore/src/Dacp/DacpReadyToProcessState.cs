/*
 * An idle state reached after setup succeeds or a response arrives. It does nothing itself, and
 * StartRequest accepts a new request only while it is current.
 */
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core.Dacp
{
    /// <summary>
    /// Handles the DACP request.
    /// </summary>
    public class DacpReadyToProcessState : AbstractState<DacpStateManager>
    {
        public DacpReadyToProcessState(DacpStateManager mgr)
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
