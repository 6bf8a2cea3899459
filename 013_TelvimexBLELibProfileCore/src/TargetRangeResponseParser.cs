/*
 * Turns a raw RPC command response into TargetRangeResponseData with a range mode and three target
 * ranges. The buffer must parse as a command response with exactly four arguments and a total
 * length of 30. The first argument is a 2-byte Uint16 status, and the other three are 4-byte
 * target ranges. An argument of the wrong type or length, or a failed header check, makes Parse
 * return null.
 */
using System;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class TargetRangeResponseParser : IParser
    {
        private const UInt16 ExpectedNumberOfArgs = 4;

      public IData Parse(byte[] buffer)
        {
            TargetRangeResponseData responseData = null;
            var rpcParser = new RPCParser();
            var result = rpcParser.ParseRPCData(buffer);
            // These defaults are kept when ArgumentList is null; the response then holds NA and
            // three null ranges.
            TargetRangeStatus rangeStatusValue = TargetRangeStatus.NA;
            TargetRangeData targetRangeValue = null;
            TargetRangeData beforetargetRangeValue = null;
            TargetRangeData aftertargetRangeValue = null;
            if (result != null && result.Code == RpcConstants.RpcCommandResponse &&
                result.TotalArgCount == ExpectedNumberOfArgs &&
                result.TotalLength == 30)
            {
                var list = result.ArgumentList;
                if (list != null)
                {
                    var rangeStatus = list.ElementAt(0);
                    if (!IsValidArg(rangeStatus, RpcConstants.ArgType.RpcArgTypeUinit16, 2)) return null;
                    rangeStatusValue = ParseTargetRangeStatusValue(rangeStatus);
                    var singleRange = list.ElementAt(1);
                    if (!IsValidArg(singleRange, RpcConstants.ArgType.RpcArgTypeTargetRange, 4)) return null;

                    // The low bound comes from bytes 0-1 and the high bound from bytes 2-3. Each
                    // is read by BitConverter and passed through Endian.SwapUInt16, and the same
                    // layout repeats for the before and after ranges.
                    var low = Endian.SwapUInt16(BitConverter.ToUInt16(singleRange.ArgsValue, 0));
                    var high = Endian.SwapUInt16(BitConverter.ToUInt16(singleRange.ArgsValue, 2));
                    targetRangeValue = new TargetRangeData { TargetLow = low, TargetHigh = high };

                    var beforerange = list.ElementAt(2);
                    if (!IsValidArg(beforerange, RpcConstants.ArgType.RpcArgTypeTargetRange, 4)) return null;
                    low = Endian.SwapUInt16(BitConverter.ToUInt16(beforerange.ArgsValue, 0));
                    high = Endian.SwapUInt16(BitConverter.ToUInt16(beforerange.ArgsValue, 2));
                    beforetargetRangeValue = new TargetRangeData { TargetLow = low, TargetHigh = high };


                    var afterrange = list.ElementAt(3);
                    if (!IsValidArg(afterrange, RpcConstants.ArgType.RpcArgTypeTargetRange, 4)) return null;
                    low = Endian.SwapUInt16(BitConverter.ToUInt16(afterrange.ArgsValue, 0));
                    high = Endian.SwapUInt16(BitConverter.ToUInt16(afterrange.ArgsValue, 2));
                    aftertargetRangeValue = new TargetRangeData { TargetLow = low, TargetHigh = high };
                }
                responseData = new TargetRangeResponseData
                {
                    SingleTargetRange = targetRangeValue,
                    BeforeTargetRange = beforetargetRangeValue,
                    AfterTargetRange = aftertargetRangeValue,
                    TargetRangeStatus = rangeStatusValue
                };
            }
          return responseData;
        }

        /// <summary>
        /// True only for a non-null argument whose type and declared length both match.
        /// </summary>
        private static bool IsValidArg(RPCArgument arg, int requiredArgType, int requiredArgLength)
        {
            return (arg != null && arg.ArgType == requiredArgType && arg.ArgLength == requiredArgLength);
        }

        private static TargetRangeStatus ParseTargetRangeStatusValue(RPCArgument rangeStatus)
        {
            var targetRangeStatus = TargetRangeStatus.NA;
            var data = rangeStatus.ArgsValue;
            // Combines the bytes high byte first. 00 02 gives 2 (BeforeAfterMeal), 00 01 gives 1
            // (Single) and 00 00 gives 0 (Off); anything else, such as 01 00 (256), stays NA.
            var status = ((data[0] & 0xff) << 8) | (data[1] & 0xff);
            if (status == 0)
                targetRangeStatus = TargetRangeStatus.Off;
            else if (status == 1)
                targetRangeStatus = TargetRangeStatus.Single;
            else if (status == 2)
                targetRangeStatus = TargetRangeStatus.BeforeAfterMeal;
            return targetRangeStatus;
        }
    }
}
