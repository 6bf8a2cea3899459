/*
 * Models, writes and reads the RPC frames exchanged with the device. A frame is little-endian: a
 * UInt16 code, an Int16 argument count and an Int16 byte count of the argument section. Then comes
 * each argument as Int16 type, Int16 length and value bytes, and finally a UInt16 CRC over
 * everything before it. BufferGenerator builds such a frame from RPCData and splits it into PDUs,
 * and RPCParser turns a reassembled frame back into RPCData, rejecting it on a CRC mismatch.
 */
using System;
using System.Collections.Generic;
using Telvimex.BLELib.Utility.Core;
using System.Linq;

namespace Telvimex.BLELib.Profile.Core
{
    //RPCArgument – Will contain all the fields like Arg type, length and value
    //RPCData - will contain the Command code, total no args, total length of the packet length; Argument list (either be validation rpc args or Retrieving rpc args)
    public class RPCArgument
    {
        /// <summary>
        /// ArgLength follows the value's length; a null value leaves ArgsValue null and ArgLength
        /// 0.
        /// </summary>
        public RPCArgument (short argType, byte[] argumentValue)
        {
            ArgType = argType;
            if (argumentValue != null) {
                ArgsValue = argumentValue;
                ArgLength = (short)argumentValue.Length;
            }
        }

        public short ArgType { get; set; }
        public byte[] ArgsValue { get; set; }
        public short ArgLength { get; set; }

        /// <summary>
        /// Encodes the argument as 4 + n bytes: type, length n, then the value, so a 2-byte value
        /// gives 6 bytes. Returns null when there is no value, which makes GenerateBuffer give up
        /// on the whole frame.
        /// </summary>
        public byte[] GenrateBuffer ()
        {
            byte[] buffer = null;
            if (ArgsValue != null) {
                buffer = new byte[4 + ArgsValue.Length];
                ByteBufferWriter writer = new ByteBufferWriter (buffer, EndianType.LittleEndian);
                writer.PutInt16 (ArgType);
                writer.PutInt16 ((short)ArgsValue.Length);
                writer.PutBytes (ArgsValue);
                buffer = writer.GetBytes ();
            }
            return buffer;
        }
    }

    public class RPCData
    {
        public RPCData ()
        {
        }

        public uint Code { get; set; }

        public int TotalArgCount { get; set; }

        /// <summary>
        /// Byte count of the argument section only, not of the whole frame; one argument with a
        /// 2-byte value gives 6.
        /// </summary>
        public int TotalLength { get; set; }

        public IList<RPCArgument> ArgumentList { get; set; }

        /// <summary>
        /// CRC read from the frame's last two bytes; set only on frames that passed the check.
        /// </summary>
        public int Crc { get; set; }
    }

    public class RPCParser
    {
        /// <summary>
        /// Written by validateCrc and copied by ParseRPCData into the result, so it holds the value
        /// from the most recent parse.
        /// </summary>
        private UInt16 crc;

        public RPCData ParseRPCData (byte[] buffer)
        {
            RPCData data = new RPCData ();
            IList<RPCArgument> listResponse = new List<RPCArgument> (); 
            if (buffer != null) {
                ByteBufferReader byteBuffer = new ByteBufferReader (buffer, EndianType.LittleEndian);
                RPCArgument[] array;
                UInt16 code;
                Int16 totalArgs, totalLength;
                // A buffer too short for the 6-byte header gives null.
                if (byteBuffer.ToUInt16 (out code) && byteBuffer.ToInt16 (out totalArgs) && byteBuffer.ToInt16 (out totalLength)) {
                    if (totalArgs > 0) {
                        array = new RPCArgument[totalArgs];

                        for (int cnt = 0; cnt < totalArgs; cnt++) {
                            Int16 argType;
                            bool isArgTypeRead = byteBuffer.ToInt16 (out argType);

                            Int16 argLength;
                            // A missing type or length, or a length of zero or less, ends argument
                            // reading. The frame is then accepted only if exactly two bytes, the
                            // CRC, remain.
                            if (!isArgTypeRead || !byteBuffer.ToInt16 (out argLength) || argLength <= 0) {
                                break;
                            }         
                            byte[] argValue = new byte[argLength];
                            bool isArgValueRead = false;
                            for (int count = 0; count < argLength; count++) {
                                isArgValueRead = byteBuffer.GetByte (out argValue [count]);

                                if(!isArgValueRead) {
                                    break;
                                }
                            }
                            // A value cut short by the end of the buffer drops that argument. The
                            // reader is then exhausted, so the CRC check fails and the whole parse
                            // gives null.
                            if (isArgTypeRead & isArgValueRead) {
                                RPCArgument response = new RPCArgument (argType, argValue);
                                array [cnt] = response;
                                listResponse.Add (array [cnt]);
                            } 
                        }
                    }
                 
                    data.Code = code;
                    // The counts come from the header, not from what was parsed, so each parser
                    // compares TotalArgCount and TotalLength itself. ArgumentList stays null when
                    // no argument was parsed.
                    data.TotalArgCount = totalArgs;
                    data.TotalLength = totalLength;
                    if (listResponse != null && listResponse.Count > 0) {
                        data.ArgumentList = listResponse;
                    }
                    // Leftover bytes other than exactly two, or a CRC mismatch, make the whole
                    // parse return null.
                    if (validateCrc (byteBuffer, buffer)) {
                        data.Crc = crc;
                        return data;
                    }
                }        
            }
            return null;
        }

