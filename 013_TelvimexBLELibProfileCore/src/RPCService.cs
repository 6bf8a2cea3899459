using System;
using System.Threading.Tasks;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;
using Telvimex.BLELib.Profile.Core.Dacp;
using Telvimex.BLELib.Profile.Core.RPC;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Request;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Parser;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Groups error-log access, meal-time record access, command/response settings calls and
    /// battery status on one GATT service.
    /// </summary>
    public class RPCService : AbstractService
    {
        /// <summary>
        /// Each event starts as an empty lambda and is replaced, not combined, by its setter.
        /// </summary>
        private event EventHandler<RpcStoredErrorDataEventArgs> StoredErrorDataReceived = ((e, p) => { });
        private event PushedRecord<StoredErrorRecord> PushedStoredErrorDataReceived = ((e) => { });

        private event EventHandler<RpcMealTimeMeasuerementEventArgs> RPCMealTimeDataReceived = ((e, p) => { });

        private event EventHandler<RPCResponseEventArgs> RpcReponseReceived = ((e, p) => { });

        private event EventHandler<BatteryStatusEventArgs> BatteryStatusDataReceived = ((e, p) => { });
        private event PushedRecord<BatteryStatusResponse> PushedBatteryStatusReceived = ((e) => { });

        protected readonly DacpStateManager DacpStateMgr;
        protected readonly RPCStateManager rpcStateManager;
        protected readonly MealTimeStateManager RacpStateMgr;

        /// <summary>
        /// Is Dacp service available. if available, when device connected, Dacp service will be initialized.
        /// </summary>
        public bool IsDACPSupported
        {
            get
            {
                bool available = false;
                if (GattService != null
                    && GattService.GetCharacteristic(BleUuid.RPC.Characteristic.StoredErrorData) != null
                    && GattService.GetCharacteristic(BleUuid.RPC.Characteristic.StoredErrorData) != null)
                {
                    available = true;
                }
                return available;
            }
        }

        /// <summary>
        /// Is Meal Record access service available. if available, when device connected, Meal Record access service will be initialized.
        /// </summary>
        public bool IsRACPMealTimeSupported
        {
            get
            {
                bool available = false;
                if (GattService != null
                    && GattService.GetCharacteristic(BleUuid.RPC.Characteristic.RpcObjectData) != null
                    && GattService.GetCharacteristic(BleUuid.RPC.Characteristic.Racp) != null)
                {
                    available = true;
                }
                return available;
            }
        }

        public RPCService(IGattService gattService)
            : base(gattService)
        {
            this.DacpStateMgr = new DacpStateManager(this);
            this.rpcStateManager = new RPCStateManager(this);
            this.RacpStateMgr = new MealTimeStateManager(this);
        }

        protected RPCService(IGattService gattService, DacpStateManager dacpManager, RPCStateManager rpcMgr, MealTimeStateManager mealMgr)
            : base(gattService)
        {
            this.DacpStateMgr = dacpManager;
            this.rpcStateManager = rpcMgr;
            this.RacpStateMgr = mealMgr;
        }

        public override bool Initialize()
        {
            this.InitBatteryNotification();
            return true;
        }
        /// <summary>
        /// Unsubscribing before subscribing keeps the handler attached exactly once if this runs
        /// again.
        /// </summary>
        public void InitBatteryNotification()
        {
            IGattCharacteristic battChar = GattService.GetCharacteristic(BleUuid.RPC.Characteristic.BatteryStatus);
            if (battChar != null)
            {
                battChar.ValueUpdated -= BatteryStatusCharacteristicsPushedValueUpdated;
                battChar.ValueUpdated += BatteryStatusCharacteristicsPushedValueUpdated;

                this.EnableBatteryStatus();
            }
        }

        /// <summary>
        /// Handle the event after a device supporting this service is connected
        /// </summary>
        public override void OnDeviceConnected()
        {
            // Each sub-manager is set up only when its characteristics exist, and each wait is
            // capped at 3 seconds.
            if (IsDACPSupported)
            {
                Task t = this.DacpStateMgr.Initialized();
                t.Wait(3000);
            }
            if (IsRACPMealTimeSupported)
            {
                Task t = this.RacpStateMgr.Initialized();
                t.Wait(3000);
            }
            rpcStateManager.OnConnected();
            // Authentication state is cleared on every connect and disconnect; only a successful
            // authentication response sets it again.
            this.IsAuthenticated = false;
        }

        /// <summary>
        /// Handle the event after a device supporting this service is disconnected
        /// </summary>
        public override void OnDeviceDisconnected()
        {
            if (IsDACPSupported)
            {
                this.DacpStateMgr.OnDisconnected();
            }
            rpcStateManager.OnDisconnected();

            if (IsRACPMealTimeSupported)
            {
                this.RacpStateMgr.OnDisconnected();
            }
            this.IsAuthenticated = false;

            // Detaches every battery handler this class may have attached, so a later connect
            // starts from a clean subscription state.
            IGattCharacteristic battChar = GattService.GetCharacteristic(BleUuid.RPC.Characteristic.BatteryStatus);
            if (battChar != null)
            {
                battChar.ValueUpdated -= BatteryStatusCharacteristicsPushedValueUpdated;
                battChar.ValueUpdated -= BatteryStatusCharacteristicsValueUpdated;
                battChar.NotificationStateChanged -= BatteryStatusCharsNotificationStateChanged;
            }
        }

        /// <summary>
        /// Get all stored error records
        /// </summary>
        public DacpRequestStatusCodes GetAllStoredErrorRecords()
        {
            // Reuses the glucose record access op codes against the error-log manager.
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorAllRecords };
            return DacpStateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the last stored error record of the device
        /// </summary>
        public DacpRequestStatusCodes GetLastStoredErrorRecord()
        {
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, 0x02 };
            return DacpStateMgr.StartRequest(request);
        }

        /// <summary>
        /// Set RpcStoredErrorData handler
        /// </summary>
        public void SetRpcStoredErrorDataEventHandler(EventHandler<RpcStoredErrorDataEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                this.StoredErrorDataReceived = eveHandler;
            }
        }

        /// <summary>
        /// Raise event when new RpcStoredErrorData Received
        /// </summary>
        /// <param name="sender">Sender of Event</param>
        /// <param name="args">Event Args contain necessary data</param>
        protected internal void RiseRpcStoredErrorDataReceivedEvent(object sender, RpcStoredErrorDataEventArgs args)
        {
            if (StoredErrorDataReceived != null)
                StoredErrorDataReceived(sender, args);
        }

        protected internal void RisePushedStoredErrorDataReceivedEvent(StoredErrorRecord args)
        {
            if (PushedStoredErrorDataReceived != null)
                PushedStoredErrorDataReceived(args);
        }
        /// <summary>
        /// Set pushed stored error record handler
        /// </summary>
        public void SetPushedStoredErrorRecordsHandler(PushedRecord<StoredErrorRecord> eveHandler)
        {
            // Unlike the other setters, null is accepted here and clears the handler; the raise
            // method checks for null.
            PushedStoredErrorDataReceived = eveHandler;
        }

        /// <summary>
        /// Set RpcMealTimeMeasuerem handler
        /// </summary>
        public void SetRpcMealTimeMeasueremenDataEventHandler(EventHandler<RpcMealTimeMeasuerementEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                this.RPCMealTimeDataReceived = eveHandler;
            }
        }

        /// <summary>
        /// Raise event when new RpcMealTimeMeasuerem Received
        /// </summary>
        /// <param name="sender">Sender of Event</param>
        /// <param name="args">Event Args contain necessary data</param>
        protected internal void RiseRpcMealTimeMeasueremenDataReceivedEvent(object sender, RpcMealTimeMeasuerementEventArgs args)
        {
            if (RPCMealTimeDataReceived != null)
            {
                RPCMealTimeDataReceived(sender, args);
            }
        }

        public bool IsAuthenticated
        {
            get;
            protected set;
        }
        public void SetRpcResponseEventHandler(EventHandler<RPCResponseEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                RpcReponseReceived = eveHandler;
            }
        }

        protected internal void RiseRpcResponseReceivedEvent(object sender, RPCResponseEventArgs args)
        {
            // Authentication state is updated synchronously, before handlers run, so a handler
            // sees the new value.
            if (args.CmdType == RPCCommandType.Authentication)
            {
                IsAuthenticated = (args.ErrorCode == RpcErrorCode.NoError);
            }
            Task.Factory.StartNew(() =>
            {
                RpcReponseReceived(sender, args);
            });
        }

        /// <summary>
        /// Execute Authentication on remote device
        /// </summary>
        public bool Authennticate()
        {
            // True only means the request was started; the outcome arrives through the response
            // event.
            return rpcStateManager.StartAuthenticationProcess() == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadAutoSend on remote device 
        /// </summary>
        public bool ReadAutoSend()
        {
            // Each command pairs a request with the parser for its reply; the bool reports only
            // whether the request was sent.
            return rpcStateManager.ExecuteRPCCommand(new AutoSendReadCmd(), new ReadAutoSendParser(), RPCCommandType.ReadAutoSend)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute SetAutoSend command on remote device 
        /// </summary>
        public bool SetAutoSend(bool enable)
        {
            return rpcStateManager.ExecuteRPCCommand(new AutoSendSetCmd(enable), new ErrorResponseParser(), RPCCommandType.SetAutoSend)
                 == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadTimeSync on remote device --- Auto sync/Base time
        /// </summary>
        public bool ReadTimeSync()
        {
            return rpcStateManager.ExecuteRPCCommand(new AutoSyncReadCmd(), new ReadTimeSyncParser(),
                                                     RPCCommandType.ReadTimeSync) == RPCRequestStatusCodes.Success;
        }
        /// <summary>
        /// Execute SetAutoTimeSync command on remote device 
        /// </summary>
        public bool SetAutoTimeSync(bool enable)
        {
            return rpcStateManager.ExecuteRPCCommand(new AutoSyncSetCmd(enable), new ErrorResponseParser(), RPCCommandType.SetTimeSync)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute GetTimeDateFormat command on remote device 
        /// </summary>
        public bool GetTimeDateFormat()
        {
            return rpcStateManager.ExecuteRPCCommand(new GetTimeDateFormat(), new GetTimeDateFormatParser(), RPCCommandType.GetTimeDateFormat)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute SetTimeDateFormat command on remote device 
        /// </summary>
        public bool SetTimeDateFormat(TimeDateFormat format)
        {
            return rpcStateManager.ExecuteRPCCommand(new SetTimeDateFormat(format), new ErrorResponseParser(), RPCCommandType.SetTimeDateFormat)
                 == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadGlucoseUnit command on remote device 
        /// </summary>
        public bool ReadGlucoseUnit()
        {
            return rpcStateManager.ExecuteRPCCommand(new GlucoseUnitReadCmd(), new GlucoseUnitsSettingParser(), RPCCommandType.ReadGlucoseUnit)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadPatternDetection command on remote device 
        /// </summary>
        public bool ReadPatternDetection()
        {
            return rpcStateManager.ExecuteRPCCommand(new PatternDetectionReadCmd(), new PatternDetectionStatusParser(), RPCCommandType.ReadPatternDetection)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute DisablePatternDetection command on remote device 
        /// </summary>
        public bool DisablePatternDetection()
        {
            return rpcStateManager.ExecuteRPCCommand(new PatternDetectionDisableCmd(), new ErrorResponseParser(), RPCCommandType.DisablePatternDetection)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadTimeOffset command on remote device 
        /// </summary>
        public bool ReadTimeOffset()
        {
            return rpcStateManager.ExecuteRPCCommand(new TimeOffsetReadCmd(), new TimeOffsetSettingsParser(), RPCCommandType.ReadTimeOffset)
                == RPCRequestStatusCodes.Success;
        }
        /// <summary>
        /// Execute ReadManagedBaseTimeOffset command on remote device 
        /// </summary>
        public bool ReadManagedBaseTimeOffset()
        {
            return rpcStateManager.ExecuteRPCCommand(new ReadManagedBaseOffsetTimeCmd(), new ManagedBaseTimeOffsetParser(), RPCCommandType.ReadManagedBaseTimeOffset)
                == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute SetTargetRangeSettings command on remote device 
        /// </summary>
        public bool SetTargetRangeSettings(TargetRangeStatus status, RPCTargetRange singleRange, RPCTargetRange beforeMealRange, RPCTargetRange afterMealRange)
        {
            return rpcStateManager.ExecuteRPCCommand(new TargetRangeSettingsSetCmd(status, singleRange, beforeMealRange, afterMealRange), new ErrorResponseParser(), RPCCommandType.SetTargetRangeSettings)
                   == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Execute ReadTargetRange command on remote device 
        /// </summary>
        public bool ReadTargetRange()
        {
            return rpcStateManager.ExecuteRPCCommand(new TargetRangeSettingsReadCmd(), new TargetRangeResponseParser(), RPCCommandType.ReadTargetRangeSettings)
                 == RPCRequestStatusCodes.Success;
        }

        /// <summary>
        /// Get all meal time records of the device
        /// </summary>
        public RacpRequestStatusCodes GetAllRpcMealRecords()
        {
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorAllRecords };
            return RacpStateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the first meal time record of the device
        /// </summary>
        public RacpRequestStatusCodes GetFirstRpcMealRecord()
        {
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorFirstRecord };
            return RacpStateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the last meal time record of the device
        /// </summary>
        public RacpRequestStatusCodes GetLastRpcMealRecord()
        {
            byte[] request = new byte[2] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorLastRecord };
            return RacpStateMgr.StartRequest(request);
        }

        /// <summary>
        /// Get the meal time record from device by sequence number
        /// </summary>
        /// <param name="sequenceNo">Sequence Numer of Record</param>
        public RacpRequestStatusCodes GetRpcMealRecord(int sequenceNo)
        {
            return GetRpcMealRecords(sequenceNo, sequenceNo);
        }

        /// <summary>
        /// Get meal time records between start and end sequence
        /// </summary>
        /// <param name="startSeq">Start Sequence Number</param>
        /// <param name="endSeq">End Sequence Number</param>
        public RacpRequestStatusCodes GetRpcMealRecords(int startSeq, int endSeq)
        {
            // Same 16-bit little-endian range encoding as the glucose record range request.
            byte[] request = new byte[7] { RACPConstants.ReportStoredGlucoseRecords, RACPConstants.OperatorSeqNumberRange, RACPConstants.FilterSeqNumberRange,
                                        (byte) (startSeq & 0xFF), (byte)((startSeq & 0xFF00) >> 8), (byte)(endSeq & 0xFF), (byte) ((endSeq & 0xFF00) >> 8) };
            return RacpStateMgr.StartRequest(request);
        }


        /// <summary>
        /// Enable battery status notification.
        /// </summary>
        private void EnableBatteryStatus()
        {
            IGattCharacteristic battChar = GattService.GetCharacteristic(BleUuid.RPC.Characteristic.BatteryStatus);
            if (battChar != null)
            {
                BatteryStatus status;
                // A value already cached on the characteristic is pushed at once, before
                // notifications are enabled.
                if (battChar.LastReceivedValues != null && TryParseBatteryStatus(battChar.LastReceivedValues, out status))
                {
                    RisePushedBatteryStatusReceivedEventHandler(new BatteryStatusResponse(status));
                }

                // This handler removes itself on the first notification state change, so it runs
                // only once per subscription.
                battChar.NotificationStateChanged += BatteryStatusCharsNotificationStateChanged;
                battChar.SetNotify(true);
            }
        }

        private static void BatteryStatusCharsNotificationStateChanged(object sender, CharacteristicEventArgs e)
        {
            IGattCharacteristic characteristic = sender as IGattCharacteristic;

            if (characteristic != null)
            {
                characteristic.NotificationStateChanged -= BatteryStatusCharsNotificationStateChanged;
            }
        }


        /// <summary>
        /// Read Battery Status
        /// </summary>
        public bool ReadBatteryStatus()
        {
            // Switches from pushed mode to one-shot read mode: pushed updates stop being forwarded
            // and the reply goes to the battery status event instead.
            IGattCharacteristic battChar = GattService.GetCharacteristic(BleUuid.RPC.Characteristic.BatteryStatus);
            bool status = false;
            if (battChar != null)
            {
                battChar.ValueUpdated -= BatteryStatusCharacteristicsPushedValueUpdated;
                battChar.ValueUpdated -= BatteryStatusCharacteristicsValueUpdated;
                battChar.ValueUpdated += BatteryStatusCharacteristicsValueUpdated;
                battChar.NotificationStateChanged -= BatteryStatusCharsNotificationStateChanged;
                status = battChar.ReadValue();
            }
            return status;
        }

        /// <summary>
        /// Try parse battery status from the buffer. Return NotLow for invalidate buffer
        /// </summary>
        /// <param name="buffer">byte buffer</param>
        /// <param name="status">battery status</param>
        /// <returns>return true if the buffer is valid</returns>
        private static bool TryParseBatteryStatus(byte[] buffer, out BatteryStatus status)
        {
            status = BatteryStatus.NotLow;
            bool isValid = false;
            // Only a 2-byte value is valid; any other length leaves NotLow and returns false.
            if (buffer != null && buffer.Length == 2)
            {
                ByteBufferReader reader = new ByteBufferReader(buffer, EndianType.BigEndian);
                var level = ByteUtility.GetShort(reader);

                // Any nonzero big-endian level means Low; 00 00 means NotLow.
                if (level != 0)
                {
                    status = BatteryStatus.Low;
                }
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Handle when pushed battery status data is coming...
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void BatteryStatusCharacteristicsPushedValueUpdated(object sender, CharacteristicEventArgs e)
        {
            BatteryStatus status;
            // The parse result is ignored, so an invalid buffer is still reported, as NotLow.
            TryParseBatteryStatus(e.Characteristic.Value, out status);

            this.RisePushedBatteryStatusReceivedEventHandler(new BatteryStatusResponse(status));
        }

        /// <summary>
        /// Handle when battery status data is ready...
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void BatteryStatusCharacteristicsValueUpdated(object sender, CharacteristicEventArgs e)
        {
            BatteryStatus status;
            TryParseBatteryStatus(e.Characteristic.Value, out status);

            BatteryStatusEventArgs arg = new BatteryStatusEventArgs(status);
            this.RiseBatteryStatusReceivedEvent(this, arg);
        }

        /// <summary>
        /// Set BatteryStatus handler
        /// </summary>
        /// <param name="eveHandler">
        /// event handler 
        /// </param>
        public void SetBatteryStatusEventHandler(EventHandler<BatteryStatusEventArgs> eveHandler)
        {
            if (eveHandler != null)
            {
                this.BatteryStatusDataReceived = eveHandler;
            }
        }

        /// <summary>
        /// Raise event when new BatteryStatusReceived
        /// </summary>
        /// <param name="sender">Sender of Event</param>
        /// <param name="args">Event Args contain necessary data</param>
        protected internal void RiseBatteryStatusReceivedEvent(object sender, BatteryStatusEventArgs args)
        {
            if (BatteryStatusDataReceived != null)
                BatteryStatusDataReceived(sender, args);
        }


        /// <summary>
        /// Set PushedBatteryStatusReceived handler
        /// </summary>
        public void SetPushedBatteryStatusReceivedEventHandler(PushedRecord<BatteryStatusResponse> eveHandler)
        {
            // Null is accepted and clears the handler.
            PushedBatteryStatusReceived = eveHandler;
        }

        /// <summary>
        /// Raise event when new PushedBatteryStatusReceived Received
        /// </summary>
        /// <param name="args">Event Args contain necessary data</param>
        protected internal void RisePushedBatteryStatusReceivedEventHandler(BatteryStatusResponse args)
        {
            if (PushedBatteryStatusReceived != null)
                PushedBatteryStatusReceived(args);
        }

        public delegate void PushedRecord<T>(T record);
    }
}
