/*
 * Sends one DACP request and collects the stored error records the device returns for it. execute
 * attaches one handler to both the control point and the stored error data, then writes the
 * request bytes. Each error data value is parsed and added to recordList, and a control point
 * value ends the request. At that point the manager returns to the ready state, and an event
 * carries the collected records together with the response code. cleanUp detaches the handlers
 * again.
 */
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;
using System;
using System.Collections.Generic;

namespace Telvimex.BLELib.Profile.Core.Dacp
{
    /// <summary>
    /// Handles the DACP request.
    /// </summary>
    public class DacpRequestProcessState : AbstractState<DacpStateManager>
    {
        /// <summary>
        /// One parser instance is reused for every record of this request.
        /// </summary>
        ReportStoredErrorCodeParser parser;

        private byte[] buffer{ get; set; }
        /// <summary>
        /// Created empty for each instance, and StartRequest builds a new instance per request, so
        /// records never carry over from one request to the next.
        /// </summary>
        public IList<StoredErrorRecord> recordList;

        public DacpRequestProcessState(DacpStateManager mgr, byte[] buffer)
            : base(mgr)
        {
            this.buffer = buffer;
            parser = new ReportStoredErrorCodeParser();
            recordList = new List<StoredErrorRecord>();
        }

        public override void execute()
        {
            var charac =
                stateMgr.RPCService.GetCharacteristics(
                    BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint);
            if (charac != null)
            {
                // Each handler is removed and then added, so it stays attached once even if
                // execute runs again.
                charac.WroteCharacteristicValues -= WroteCharForDacpEventHandler;
                charac.WroteCharacteristicValues += WroteCharForDacpEventHandler;
                charac.ValueUpdated -= CharValueUpdated;
                charac.ValueUpdated += CharValueUpdated;
            }

            //reporting Stored error data must be subscribed.

            var charac1 = stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.StoredErrorData);
            if (charac1 != null)
            {
                charac1.ValueUpdated -= CharValueUpdated;
                charac1.ValueUpdated += CharValueUpdated;
            }
            // Without the control point the request cannot be sent, so the request state ends here.
            if (charac == null)
            {
                // Returns the manager to the ready state without raising the response event.
                stateMgr.OnRequestResponseReceived();
                return;
            }
            // Written only after both subscriptions are in place, so no value the device sends in
            // reply is missed.
            charac.Write(buffer);
        }

        private void CharValueUpdated(object sender, CharacteristicEventArgs e)
        {
            if (e.Characteristic.ID.Equals(BleUuid.RPC.Characteristic.StoredErrorData))
            {
                // A null value is skipped and adds nothing to the list.
                if (e.Characteristic.Value != null)
                {
                    var Result = (StoredErrorRecord)parser.Parse(e.Characteristic.Value);
                    recordList.Add(Result);
                }
            }
            else if (e.Characteristic.ID.Equals(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint) )
            {
                // Changing state runs cleanUp first, so no further values reach this handler; the
                // event still receives this instance's recordList.
                stateMgr.OnRequestResponseReceived();
                var eventParam = new RpcStoredErrorDataEventArgs();
                eventParam.recordList = recordList;
                eventParam.responseCode = getDacpResponseCode(e.Characteristic.Value);
                stateMgr.RPCService.RiseRpcStoredErrorDataReceivedEvent(this, eventParam);
            }
        }

        private static DacpResponseCode getDacpResponseCode(byte[] buffer1)
        {
            var byteBufferReader = new ByteBufferReader(buffer1, EndianType.LittleEndian);

            byte DacpOpcode;
            byte NullType;
            byte ResponseCodeVal;
            byte RequestPacketIdentifier;

            // Reads four bytes in order; the fourth byte read is the one converted to the response
            // code.
            byteBufferReader.GetByte(out DacpOpcode);
            byteBufferReader.GetByte(out NullType);
            byteBufferReader.GetByte(out ResponseCodeVal);
            byteBufferReader.GetByte(out RequestPacketIdentifier);

            return (DacpResponseCode)RequestPacketIdentifier;

        }

        //can be used if any other commands are required to send
        private static void WroteCharForDacpEventHandler(object sender, CharacteristicEventArgs e)
        {
           
        }

        public override void cleanUp()
        {
            var charac = stateMgr.RPCService.GetCharacteristics(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint);
            if (charac != null)
            {
                charac.WroteCharacteristicValues -= WroteCharForDacpEventHandler;
            }
            // ValueUpdated was attached to both characteristics, so it is detached from both.
            UnregisterEvent(BleUuid.RPC.Characteristic.DeviceAnalysisControlPoint);
            UnregisterEvent(BleUuid.RPC.Characteristic.StoredErrorData);
        }

        private void UnregisterEvent(Guid charId)
        {
            var lc = stateMgr.RPCService.GetCharacteristics(charId);
            if (lc != null)
            {
                lc.ValueUpdated -= CharValueUpdated;
            }
        }
    }
}
