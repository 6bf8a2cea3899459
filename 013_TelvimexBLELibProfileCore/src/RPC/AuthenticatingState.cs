using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Authenticating state.
    /// </summary>
    public abstract class AuthenticatingState : AbstractRPCState
    {
        /// <summary>
        /// Initializes a new instance of the Authenticating class.
        /// </summary>
        /// <param name="manager">Rpc state manager.</param>
        protected AuthenticatingState(RPCStateManager manager) : base (manager)
        {

        }

        /// <summary>
        /// Send Authentication failed destnotification.
        /// </summary>
        public override void OnDisconnected()
        {
            // Listeners are told authentication failed before the state drops to not-connected.
            SendAuthenticationStatus(RpcErrorCode.UnknowError);
            base.OnDisconnected();
        }

        /// <summary>
        /// Moves to connected state.
        /// </summary>
        private void MoveToConnectedState()
        {
            StateManager.ChangeState(new ConnectedState(StateManager));
        }

        /// <summary>
        /// Signals the Authentication failure.
        /// </summary>
        protected void SignalAuthenticationFailed()
        {
            // Failure returns to ConnectedState so authentication can be started again without
            // reconnecting.
            MoveToConnectedState();
            SendAuthenticationStatus(RpcErrorCode.UnknowError);
        }

        /// <summary>
        /// Signals the Authentication success.
        /// </summary>
        protected void SignalAuthenticationSuccess()
        {
            // The state changes before the event is raised, so a listener that reacts by sending a
            // command already sees the authenticated state.
            StateManager.ChangeState(new AuthenticatedState(StateManager));
            SendAuthenticationStatus(RpcErrorCode.NoError);
        }

        /// <summary>
        /// Sends the Authentication status to interested means.
        /// </summary>
        /// <param name="ErrorCode">Error code.</param>
        private void SendAuthenticationStatus(RpcErrorCode ErrorCode)
        {

            RPCResponseEventArgs eventArgs = new RPCResponseEventArgs
            {
                ReponseData = null,
                ErrorCode = ErrorCode,
                CmdType = RPCCommandType.Authentication
            };

            StateManager.CurrentService.RiseRpcResponseReceivedEvent(this, eventArgs);
        }
    }
}
