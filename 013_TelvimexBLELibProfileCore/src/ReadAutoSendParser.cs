using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
/*
* The ReadAutoSendParser class is to parse received packet of AutoSend status
* Input: received data packets
* Output: an AutoSendSetting object on success of parsing, null otherwise
*/
    public class ReadAutoSendParser : IParser
    {
        private const uint AUTOSEND_RESPONSE_CODE = 0xF003;

        public IData Parse (byte[] buffer)
        {
            IData retVal = null;
            RPCParser rpcParser = new RPCParser ();
            RPCData response = rpcParser.ParseRPCData (buffer);

            byte[] valueBuf = null;
            bool autoSendValue = false;

            // The response must be code 0xF003 with one argument and a declared argument length of
            // 6, which is a 4-byte header plus 2 value bytes.
            if (response != null && response.Code == AUTOSEND_RESPONSE_CODE && response.TotalArgCount == 1 && response.TotalLength == 6) {
                IList<RPCArgument> argList = response.ArgumentList;
                if (argList != null && argList.Count == 1) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    // The conditions are joined with AND, so only a matching argument is accepted; the
                    // length test further down also guards the index.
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
                    autoSendValue = valueBuf [1] == 0x01 ? true : false;
                }
                retVal = new AutoSendSetting (autoSendValue);
            }
            return retVal;
        }
    }
}
