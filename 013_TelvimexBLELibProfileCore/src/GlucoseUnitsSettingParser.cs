/*
 * Reads the glucose unit setting from a change-unit RPC reply whose single argument is a 2-byte
 * unsigned value. The value is assembled high byte first and mapped by ParseUnits to Units.mgdL,
 * Units.mmolL or Units.NA.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class GlucoseUnitsSettingParser : IParser
    {
        /// <summary>
        /// Unit codes matched by ParseUnits; 2130 arrives as bytes 0x08, 0x52 and 4722 as 0x12,
        /// 0x72.
        /// </summary>
        protected const int mdcDimMilliGPerDl = 2130;
        protected const int mdcDimMilliMolePerL = 4722;
        private readonly int UINT_16_SIZE = 2;

        public IData Parse (byte[] buffer)
        {
            GlucoseUnitSettings glucoseUnitSettings = null;

            RPCParser rpcParser = new RPCParser ();
            RPCData rpcResponse = rpcParser.ParseRPCData (buffer);

            byte[] glucoseUnitsBytes = null;
            int glucoseUnitsVal = -1; //Invalid value
            Units glucoseUnits = Units.NA;
            if (rpcResponse != null && rpcResponse.Code == (uint)OpCode.Change_Unit_Response && rpcResponse.TotalArgCount == 1 
                && rpcResponse.TotalLength == 6) {

                IList<RPCArgument> argList = rpcResponse.ArgumentList;
                if (argList != null) {
                    RPCArgument rpcArgument = argList.ElementAt (0);
                    // A wrong type, a length other than 2 or a missing value rejects the whole
                    // reply with null. A reply in which no argument was parsed still yields a
                    // setting of NA.
                    if (rpcArgument.ArgType != RpcConstants.ArgType.RpcArgTypeUinit16 || rpcArgument.ArgLength != 2 || rpcArgument.ArgsValue == null) {
                        // either wrong argument type, length or value
                        return glucoseUnitSettings;
                    } else {
                        glucoseUnitsBytes = rpcArgument.ArgsValue;
                    }
                }

                if (glucoseUnitsBytes != null && UINT_16_SIZE == glucoseUnitsBytes.Length) {
                    // Example: bytes 0x08, 0x52 give 0x0852 = 2130, which ParseUnits maps to
                    // Units.mgdL.
                    glucoseUnitsVal = (glucoseUnitsBytes [0] & 0xFF) << 8 | glucoseUnitsBytes [1] & 0xFF;
                }

                if (glucoseUnitsVal != -1) {
                    glucoseUnits = ParseUnits (glucoseUnitsVal);
                }

                glucoseUnitSettings = new GlucoseUnitSettings ();
                glucoseUnitSettings.UnitValue = glucoseUnits;
            }
            return glucoseUnitSettings;
        }

        private static Units ParseUnits(int unitValue)
        {
            Units parsedUnit;
            switch (unitValue) {

            case mdcDimMilliGPerDl:
            parsedUnit = Units.mgdL;
            break;

            case mdcDimMilliMolePerL:
            parsedUnit = Units.mmolL;
            break;

            // Any code other than the two constants gives NA.
            default:
            parsedUnit = Units.NA;
            break;
            }
            return parsedUnit;
        }
    }
}
