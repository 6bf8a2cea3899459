/*
 * After connection, enables notifications first on the RACP characteristic and then on the RPC
 * object data characteristic. When both succeed it calls OnInitilized on the state manager. A
 * missing characteristic, or one that still fails after its retries, calls OnInitilizationFailed
 * instead. RetryNotificationCounter counts attempts for whichever characteristic is being enabled
 * and is reset to zero between the two. cleanUp unsubscribes both handlers so that a replaced
 * state no longer reacts to notification results.
 */
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class MealTimeConnectedState : AbstractState<MealTimeStateManager>
    {
        /// <summary>
        /// Attempts per characteristic: the counter is 1 after the first SetNotify, so one failure
        /// retries (1 &lt; 2) and a second failure gives up (2 &lt; 2 is false).
        /// </summary>
        private const int NumberOfRetries = 2;
        protected int RetryNotificationCounter { get; set; }

        public MealTimeConnectedState(MealTimeStateManager mgr): base(mgr)
        {
            RetryNotificationCounter = 0;
        }

        override public void execute() 
        {
            EnableRacpIndication();
        }

        private void EnableRacpIndication()
        {
            IGattCharacteristic racpChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.Racp);
			if (racpChar != null)
			{
				RetryNotificationCounter ++;
				// Removing the handler before adding it keeps exactly one subscription across
				// retries.
				racpChar.NotificationStateChanged -=
					HandleRacpNotificationStateChanged;
                racpChar.NotificationStateChanged +=
                    HandleRacpNotificationStateChanged;
                racpChar.SetNotify(true);
            }
            else
            {
                stateMgr.OnInitilizationFailed();
            }
        }

        private void HandleRpcObjectDataNotificationStateChanged(object sender, GattEventArgs e)
        {
            if (e.ErrorCode == GattEventArgs.Success)
            {
                stateMgr.OnInitilized();
            }
            else
            {
                if (RetryNotificationCounter < NumberOfRetries)
                {
                    EnableRpcObjectDataNotitication();
                }
                else
                {
                    stateMgr.OnInitilizationFailed();
                }
            }
        }

        private void EnableRpcObjectDataNotitication()
        {
            IGattCharacteristic rpcObjectDataChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.RpcObjectData);
            if (rpcObjectDataChar != null)
            {
                RetryNotificationCounter ++;
                rpcObjectDataChar.NotificationStateChanged -= HandleRpcObjectDataNotificationStateChanged;
                rpcObjectDataChar.NotificationStateChanged += HandleRpcObjectDataNotificationStateChanged;

                rpcObjectDataChar.SetNotify(true);
            }
            else
            {
                stateMgr.OnInitilizationFailed();
            }
        }

        private void HandleRacpNotificationStateChanged(object sender, GattEventArgs e)
        {
            if (e.ErrorCode == GattEventArgs.Success)
            {
                // Resetting the counter gives the object data characteristic its own two attempts.
                RetryNotificationCounter = 0;
                EnableRpcObjectDataNotitication();
            }
            else
            {
                if (RetryNotificationCounter < NumberOfRetries)
                {
                    EnableRacpIndication();
                }
                else
                {
                    stateMgr.OnInitilizationFailed();
                }
            }
        }

        /// <summary>
        /// The state manager's ChangeState calls this before the next state takes over.
        /// </summary>
        public override void cleanUp()
        {
            IGattCharacteristic chars = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.Racp);
            if (chars != null)
            {
                chars.NotificationStateChanged -= HandleRacpNotificationStateChanged;
            }

            IGattCharacteristic rpcObjectDataChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.RpcObjectData);
            if (rpcObjectDataChar != null)
            {
                rpcObjectDataChar.NotificationStateChanged -= HandleRpcObjectDataNotificationStateChanged;
            }

            RetryNotificationCounter = 0;
        }

    }
}
