using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// RPC State Manager
    /// </summary>
    public class RPCStateManager
    {
        /// <summary>
        /// Gets the current service.
        /// </summary>
        /// <value>The current service.</value>
        public RPCService CurrentService { get; protected set; }

        /// <summary>    
        /// Gets the current state.
        /// </summary>
        /// <value>The current state.</value>
        public AbstractRPCState CurrentState { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPCStateManager"/> class.
        /// </summary>
        /// <param name="service">Service.</param>
        public RPCStateManager(RPCService service)
        {
            // CurrentState is set before CurrentService, so a state constructor must not read the
            // service.
            CurrentState = new NotConnectedState(this);
            CurrentService = service;
        }

        /// <summary>
        /// Changes the state.
        /// </summary>
        /// <param name="state">State.</param>
        public void ChangeState(IRPCState state)
        {
            // Any state that does not derive from AbstractRPCState becomes null here and Execute
            // throws a NullReferenceException.
            CurrentState = state as AbstractRPCState;
            // Execute runs synchronously on the caller's thread, so a state may chain straight
            // into the next state before ChangeState returns.
            CurrentState.Execute();
        }

        public bool IsAuthenticated { get; protected set; }

        /// <summary>
        /// Starts the authentication process.
        /// </summary>
        /// <returns>The authentication process.</returns>
        public virtual RPCRequestStatusCodes StartAuthenticationProcess()
        {
            RPCRequestStatusCodes cmdError = RPCRequestStatusCodes.NotConnected;

            // check for connected state only for performming the authentication
            if (CurrentState.GetType() == typeof(ConnectedState))
            {
                ChangeState(new PreAuthenticationState(this));
                cmdError = RPCRequestStatusCodes.Success;
            }
            else if (CurrentState.GetType() == typeof(NotConnectedState))
            {
                cmdError = RPCRequestStatusCodes.NotConnected;
            }
            // check for busy state, since previous authentication not done
            else if (CurrentState is AuthenticatingState ||
                CurrentState.GetType() == typeof(RequestProcessState))
            {
                cmdError = RPCRequestStatusCodes.BusyWithOtherComamnd;
            }

            return cmdError;
        }

        /// <summary>
        /// Gets the request error code.
        /// </summary>
        /// <returns>The request error code.</returns>
        /// <returns>The request error code.</returns>
        public RPCRequestStatusCodes GetRequestErrorCode()
        {
            RPCRequestStatusCodes cmdError = RPCRequestStatusCodes.NotConnected;

            if (CurrentState.GetType() == typeof(AuthenticatedState))
            {
                cmdError = RPCRequestStatusCodes.Success;
            }
            else if (CurrentState.GetType() == typeof(RequestProcessState))
            {
                cmdError = RPCRequestStatusCodes.BusyWithOtherComamnd;
            }
            else if (CurrentState is AuthenticatingState || CurrentState.GetType() == typeof(ConnectedState))
            {
                cmdError = RPCRequestStatusCodes.NotAuthenticated;
            }
            else if (CurrentState.GetType() == typeof(NotConnectedState))
            {
                cmdError = RPCRequestStatusCodes.NotConnected;
            }

            return cmdError;
        }

        /// <summary>
        /// Executes the rpc command.
        /// </summary>
        /// <returns>The rpc command.</returns>
        /// <param name="cmd">Cmd.</param>
        /// <param name="parser">Parser.</param>
        /// <param name="cmdType">Command type.</param>    
        /// <returns>The rpc command.</returns>
        /// <param name="cmd">Cmd.</param>
        /// <param name="parser">Parser.</param>
        /// <param name="cmdType">Command type.</param>
        public virtual RPCRequestStatusCodes ExecuteRPCCommand(RPCData cmd, IParser parser, RPCCommandType cmdType)
        {
            RPCRequestStatusCodes cmdError = RPCRequestStatusCodes.Unknown;

            if (cmd != null && parser != null)
            {
                cmdError = GetRequestErrorCode();

                // check whether no error, then execute the required command
                if (cmdError == 0)
                {
                    IRPCState state = new RequestProcessingState(this, cmd, parser, cmdType);
                    ChangeState(state);

                }
            }
            return cmdError;
        }

        /// <summary>
        /// Ons the connected.
        /// </summary>
        public virtual void OnConnected()
        {
            // Characteristic handlers are attached before entering ConnectedState so no
            // notification is missed.
            InitService();

            ChangeState(new ConnectedState(this));
        }

        /// <summary>
        /// Ons the disconnected.
        /// </summary>
        public virtual void OnDisconnected()
        {
            // Handlers are detached first so the disconnecting state gets no further
            // notifications.
            UnIntService();

            CurrentState.OnDisconnected();
        }

        /// <summary>
        /// Ons the notification received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        public virtual void OnNotificationReceived(byte[] buffer, int status, System.Guid chId)
        {
            // new data received, now forward it to current state
            CurrentState.OnNotificationReceived(buffer, status, chId);
        }

        /// <summary>
        /// Ons the write complete.
        /// </summary>
        /// <param name="status">Status.</param>
        /// <param name="chId">Ch identifier.</param>
        public virtual void OnWriteComplete(int status, System.Guid chId)
        {
            CurrentState.OnWriteComplete(status, chId);
        }

        /// <summary>
        /// Inits the service.
        /// </summary>
        protected void InitService()
        {
            // No null check here, unlike UnIntService; a service without the control
            // characteristic throws.
            Telvimex.BLELib.Gatt.IGattCharacteristic RCCPCharacteristic = CurrentService.GetCharacteristics(BleUuid.RPC.Characteristic.RpcCommandControl);

            RCCPCharacteristic.WroteCharacteristicValues -= HandleWriteComplete;
            RCCPCharacteristic.ValueUpdated -= HandleValueUpdated;

            RCCPCharacteristic.WroteCharacteristicValues += HandleWriteComplete;
            RCCPCharacteristic.ValueUpdated += HandleValueUpdated;
        }

        /// <summary>
        /// Uns the int service.
        /// </summary>
        protected void UnIntService()
        {
            Telvimex.BLELib.Gatt.IGattCharacteristic RCCPCharacteristic = CurrentService.GetCharacteristics(BleUuid.RPC.Characteristic.RpcCommandControl);

            if (RCCPCharacteristic != null)
            {
                RCCPCharacteristic.WroteCharacteristicValues -= HandleWriteComplete;
                RCCPCharacteristic.ValueUpdated -= HandleValueUpdated;
            }
        }

        /// <summary>
        /// Handles the write complete.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arg.</param>
        private void HandleWriteComplete(object sender, Telvimex.BLELib.Gatt.CharacteristicEventArgs e)
        {
            OnWriteComplete(e.ErrorCode, e.Characteristic.ID);
        }

        /// <summary>
        /// Handles the value updated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arg.</param>
        private void HandleValueUpdated(object sender, Telvimex.BLELib.Gatt.CharacteristicEventArgs e)
        {
            OnNotificationReceived(e.Characteristic.Value, e.ErrorCode, e.Characteristic.ID);
        }
    }
}
