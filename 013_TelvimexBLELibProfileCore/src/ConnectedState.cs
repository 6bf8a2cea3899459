/*
 * Enables notifications on three glucose-service characteristics one after another: the record
 * access control point (RACP) first, then the measurement, then the context characteristic. Each
 * step subscribes a handler and calls SetNotify(true), and the handler's result decides what runs
 * next. On success the shared retry counter is reset and the next step starts. On error the same
 * step is retried until the counter reaches NumberOfRetries, and then initialization is reported
 * as failed. A missing RACP or measurement characteristic fails initialization, while a missing
 * context characteristic is treated as initialized. cleanUp detaches all three handlers and resets
 * the counter.
 */
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class ConnectedState : AbstractState<StateManager>
    {
        /// <summary>
        /// Limits the attempts per characteristic. The counter is incremented before each attempt,
        /// so with 2 the sequence is: attempt 1 (counter 1) fails, 1 &lt; 2 so retry; attempt 2
        /// (counter 2) fails, 2 &gt;= 2 so fail. That makes two attempts in total.
        /// </summary>
        private const int NumberOfRetries = 2;

        /// <summary>
        /// One counter is shared by all three steps; a success handler sets it back to 0 before the
        /// next step begins.
        /// </summary>
        protected int RetryNotificationCounter { get;set; }

        public ConnectedState(StateManager mgr) : base(mgr) 
        {
            this.RetryNotificationCounter = 0;
        }

        public override void execute()
        {
            CheckPushNotification ();

            // Must run last in execute because it starts the asynchronous chain that ends in
            // OnInitilized or OnInitilizationFailed.
            EnableRacpIndication ();
        }

        void CheckPushNotification()
        {
            IGattCharacteristic measurementChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            IGattCharacteristic contextChar = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseContext);

            if ((measurementChar != null )) {

                var queuedMeasurements = measurementChar.LastReceivedValues;
            }

            if (contextChar != null ) {

                var queuedContexts = contextChar.LastReceivedValues;
            }
        }

        private void EnableRacpIndication ()
        {
            IGattCharacteristic racp = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.Racp);
            if (racp != null) {
                this.RetryNotificationCounter++;
                // Removing the handler before adding it keeps exactly one subscription across
                // retries, so one state-change event triggers only one handler call.
                racp.NotificationStateChanged -= HandleRacpNotificationStateChanged;
                racp.NotificationStateChanged += HandleRacpNotificationStateChanged;
                racp.SetNotify (true);
            } else {
                stateMgr.OnInitilizationFailed ();
            }
        }

        /// <summary>
        /// Second step of the chain, reached only after the RACP handler reports success.
        /// </summary>
        void EnableGlucoseMeasurement ()
        {
            IGattCharacteristic glic = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            if (glic != null) {
                this.RetryNotificationCounter++;
                glic.NotificationStateChanged -= HandleEnableGlucoseMeasurementNotificationStateChanged;
                glic.NotificationStateChanged += HandleEnableGlucoseMeasurementNotificationStateChanged;
                glic.SetNotify (true);
            } else {
                stateMgr.OnInitilizationFailed ();
            }
        }

        /// <summary>
        /// Final step. If there is no context characteristic the device is still reported as
        /// initialized, unlike the two earlier steps.
        /// </summary>
        void EnableGlucoseContext() {
            IGattCharacteristic context = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseContext);
            if (context != null) {
                this.RetryNotificationCounter++;
                context.NotificationStateChanged -= HandleEnableGlucoseContextNotificationStateChanged;
                context.NotificationStateChanged += HandleEnableGlucoseContextNotificationStateChanged;
                context.SetNotify (true);
            } else {
                stateMgr.OnInitilized ();
            }
        }

        private void HandleRacpNotificationStateChanged (object sender, GattEventArgs e) {
            if (e.ErrorCode == 0 ) {
                // Resets the counter so the measurement step gets its own full set of retries.
                this.RetryNotificationCounter=0;
                EnableGlucoseMeasurement();
            }else{
                if( this.RetryNotificationCounter >= NumberOfRetries ){
                    stateMgr.OnInitilizationFailed();
                }else{
                    EnableRacpIndication();
                }
            }
        }

        private void HandleEnableGlucoseMeasurementNotificationStateChanged(object sender, GattEventArgs e){
            if( e.ErrorCode == 0 ){
                this.RetryNotificationCounter=0;
                EnableGlucoseContext();
            }else{
                if( this.RetryNotificationCounter >= NumberOfRetries ){
                    stateMgr.OnInitilizationFailed();
                }
                else {
                    EnableGlucoseMeasurement();
                }
            }
        }
        /// <summary>
        /// This success path does not reset the counter; cleanUp does.
        /// </summary>
        private void HandleEnableGlucoseContextNotificationStateChanged(object sender, GattEventArgs e){
            if( e.ErrorCode == 0 ){
                stateMgr.OnInitilized();
            }else{
                if( this.RetryNotificationCounter >= NumberOfRetries ){
                    stateMgr.OnInitilizationFailed();
                }else{
                    EnableGlucoseContext();
                }
            }
        }

        public override void cleanUp() 
        {
            IGattCharacteristic racp = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.Racp);
            if (racp != null) {
                racp.NotificationStateChanged -= HandleRacpNotificationStateChanged;
            }

            IGattCharacteristic glic = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            if (glic != null) {
                glic.NotificationStateChanged -= HandleEnableGlucoseMeasurementNotificationStateChanged;
            }

            IGattCharacteristic context = stateMgr.GlucoseService.GetCharacteristics (BleUuid.Glucose.Characteristic.GlucoseContext);
            if (context != null) {
                context.NotificationStateChanged -= HandleEnableGlucoseContextNotificationStateChanged;
            }

            // Resets the counter so a later re-entry into this state starts from zero attempts.
            this.RetryNotificationCounter = 0;
        }
    }
}
