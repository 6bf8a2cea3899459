/*
 * Idle state with no actions; while it is current, the manager accepts a new request.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class MealTimeReadyToProcessState : AbstractState<MealTimeStateManager>
    {
        public MealTimeReadyToProcessState(MealTimeStateManager mgr): base(mgr)
        {
        }

        override public void execute() {    }

        public override void cleanUp() {    }
    }
}
