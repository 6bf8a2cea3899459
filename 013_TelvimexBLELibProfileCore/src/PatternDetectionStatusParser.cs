/*
 * Parses an RPC command response with one 2-byte operational-state argument into
 * PatternDetectionResponseData. The header must show the command-response code, one argument and a
 * total length of 6. An argument of the wrong type or length makes Parse return null.
 */
using System.Linq;
using Telvimex.BLELib.Utility.Core;
using Telvimex.BLELib.Gatt;

namespace Telvimex.BLELib.Profile.Core
{
    public class PatternDetectionStatusParser : IParser
    {
        public IData Parse(byte[] buffer)
        {
            IData responseData = null;
            var rpcParser = new RPCParser();
            var result = rpcParser.ParseRPCData(buffer);
            byte[] data = null;
            var isDetected = false;

            if (result != null && result.Code == RpcConstants.RpcCommandResponse &&
                result.TotalArgCount == 1 && result.TotalLength == 6)
            {
                var list = result.ArgumentList;
                // If the list is missing or does not hold exactly one entry, a not-detected
                // response is still returned.
                if (list != null && list.Count == 1)
                {
                    var status = list.ElementAt(0);
                    if (status == null || status.ArgType != RpcConstants.ArgType.RpcArgTypeOperationalState || status.ArgLength != 2 || status.ArgsValue == null ||
                        status.ArgsValue.Length != 2)
                    {
                        return null;
                    }
                    data = status.ArgsValue;
                }

                if (data != null && data.Length == 2)
                {
                    // Only the second byte counts: 00 01 gives detected, while 01 00 or 00 02
                    // gives not detected.
                    isDetected = (data[1] == 1);
                }

                responseData = new PatternDetectionResponseData(isDetected);
            }

            return responseData;
        }
    }
}
