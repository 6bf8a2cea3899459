/*
 * Initial state, and the state entered after a disconnect; it does nothing, and the manager treats
 * it as not connected.
 */
namespace Telvimex.BLELib.Profile.Core
{
    public class MealTimeNotConnectedState : AbstractState<MealTimeStateManager>
    {
        public MealTimeNotConnectedState(MealTimeStateManager mgr): base(mgr)
        {
        }

        override public void execute() {}

        public override void cleanUp() {}
    }
}