        public bool validateCrc(ByteBufferReader byteBuffer, byte[] buffer)
        {
            bool isValid;
            const int CRC_LENGTH = 2;
            if (byteBuffer.BytesRemaining() == CRC_LENGTH) {
                // The CRC covers the whole buffer except its last two bytes, and the stored value
                // is read little-endian.
                ushort calculatedCrc = TelvimexCrc.CalculateCrc (buffer, 0, buffer.Length - CRC_LENGTH);
                byteBuffer.ToUInt16 (out crc);
                if(calculatedCrc != crc) {
                    isValid = false;
                } else {
                    isValid = true;
                }
            } else {
                isValid = false;
            }
            return isValid;
        }
    }

    public class BufferGenerator
    {
        private const int ArgsCountFieldSize = 2;
        private const int ArgsLengthFieldSize = 2;
        private const int PduFieldsSize = 2;

        private const int PduFieldPos = 0;
        private const int TotalPduFieldPos = 1;

        private const int MAX_DATA_PDU_SIZE = 18;

        public static byte[] GenerateBuffer (RPCData data)
        {
            byte[] buffer = null;
            if (data != null) {
                int totalArgsSize = 0;
                IList<RPCArgument> list = data.ArgumentList;
                IList<byte[]> bufferList = new List<byte[]> ();
                // A null ArgumentList gives null rather than an empty frame.
                if (list != null) {
                    foreach (RPCArgument arg in list) {
                        // Any argument without a value aborts the frame, so GenerateBuffer returns
                        // null.
                        byte[] argBuf = arg.GenrateBuffer ();
                        if (argBuf != null) {
                            totalArgsSize = totalArgsSize + argBuf.Length;
                            bufferList.Add (argBuf);
                        } else {
                            LogUtilities.ILog<BufferGenerator> ("Null argument received");
                            totalArgsSize = -1;
                            break;
                        }
                    }
                    if (totalArgsSize != -1) {
                        // Crc is also included while calculating total length
                        int totallength = 2 + ArgsCountFieldSize + ArgsLengthFieldSize + totalArgsSize + 2; 
                        ByteBufferWriter writer = new ByteBufferWriter (EndianType.LittleEndian);
                        writer.PutUInt16 ((ushort)data.Code);
                        PutShort (writer, list.Count);
                        // The length field counts only the argument section, which is what the
                        // parsers compare TotalLength with.
                        PutShort (writer, totalArgsSize);
                        foreach (byte[] argBuf in bufferList) {
                            writer.PutBytes (argBuf);
                        }
                        ushort crc = TelvimexCrc.CalculateCrc (writer.GetBytes (), 0, totallength - 2);
                        writer.PutUInt16 (crc);
                        buffer = writer.GetBytes ();
                    }
                }
            }
            return buffer;
        }

        public static IList<byte[]> GeneratePduPacket(byte[] buffer)
        {
            return GetPduPacketList (buffer);
        }

        public static byte[] GenerateSinglePduPacket(byte[] buffer) {
            byte[] pduBuf = null;
            const int MAX_SIZE = 18;
            // Only frames of 1 to 18 bytes fit in one PDU; the result is [1, 1] followed by the
            // frame, otherwise null.
            if (buffer != null && buffer.Length != 0 && buffer.Length <= MAX_SIZE) {
                pduBuf = new byte[(buffer.Length + PduFieldsSize)];
                pduBuf [PduFieldPos] = pduBuf [TotalPduFieldPos] = 0x01;
                Array.Copy (buffer, 0, pduBuf, 2, pduBuf.Length - 2);
            }

            return pduBuf;

        }

        public static byte[] GenerateSinglePduPacket(RPCData cmdData) {
            return GenerateSinglePduPacket (GenerateBuffer (cmdData));
        } 
        
        public static IList<byte[]> GeneratePduPacket(RPCData cmdData)
        {
            return GetPduPacketList (GenerateBuffer (cmdData));
        }

        private static IList<byte[]> GetPduPacketList(Array cmdBuffer)
        {
            IList<byte[]> pduList = null;
            
            if (cmdBuffer != null && cmdBuffer.Length != 0) {
                pduList = new List<byte[]> ();
                int totArgSize = cmdBuffer.Length;

                // Ceiling division: a 40-byte frame gives 2 full chunks plus 4 bytes, so 3 PDUs of
                // 20, 20 and 6 bytes, indexed 1/3, 2/3 and 3/3.
                int totalPdus = totArgSize / MAX_DATA_PDU_SIZE;
                if (totArgSize % MAX_DATA_PDU_SIZE != 0) {
                    totalPdus++;
                }
                
                for (int i = 0; i < totalPdus; i++) {
                    int cmdLength = Math.Min (totArgSize, MAX_DATA_PDU_SIZE);
                    byte[] buffer = new byte[cmdLength + PduFieldsSize];
                    buffer [PduFieldPos] = (byte)(i + 1);
                    buffer [TotalPduFieldPos] = (byte)totalPdus;
                    Array.Copy (cmdBuffer, i * MAX_DATA_PDU_SIZE, buffer, 2, cmdLength);
                    pduList.Add (buffer);
                    totArgSize = totArgSize - MAX_DATA_PDU_SIZE;
                }
            }
            return pduList;
        }

        private static void PutShort (ByteBufferWriter buffer, int shortValue)
        {
            // The value is narrowed to 16 bits without a range check.
            buffer.PutInt16 ((Int16)shortValue);
        }
    }
}
