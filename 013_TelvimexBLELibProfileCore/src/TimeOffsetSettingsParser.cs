/*
 * Reads the date, time offset and time-fault flag from a connect/disconnect RPC reply with exactly
 * three arguments in a fixed order. Each argument's type and length are checked with IsValidArg
 * before the next is read. A TimeOffsetSettings is returned only when all three pass, and any
 * failure gives null. The date arrives as eight BCD bytes decoded by convertBcdtoInt, the offset
 * as a little-endian Int32 and the fault flag as a little-endian Int16.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class TimeOffsetSettingsParser : IParser
    {
        /// <summary>
        /// Expected argument lengths: 8 for the BCD date, 4 for the offset and 2 for the fault
        /// flag.
        /// </summary>
        private readonly int mdcAttrTimeStampAbsSize = 8;
        private readonly int rpcArgTypeInt32Size = 4;
        private readonly int RpcArgTypeOperationalStateSize = 2;
        private readonly int Int32Size = 4;

        public IData Parse (byte[] buffer)
        {
            TimeOffsetSettings timeOffsetSettings = null;

            RPCParser rpcParser = new RPCParser ();
            RPCData rpcResponse = rpcParser.ParseRPCData (buffer);
            bool isTimeFault = false;
            // 26 is the argument section: (4+8) + (4+4) + (4+2) for the three arguments with their
            // type and length fields.
            if (rpcResponse != null && rpcResponse.Code == (uint)OpCode.P3_ConnectDisconnect_Response && rpcResponse.TotalArgCount == 3 
                && rpcResponse.TotalLength == 26) {

                IList<RPCArgument> argList = rpcResponse.ArgumentList;
                if (argList != null) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    // IsValidDateTime must pass before GetBaseTime, which hands every field to the
                    // DateTime constructor; an out-of-range field there would throw
                    // ArgumentOutOfRangeException instead of giving null.
                    if (IsValidArg(rpcArgument, RPCConstant.DateTimeArgType, mdcAttrTimeStampAbsSize) && IsValidDateTime (rpcArgument)) {
                        DateTime dateTime = GetBaseTime (rpcArgument);
                        rpcArgument = argList.ElementAt (1);
                        if (IsValidArg(rpcArgument, RPCConstant.TimeOffsetArgType, rpcArgTypeInt32Size)) {
                            int offset = GetTimeOffsetInMins (rpcArgument);
                            rpcArgument = argList.ElementAt (2);
                            if (IsValidArg(rpcArgument, RPCConstant.TimeFaultArgType, RpcArgTypeOperationalStateSize)) {
                                isTimeFault = isTimeFaultOccured (rpcArgument);
                                timeOffsetSettings = new TimeOffsetSettings();
                                timeOffsetSettings.Date = dateTime;
                                timeOffsetSettings.TimeOffset = offset;
                                timeOffsetSettings.IsTimeFault = isTimeFault;
                            } 
                        } 
                    } 
                    
                }

            }
            return timeOffsetSettings;
        }

        private static bool IsValidArg (RPCArgument arg, int requiredArgType, int requiredArgLength)
        {
            return (arg != null && arg.ArgType == requiredArgType && arg.ArgLength == requiredArgLength);
        }

        protected int convertBcdtoInt (byte value)
        {
            // Packed BCD: the high nibble times 10 plus the low nibble, so 0x47 gives 47.
            return ((((value & 0xFF) & 0xF0) >> 4) * 10 + ((value & 0xFF) & 0x0F));
        }

        private bool IsValidDateTime (RPCArgument dateTimeArg)
        {
            byte[] valueBuf = dateTimeArg.ArgsValue;
            if (valueBuf == null || valueBuf.Length != 8) {
                return false;
            }
            // The year spans two bytes, high pair first: 0x12, 0x34 give 12 * 100 + 34 = 1234.
            int year = convertBcdtoInt (valueBuf [0]) * 100 + convertBcdtoInt (valueBuf [1]);
            int month = convertBcdtoInt (valueBuf [2]);
            if (year < 1 || year > 9999 || month < 1 || month > 12) {
                return false;
            }
            int day = convertBcdtoInt (valueBuf [3]);
            // The day check uses DaysInMonth, so day 29 of month 2 passes only in leap years. The
            // last byte is not checked.
            return day >= 1 && day <= DateTime.DaysInMonth (year, month)
                && convertBcdtoInt (valueBuf [4]) < 24
                && convertBcdtoInt (valueBuf [5]) < 60
                && convertBcdtoInt (valueBuf [6]) < 60;
        }

        private DateTime GetBaseTime (RPCArgument dateTimeArg)
        {
            int year = -1;
            int month = -1;
            int day = -1;
            int hour = -1;
            int min = -1;
            int sec = -1;
            int msec = -1;

            if (dateTimeArg != null && dateTimeArg.ArgLength == 8) {
                byte[] valueBuf = dateTimeArg.ArgsValue;
 
                year = convertBcdtoInt (valueBuf [0]) * 100 + convertBcdtoInt (valueBuf [1]);
                month = convertBcdtoInt (valueBuf [2]);
                day = convertBcdtoInt (valueBuf [3]);
                hour = convertBcdtoInt (valueBuf [4]);
                min = convertBcdtoInt (valueBuf [5]);
                sec = convertBcdtoInt (valueBuf [6]);
                // The last byte's BCD value is divided by 10 with integer division and used as
                // milliseconds, so 0x47 gives 4.
                msec = convertBcdtoInt (valueBuf [7]) / 10;
            }

            // With an argument other than 8 bytes every field stays -1 and the constructor throws;
            // Parse avoids this by validating first.
            return new DateTime (year, month, day, hour, min, sec, msec);
        }

        public int GetTimeOffsetInMins (RPCArgument offsetArg)
        {
            // int.MaxValue marks a missing or wrongly sized argument. Parse has already checked
            // the length, so it gets the value that was read.
            int timeOffset = int.MaxValue;
            if (offsetArg != null && offsetArg.ArgLength == Int32Size) {
                ByteBufferReader byteReader = new ByteBufferReader (offsetArg.ArgsValue, EndianType.LittleEndian);
                if (byteReader != null) {
                    byteReader.ToInt32 (out timeOffset);
                }
            }
            return timeOffset;

        }

        public bool isTimeFaultOccured (RPCArgument timeFaultArg)
        {
            bool isFaultOccured = false;
            if (timeFaultArg != null && timeFaultArg.ArgLength == 2) {
                ByteBufferReader byteReader = new ByteBufferReader (timeFaultArg.ArgsValue, EndianType.LittleEndian);
                if (byteReader != null) {
                    short timeFaultVal;
                    byteReader.ToInt16 (out timeFaultVal);
                    // Only a little-endian value of exactly 1, bytes 0x01, 0x00, counts as a
                    // fault; any other value, including 0x00, 0x01, does not.
                    isFaultOccured = (timeFaultVal == 1);
                }
            }
            return isFaultOccured;
        }
    }
}
