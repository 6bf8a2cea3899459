/*
 * Extracts the challenge bytes from a challenge RPC reply that has one byte-array argument and
 * whose length field claims 36 bytes of arguments. Frames with any other code, argument count or
 * length give null.
 */
using System.Collections.Generic;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Utility.Core;
using System.Linq;

namespace Telvimex.BLELib.Profile.Core
{
    public class RPCChallengeResponseParser : IParser
    {
        public IData Parse (byte[] buffer)
        {
            RPCChallengeResponse challengeBytesData = null;

            RPCParser rpcParser = new RPCParser ();
            RPCData rpcResponse = rpcParser.ParseRPCData (buffer);

            byte[] challengeBytes = null;
            if (rpcResponse != null && rpcResponse.Code == (uint)OpCode.Challenge_Response && rpcResponse.TotalArgCount == 1 
                && rpcResponse.TotalLength == 36) {

                IList<RPCArgument> argList = rpcResponse.ArgumentList;
                if (argList != null) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    // The reply is rejected when the type is wrong or the value is
                    // missing.
                    if (rpcArgument.ArgType != RpcConstants.ArgType.RpcArgTypeUint8Array || rpcArgument.ArgsValue == null) {
                        // either wrong argument type, length or value
                        return challengeBytesData;
                    } 
                    // Only the argument type is checked, not its length, so the value keeps
                    // whatever length the argument declared. When no argument was parsed, the
                    // returned object carries null ChallengeBytes.
                    challengeBytes = rpcArgument.ArgsValue;
                }
                challengeBytesData = new RPCChallengeResponse ();
                challengeBytesData.ChallengeBytes = challengeBytes;
            }
            return challengeBytesData;
        }
    }
}
