/*
 * Turns a received RPC frame into an ErrorResponse when it is an error reply with one argument and
 * an argument section of 6 bytes: a 4-byte type and length plus a 2-byte value. Any other frame
 * gives null.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace  Telvimex.BLELib.Profile.Core
{
    public class ErrorResponseParser : IParser
    {
        public IData Parse (byte[] buffer)
        {
            RPCParser rpcParser = new RPCParser ();
            RPCData response = rpcParser.ParseRPCData (buffer);

            byte[] errorCode = null;
            int errCode = -1;

            ErrorResponse errorResponse = null;
            if (response != null && response.Code == (uint)OpCode.Error_Response && response.TotalArgCount == 1 && response.TotalLength == 6) {
                IList<RPCArgument> argList = response.ArgumentList;
                if (argList != null) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    if (rpcArgument.ArgsValue != null) {
                        errorCode = rpcArgument.ArgsValue;
                    }
                }
                if (errorCode != null && errorCode.Length == 2) {
                    // The code is read high byte first, unlike the little-endian frame header, so
                    // bytes 0x01, 0x02 give 258. A missing or wrongly sized value leaves -1, yet
                    // an ErrorResponse is still returned.
                    errCode = (errorCode [0] & 0x00FF) << 8 | (errorCode [1]) & 0x00FF;
                }

                errorResponse = new ErrorResponse ();
                errorResponse.ErrorCode = errCode;
            }
            return errorResponse;
        }
    }
}
