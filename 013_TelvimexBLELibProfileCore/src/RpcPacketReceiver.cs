/*
 * Reassembles an RPC frame that was split over several PDUs. Each PDU starts with a 1-based index
 * byte and a total-count byte, the layout BufferGenerator.GetPduPacketList produces.
 * UpdateResponsePacket takes each PDU in order and appends its payload to a memory stream begun by
 * PDU 1. Once the index equals the total, it passes the joined bytes to the listener with status
 * true. Gaps and packets of two bytes or fewer report null with status false, and every callback
 * resets the expected index to 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Telvimex.BLELib;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class RpcPacketReceiver
    {
        public delegate void PacketReceivedDelegate(byte[] responseBuffer, bool status);
        static readonly Type Tag = typeof(RpcPacketReceiver);

        const int StartPdu = 1;

        private MemoryStream _responseStream = null;

        BinaryWriter Writer;

        private int _expected = 1;

        private PacketReceivedDelegate _packetReceivedDelegate;

        public virtual void SetResponseListener (PacketReceivedDelegate packetReceivedDelegate)
        {
            _packetReceivedDelegate = packetReceivedDelegate;
        }

        public virtual void UpdateResponsePacket (byte[] receiveBytes)
        {
            ByteBufferReader bytesBuffer = new ByteBufferReader (receiveBytes, EndianType.LittleEndian);
            if (bytesBuffer != null && receiveBytes.Length > 2) {
                byte curPDUFirst;
                bytesBuffer.GetByte (out curPDUFirst);
                int cur = curPDUFirst;
                byte curPDUSecond;
                bytesBuffer.GetByte (out curPDUSecond);
                int total = curPDUSecond;
                // On a gap, such as PDU 3 arriving while 2 is expected, the failure callback
                // resets _expected to 1 and the PDU is dropped. A PDU 1 instead restarts assembly,
                // after which _expected becomes 2.
                if (_expected != cur) {
                    InvokeCallback (null, false);
                    if (cur != StartPdu) {
                        return;
                    }
                }
                _expected = _expected + 1;
                //the cur is current packaket numbe which is the first transfered byte.
                if (cur == StartPdu) {
                    if (_responseStream != null) {
                        try {
                            _responseStream.Dispose ();
                        } catch (Exception) {
                        }
                    }
                    _responseStream = new MemoryStream ();
                    Writer = new BinaryWriter (_responseStream);
                }
                if (_responseStream != null) {
                    byte[] argsValue;
                    bytesBuffer.GetBytes (bytesBuffer.BytesRemaining (), out argsValue);
                    // Only the bytes after the two index bytes are kept, so PDUs [1,2,a,b] and
                    // [2,2,c] assemble into a,b,c.
                    Writer.Write (argsValue);
                }

                if (cur == total) {
                    InvokeCallback ();
                }

            } else {
                InvokeCallback (null, false);
            }
        }

        private void InvokeCallback ()
        {
            if (_responseStream != null) {
                try {
                    _responseStream.Flush ();
                    InvokeCallback (_responseStream.ToArray (), true);
                } catch (Exception) {

                }
            }
        }

        private void InvokeCallback (byte[] buffer, bool status)
        {
            // The reset happens before the listener runs, so a listener that feeds in the next PDU
            // starts a fresh frame.
            _expected = 1;
            if (_packetReceivedDelegate != null) {
                _packetReceivedDelegate.Invoke (buffer, status);
            }
        }
    }
}
