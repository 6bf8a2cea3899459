using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    /*
* The ReadTimeSyncParser class is to parse received packet of TimeSync status
* Input: received data packets
* Output: an TimeSyncSetting object on success of parsing, null otherwise
*/
    public class ReadTimeSyncParser : IParser
    {
        private const uint TIMESYNC_RESPONSE_CODE = 0xF003;

        public IData Parse (byte[] buffer)
        {
            IData retVal = null;
            RPCParser rpcParser = new RPCParser ();
            RPCData response = rpcParser.ParseRPCData (buffer);

            byte[] valueBuf = null;
            bool timesyncValue = false;

            // The response code is the same one ReadAutoSendParser checks, so the same bytes parse
            // under either parser.
            if (response != null && response.Code == TIMESYNC_RESPONSE_CODE && response.TotalArgCount == 1 && response.TotalLength == 6) {
                IList<RPCArgument> argList = response.ArgumentList;
                if (argList != null && argList.Count == 1) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    // The conditions are joined with AND, so the argument must match type, length
                    // and value.
                    if (rpcArgument.ArgType == RpcConstants.ArgType.RpcArgTypeOperationalState && rpcArgument.ArgLength == 2  && rpcArgument.ArgsValue != null && rpcArgument.ArgsValue.Length == 2) {
                        valueBuf = rpcArgument.ArgsValue;
                    } else {
                        // either wrong argument type, length or value
                        return retVal;
                    }
                }

                // A reply without its one argument still gives a setting, set to false.
                if(valueBuf != null && valueBuf.Length ==  2) {
                    //index 0 is unused. Actual value start from index 1
                    timesyncValue = valueBuf [1] == 0x01 ? true : false;
                }
                retVal = new TimeSyncSetting (timesyncValue);
            }
            return retVal;
        }
    }
}
