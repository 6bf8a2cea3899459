/*
 * Builds the RPC command objects sent to the meter. Each class sets a command Code and an
 * ArgumentList of RPCArgument values, each a type tag plus raw bytes. Read commands carry one
 * empty-typed argument of two zero bytes, and on/off settings carry an operational-state argument
 * with the flag in its second byte. Target-range values are written big-endian through
 * ByteBufferWriter.
 */
using System;
using System.Collections.Generic;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class GetTimeDateFormat : RPCData
    {
        public GetTimeDateFormat()
        {
            Code = 0x535a;
            // Even with no real input, the command carries one placeholder argument of two zero
            // bytes, the same shape every read command here uses.
            RPCArgument arg = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            List<RPCArgument> argList = new List<RPCArgument>();
            argList.Add(arg);
            ArgumentList = argList;
        }
    }

    public class SetTimeDateFormat : RPCData
    {
        public SetTimeDateFormat(Services.RPCService.Request.TimeDateFormat format)
        {
            Code = 0x0c5a;
            // The format is cast to a 16-bit value and passed through ByteUtility.SwapEndianness
            // before BitConverter.GetBytes, which writes in the host's byte order.
            var tmpData = ByteUtility.SwapEndianness((ushort)format);
            var arg1 = BitConverter.GetBytes(tmpData);
            var datetimeFormat = new RPCArgument(RpcConstants.ArgType.RpcArgTypeUinit16, arg1);
            List<RPCArgument> argList = new List<RPCArgument>();
            argList.Add(datetimeFormat);
            ArgumentList = argList;
        }
    }

    public class AutoSendReadCmd : RPCData
    {
        public AutoSendReadCmd()
        {
            Code = RpcConstants.RpcCmdReadAutoSend;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class AutoSendSetCmd : RPCData
    {
        public AutoSendSetCmd(bool enable)
        {
            Code = RpcConstants.RpcCmdSetAutoSend;
            // Two bytes: a zero high byte, then 1 to enable or 0 to disable, so
            // AutoSendSetCmd(true) sends 00 01.
            byte[] arg = new byte[] { 0x00, (byte)(enable ? 0x01 : 0x00) };
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeOperationalState, arg);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class AutoSyncReadCmd : RPCData
    {
        public AutoSyncReadCmd()
        {
            Code = RpcConstants.RpcCmdReadAutoSync;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class AutoSyncSetCmd : RPCData
    {
        public AutoSyncSetCmd(bool enable)
        {
            Code = RpcConstants.RpcCmdSetAutoSync;
            // Same two-byte encoding as AutoSendSetCmd; false gives 00 00.
            byte[] arg = new byte[] { 0x00, (byte)(enable ? 0x01 : 0x00) };
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeOperationalState, arg);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class GlucoseUnitReadCmd : RPCData
    {
        public GlucoseUnitReadCmd()
        {
            Code = RpcConstants.RpcCmdReadGmUnits;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class PatternDetectionDisableCmd : RPCData
    {
        public PatternDetectionDisableCmd()
        {
            Code = RpcConstants.RpcCmdChangePatternDetectionStatus;
            // Two zero bytes under the operational-state tag, the same payload that
            // AutoSyncSetCmd(false) and AutoSendSetCmd(false) build.
            var arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeOperationalState, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class PatternDetectionReadCmd : RPCData
    {
        public PatternDetectionReadCmd()
        {
            Code = RpcConstants.RpcCmdReadPatternDetectionStatus;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class ReadManagedBaseOffsetTimeCmd : RPCData
    {
        public ReadManagedBaseOffsetTimeCmd()
        {
            Code = RpcConstants.RpcCmdReadManagedBaseOffsetTime;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class SignedResponseChallengeCmd : RPCData
    {
        public SignedResponseChallengeCmd(byte[] signedBuffer)
        {
            // The signed challenge bytes are sent unchanged as a single byte-array argument.
            Init(RpcConstants.RpcCmdAuthSignedChallenge, RpcConstants.ArgType.RpcArgTypeUint8Array, signedBuffer);
        }

        /// <summary>
        /// Shared helper: cmd becomes the unsigned Code and argType is narrowed to short, so both
        /// must fit those types. ArgumentList is replaced with a one-element list.
        /// </summary>
        internal void Init(int cmd, int argType, byte[] argValue)
        {
            Code = (uint)cmd;
            RPCArgument arg = new RPCArgument((short)argType, argValue);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg);
        }
    }

    public class TargetRangeSettingsReadCmd : RPCData
    {
        public TargetRangeSettingsReadCmd()
        {
            Code = RpcConstants.RpcCmdReadTargetRangeSettings;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class TimeOffsetReadCmd : RPCData
    {
        public TimeOffsetReadCmd()
        {
            Code = RpcConstants.RpcCmdReadTimeOffset;
            RPCArgument arg1 = new RPCArgument(RpcConstants.ArgType.RpcArgTypeEmpty, new byte[2]);
            ArgumentList = new List<RPCArgument>();
            ArgumentList.Add(arg1);
        }
    }

    public class TargetRangeSettingsSetCmd : RPCData
    {
        /// <summary>
        /// Sends four arguments in fixed order: status, single range, before-meal range, after-meal
        /// range. All three ranges are encoded even when the status uses only one range or none.
        /// </summary>
        public TargetRangeSettingsSetCmd(TargetRangeStatus status, RPCTargetRange singleRange,
          RPCTargetRange beforeMealRange, RPCTargetRange afterMealRange)
          : base()
        {
            Code = RpcConstants.RpcCmdSetTargetRangeSettings;
            List<RPCArgument> argList = new List<RPCArgument>();
            argList.Add(new RPCArgument(RpcConstants.ArgType.RpcArgTypeUinit16, GetTargetRangeStatusBytes(status)));
            argList.Add(new RPCArgument(RpcConstants.ArgType.RpcArgTypeTargetRange, GetTargetRangeBytes(singleRange)));
            argList.Add(new RPCArgument(RpcConstants.ArgType.RpcArgTypeTargetRange, GetTargetRangeBytes(beforeMealRange)));
            argList.Add(new RPCArgument(RpcConstants.ArgType.RpcArgTypeTargetRange, GetTargetRangeBytes(afterMealRange)));
            ArgumentList = argList;
        }

        static byte[] GetTargetRangeStatusBytes(TargetRangeStatus status)
        {
            // An unknown status throws ArgumentException, so the command cannot be constructed
            // with it.
            int rpcStatus = GetRpcTargetRangeStatusValue(status);
            ByteBufferWriter writer = new ByteBufferWriter(EndianType.BigEndian);
            // Written as a big-endian Int16, so the status argument is exactly two bytes.
            writer.PutInt16((short)rpcStatus);
            return writer.GetBytes();
        }

        static int GetRpcTargetRangeStatusValue(TargetRangeStatus status)
        {
            int rpcStatus;
            switch (status)
            {
                case TargetRangeStatus.Off:
                    rpcStatus = RpcConstants.TargetRangeStatus.RpcTargetRangeStatusOff;
                    break;
                case TargetRangeStatus.Single:
                    rpcStatus = RpcConstants.TargetRangeStatus.RpcTargetRangeStatusSingleRange;
                    break;
                case TargetRangeStatus.BeforeAfterMeal:
                    rpcStatus = RpcConstants.TargetRangeStatus.RpcTargetRangeStatusBeforeAfterMealRanges;
                    break;
                default:
                    // Any TargetRangeStatus other than Off, Single or BeforeAfterMeal, such as a
                    // cast integer, stops construction here.
                    throw new ArgumentException("Unknown target range status: " + status);
            }
            return rpcStatus;
        }

        static byte[] GetTargetRangeBytes(RPCTargetRange targetRange)
        {
            // Four bytes: the low limit, then the high limit, each a big-endian Int16. Example:
            // low 70 and high 180 give 00 46 00 B4. Each limit is cast to short first, so values
            // outside -32768..32767 do not survive intact.
            ByteBufferWriter writer = new ByteBufferWriter(EndianType.BigEndian);
            writer.PutInt16((short)targetRange.LowRange);
            writer.PutInt16((short)targetRange.HighRange);
            return writer.GetBytes();
        }
    }
}
