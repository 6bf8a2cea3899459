/*
 * Turns an RPC object data value into an RpcMealTime, or returns null for a null buffer or when
 * reading throws. It reads seven consecutive big-endian fields with ByteUtility.GetShort and keeps
 * only the second, the sequence number, and the fourth, the meal time id.
 */
using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class RpcObjectDataParser:IParser
    {
        public IData Parse(byte[] buffer)
        {
            if (buffer == null)
            {
                return null;
            }

            try
            {
                ByteBufferReader reader = new ByteBufferReader(buffer, EndianType.BigEndian);
                int packetHeader = ByteUtility.GetShort(reader);
                int sequenceNumber = ByteUtility.GetShort(reader);
                int flag = ByteUtility.GetShort(reader);
                int mealTimeId = ByteUtility.GetShort(reader);
                int organId = ByteUtility.GetShort(reader);
                int reserved1 = ByteUtility.GetShort(reader);
                int checkSum = ByteUtility.GetShort(reader);
                // The cast does no range check, so an id outside RpcMealTimeId's named values is
                // kept as it is.
                return new RpcMealTime(sequenceNumber, (RpcMealTimeId)mealTimeId);
            }
            catch (Exception)
            {
                return null;
            }
            
        }
    }
}
