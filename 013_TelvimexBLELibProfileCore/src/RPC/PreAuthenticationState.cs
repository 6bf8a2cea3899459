using System;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Parser;

namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Pre-Authentication state.
    /// Used to enable notification on the RCCP characteristic.
    /// </summary>
    public class PreAuthenticationState : AuthenticatingState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreAuthenticationState"/> class.
        /// </summary>
        public PreAuthenticationState(RPCStateManager manager) : base (manager)
        {
        }

        /// <summary>
        /// Execute this instance.
        /// </summary>
        public override void Execute()
        {
            // By default RCCP notification is disabled, so
            // enable the notification for getting the response.
            IGattCharacteristic ch = GetRCCPCharacteristic();

            // A one-shot handler: it unsubscribes itself before acting, so later notification
            // state changes reach no one.
            EventHandler<CharacteristicEventArgs> tempDel = null;
            tempDel = (sender, e) => {
                ch.NotificationStateChanged -= tempDel;

                HandleNotificationStateChange(e);
            };

            ch.NotificationStateChanged += tempDel;
            ch.SetNotify(true);
        }

        /// <summary>
        /// Handles the notification state change.
        /// </summary>
        /// <param name="e">E.</param>
        private void HandleNotificationStateChange(GattEventArgs e)
        {
            if (e == null || e.ErrorCode != 0)
            {
                SignalAuthenticationFailed();
            }
            else
            { // start a task to move to next state..
                // The next state runs on a task so its write does not happen inside the
                // notification callback.
                Task.Factory.StartNew(() =>
                {
                    StateManager.ChangeState(new RequestAuthenticationState(StateManager));
                });
            }
        }

        /// <summary>
        /// Ons the rpc packet received.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        /// <param name="status">If set to <c>true</c> status.</param>
        public override void OnRpcPacketReceived(byte[] buffer, bool status)
        {
            // A readable auto-send packet counts as already authenticated; anything else triggers
            // the challenge request.
            IData response = null;
            if (status)
            {
                response = new ReadAutoSendParser().Parse(buffer);
            }

            if (response != null)
            {
                SignalAuthenticationSuccess();
            }
            else
            {
                Task.Factory.StartNew(() =>
                {
                    StateManager.ChangeState(new RequestAuthenticationState(StateManager));
                });
            }
        }
    }
}
