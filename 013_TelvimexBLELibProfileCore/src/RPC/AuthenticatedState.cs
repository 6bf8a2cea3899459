namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Authenticated state.
    /// </summary>
    public class AuthenticatedState : AbstractRPCState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticatedState"/> class.
        /// </summary>
        /// <param name="manager">Manager.</param>
        public AuthenticatedState(RPCStateManager manager) :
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
