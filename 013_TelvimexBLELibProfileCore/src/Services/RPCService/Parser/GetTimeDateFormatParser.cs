using System;
using System.Collections.Generic;
using Telvimex.BLELib.Profile.Core.Models.Settings;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Request;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core.Services.RPCService.Parser
{
    /// <summary>
    /// Get time date format parser.
    /// </summary>
    public class GetTimeDateFormatParser : IParser
    {
        /// <summary>
        /// Returns null for any response that is not exactly one 2-byte argument of type 16 holding
        /// a defined TimeDateFormat value; callers treat null as a parse failure.
        /// </summary>
        public IData Parse(byte[] buffer)
        {
            // parse the incoming byte array into a RPCData
            var parser = new global::Telvimex.BLELib.Profile.Core.RPCParser();

            var rpcResponse = parser.ParseRPCData(buffer);

            if (rpcResponse == null)
            {
                return null;
            }

            // verify the Success Response Opcode(0xF003/61443), TotalArgs=1 and Total Length=6
            if (RpcConstants.RpcCommandResponse != rpcResponse.Code || rpcResponse.TotalArgCount != 1 || rpcResponse.TotalLength != 6)
            {
                return null;
            }

            // get the arguments
            IList<RPCArgument> args = rpcResponse.ArgumentList;

            // verify arguments list is not null and contains 1 argument 
            if (args == null || args.Count != 1)
            {
                return null;
            }

            var argument = args[0];

            // verify argument type
            if (argument.ArgType != RpcConstants.ArgType.RpcArgTypeOperationalState || argument.ArgLength != 2
                || argument.ArgsValue == null || argument.ArgsValue.Length != 2)
            {
                return null;
            }

            // get back the time date format
            var temp = BitConverter.ToUInt16(argument.ArgsValue, 0);

            // BitConverter reads in host order; swapping yields the big-endian value, e.g. bytes
            // 00 01 give 1 on a little-endian host.
            var value = ByteUtility.SwapEndianness(temp);

            // verify time date format number is valid
            if (!Enum.IsDefined(typeof(TimeDateFormat), value))
            {
                return null;
            }

            return new GetTimeDateFormatResponseData((TimeDateFormat)value);
        }
    }
}
