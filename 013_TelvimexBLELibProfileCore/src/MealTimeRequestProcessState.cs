/*
 * Runs one meal time request. It subscribes to the RACP and RPC object data characteristics,
 * writes the request bytes to RACP, and collects each object data notification as an RpcMealTime
 * record. The next RACP value ends the request: the state manager is moved back to ready, then the
 * response code and collected records are passed to the service's data received event. The
 * manager's ChangeState calls cleanUp, which removes the handlers that execute added.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Telvimex.BLELib.Utility.Core;
    using Telvimex.BLELib.Gatt;

    public class MealTimeRequestProcessState : AbstractState<MealTimeStateManager>
    {
        private byte[] buffer { get; set; }
        /// <summary>
        /// Records collected for this request; the event arguments get this same list instance, not
        /// a copy.
        /// </summary>
        public IList<RpcMealTime> recordList;
        private RpcObjectDataParser parser;

        public MealTimeRequestProcessState(MealTimeStateManager mgr, byte[] buffer)
            : base(mgr)
        {
            this.buffer = buffer;
            parser = new RpcObjectDataParser();
            recordList = new List<RpcMealTime>();
        }

        public override void execute()
        {
            IGattCharacteristic racpChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.Racp);
            if (racpChar != null)
            {
                // Each handler is removed before it is added, so it stays attached once however
                // often execute runs.
                racpChar.WroteCharacteristicValues -= WroteCharForRacpEventHandler;
                racpChar.WroteCharacteristicValues += WroteCharForRacpEventHandler;

                racpChar.ValueUpdated -= CharValueUpdated;
                racpChar.ValueUpdated += CharValueUpdated;
            }

            IGattCharacteristic rpcObjectDataChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.RpcObjectData);
            if (rpcObjectDataChar != null)
            {
                rpcObjectDataChar.ValueUpdated -= CharValueUpdated;
                rpcObjectDataChar.ValueUpdated += CharValueUpdated;
            }

            // Without RACP no request can be sent, so the manager returns to ready at once and no
            // data event is raised.
            if (racpChar == null)
            {
                stateMgr.OnRequestResponseReceived();
                return;
            }
            racpChar.Write(buffer);
        }

        private void CharValueUpdated(object sender, CharacteristicEventArgs e)
        {
            if (e.Characteristic.ID.Equals(BleUuid.RPC.Characteristic.RpcObjectData))
            {
                if (e.Characteristic.Value != null)
                {
                    // The cast holds because Parse returns only an RpcMealTime or null.
                    RpcMealTime measurement = (RpcMealTime)parser.Parse(e.Characteristic.Value);
                    // A record whose sequence number is already collected is dropped, so a
                    // repeated notification adds nothing.
                    if (measurement != null
                        && recordList.FirstOrDefault(temp => temp.SequenceNumber == measurement.SequenceNumber) == null)
                    {
                        recordList.Add(measurement);
                    }
                }
            }
            else if (e.Characteristic.ID.Equals(BleUuid.RPC.Characteristic.Racp))
            {
                RpcMealTimeMeasuerementEventArgs args = new RpcMealTimeMeasuerementEventArgs();
                args.responseCode = getRacpResponseCode(e.Characteristic.Value);
                args.measurementList = recordList;
                // The state changes before the event is raised, so a handler of that event can
                // call StartRequest again and get Success rather than BusyWithOtherComamnd.
                stateMgr.OnRequestResponseReceived();
                stateMgr.RpcService.RiseRpcMealTimeMeasueremenDataReceivedEvent(this, args);
            }
        }

        /// <summary>
        /// Reads four single bytes in order and returns the fourth as the response code; byte order
        /// has no effect on single bytes.
        /// </summary>
        private static ResponseCode getRacpResponseCode(byte[] buffer1)
        {
            ByteBufferReader reader = new ByteBufferReader(
                buffer1, EndianType.LittleEndian);

            Byte opcode;
            reader.GetByte(out opcode);
            Byte reservedField;
            reader.GetByte(out reservedField);
            Byte requestOpCode;
            reader.GetByte(out requestOpCode);
            Byte responseCode;
            reader.GetByte(out responseCode);
        
            return (ResponseCode)responseCode;
        }

        private static void WroteCharForRacpEventHandler(object sender, CharacteristicEventArgs e)
        {
        }

        public override void cleanUp()
        {
            IGattCharacteristic racpChar = stateMgr.RpcService.GetCharacteristics(
                BleUuid.RPC.Characteristic.Racp);
            if (racpChar != null)
            {
                racpChar.WroteCharacteristicValues -= WroteCharForRacpEventHandler;
            }

            UnregisterEvent(BleUuid.RPC.Characteristic.Racp);
            UnregisterEvent(BleUuid.RPC.Characteristic.RpcObjectData);
        }

        private void UnregisterEvent(Guid charId)
        {
            IGattCharacteristic characteristic =
                stateMgr.RpcService.GetCharacteristics(charId);
            if (characteristic != null)
            {
                characteristic.ValueUpdated -= CharValueUpdated;
            }
        }

    }
}
