/*
 * An idle state whose execute and cleanUp do nothing. Entering or leaving it changes no
 * characteristic subscriptions and only keeps the StateManager passed to the base class.
 */
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class ReadyToProcessState : AbstractState<StateManager>
    {
        #region Constructor
        public ReadyToProcessState (StateManager mgr) : base(mgr) { 
        }

        public override void execute()
        {
        }


        public override void cleanUp() 
        {

        }

        #endregion
    }
}
