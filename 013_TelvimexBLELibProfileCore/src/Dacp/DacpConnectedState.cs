/*
 * Sets up DACP indications and then stored error data notifications, one after the other, and
 * reports the outcome to the shared DacpStateManager. execute first raises any stored error value
 * the characteristic already holds as a pushed record, then enables indications on the control
 * point. The control point's success handler enables the error data characteristic, and that
 * characteristic's success handler calls OnInitilized. A failure on either step retries through
 * one shared counter until it reaches NumberOfRetries, then calls OnInitilizationFailed. Error
 * data values keep being raised as pushed records until cleanUp detaches every handler.
 */
using System;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.Dacp
{
    public class DacpConnectedState : AbstractState<DacpStateManager>
    {
        #region Class Variables

        /// <summary>
        /// Attempt cap for each step, counted in attempts rather than extra tries: attempt 1 fails
        /// (1 &lt; 2, retry), attempt 2 fails (2 &gt;= 2, give up), so each step is tried twice.
        /// </summary>
        private const int NumberOfRetries = 2;
        /// <summary>
        /// Shared by both setup steps and raised on each SetNotify attempt; it is reset to zero
        /// when DACP indication succeeds, so the error data step gets its own two attempts.
        /// </summary>
        protected int RetryNotificationCounter { get; set; }

        #endregion


        #region Ctors
        public DacpConnectedState(DacpStateManager mgr):base(mgr)
        {
            RetryNotificationCounter = 0;
        }

        #endregion

        private void CheckPushNotification()
        {
            // Handles a value the error data characteristic received before this state subscribed,
            // so a record that arrived earlier is still raised.
            var stErrorDatachar = 
                stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData);
             if (stErrorDatachar != null && stErrorDatachar.LastReceivedValues != null)
             {
                 // The as cast leaves record null when the parser returns another type, and then
                 // no event is raised.
                 var record = new ReportStoredErrorCodeParser().Parse(stErrorDatachar.LastReceivedValues) as
                              StoredErrorRecord;
                 if (record != null)
                 {
                     //rise event
                     stateMgr.RPCService.RisePushedStoredErrorDataReceivedEvent(record);
                 }
             }
        }

        public override void execute()
        {
            // Runs before subscribing, so the value already held is reported here once, and later
            // values arrive through HandleErrorRecordValueUpdated.
            CheckPushNotification();

            //start subscribing DACP and DACP stored error data
            EnableDacpIndication();
        }
        private void EnableDacpIndication()
        {
            var charac =
                stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint);
            if (charac != null)
            {
                // Counted before the request goes out, so the first attempt leaves the counter at
                // 1.
                RetryNotificationCounter = RetryNotificationCounter + 1;
                // Removing first keeps a retry from attaching a second copy, which would otherwise
                // run the next step once per copy.
                charac.NotificationStateChanged -= HandleDacpNotificationStateChanged;
                charac.NotificationStateChanged += HandleDacpNotificationStateChanged;
                charac.SetNotify(true);
            }
            else
            {
                // Without the control point characteristic, setup cannot proceed, so the task from
                // Initialized completes with false.
                stateMgr.OnInitilizationFailed();
            }
        }

        /// <summary>
        /// Runs only after DACP indications succeed. ValueUpdated is removed before it is added,
        /// so a retry does not attach another copy of the handler.
        /// </summary>
        private void EnableErrorRecordNotification()
       {
           var charac =
               stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData);
           if (charac != null)
           {
               RetryNotificationCounter = RetryNotificationCounter + 1;
               charac.NotificationStateChanged -= HandleErrorRecordNotificationStateChanged;
               charac.NotificationStateChanged += HandleErrorRecordNotificationStateChanged;
               charac.ValueUpdated -= HandleErrorRecordValueUpdated;
               charac.ValueUpdated += HandleErrorRecordValueUpdated;
               charac.SetNotify(true);
           }
           else
           {
               stateMgr.OnInitilizationFailed();
           }
       }

        private void HandleDacpNotificationStateChanged(object sender, GattEventArgs e)
        {
            if (e.ErrorCode == (int)RpcErrorCode.NoError)
            {
                // Reset before the next step so that its retries are counted from zero.
                RetryNotificationCounter = 0;
                EnableErrorRecordNotification();
            }
            else
            {
                // Each retry goes back through EnableDacpIndication, which raises the counter, so
                // this check compares against the number of attempts already made.
                if (RetryNotificationCounter >= NumberOfRetries)
                {
                    stateMgr.OnInitilizationFailed();
                }
                else
                {
                    EnableDacpIndication();
                }
            }
        }

        private void HandleErrorRecordNotificationStateChanged(object sender, GattEventArgs e)
        {
            if (e.ErrorCode == (int)RpcErrorCode.NoError)
            {
                // Both notifications are on, so the manager moves to the ready state and completes
                // its task with true.
                stateMgr.OnInitilized();
            }
            else
            {
                if (RetryNotificationCounter >= NumberOfRetries)
                {
                    stateMgr.OnInitilizationFailed();
                }
                else
                {
                    EnableErrorRecordNotification();
                }
            }
        }

        void HandleErrorRecordValueUpdated(object sender, CharacteristicEventArgs e)
        {
            if (e != null && e.Characteristic != null)
            {
                // Only stored error data values are parsed; any other characteristic raising this
                // event is ignored.
                if (e.Characteristic.ID.Equals(BleUuid.RPC.Characteristic.StoredErrorData))
                {
                    if (e.Characteristic.LastReceivedValues != null)
                    {
                        var record = new ReportStoredErrorCodeParser().Parse(e.Characteristic.LastReceivedValues) as
                                                 StoredErrorRecord;

                        if (record != null)
                        {
                            stateMgr.RPCService.RisePushedStoredErrorDataReceivedEvent(record);
                        }
                    }
                }
               
            }
        }

        /// <summary>
        /// ChangeState calls this before the next state takes over; without it, this instance's
        /// handlers would keep firing after the manager has moved on. The counter reset lets the
        /// instance start again from zero.
        /// </summary>
        public override void cleanUp()
        {
            //Unsubscribe the notification state changes.
            var charac =
                stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint);
            if (charac != null)
            {
                charac.NotificationStateChanged -= HandleDacpNotificationStateChanged;
            }

            charac = stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData);
            if (charac != null)
            {
                charac.NotificationStateChanged -= HandleErrorRecordNotificationStateChanged;
            }

            charac = stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData);
            if (charac != null)
            {
                charac.ValueUpdated -= HandleErrorRecordValueUpdated;
            }

            RetryNotificationCounter = 0;
        }
    }
}
