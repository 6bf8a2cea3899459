namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Connected state.
    /// </summary>
    public class ConnectedState : AbstractRPCState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectedState"/> class.
        /// </summary>
        /// <param name="manager">Manager.</param>
        public ConnectedState(RPCStateManager manager) :
            base(manager)
        {
        }

        /// <summary>
        /// Execute this instance.
        /// </summary>
        public override void Execute()
        {
            // do nothing 
        }
    }
}
