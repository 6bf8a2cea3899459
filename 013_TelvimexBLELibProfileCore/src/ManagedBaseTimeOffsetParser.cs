/*
 * Parses an RPC command response carrying time management settings into a
 * ManagedBaseTimeOffsetSettingsResponse. Parse requires the command-response code, exactly four
 * arguments and a total length of 32. It then checks the arguments in fixed order: an 8-byte
 * absolute timestamp, a 4-byte Int32 customer offset, a 2-byte status of argument type 26 and a
 * 2-byte Uinit16 time source. A mismatch in any argument or in the header returns null. The public
 * get helpers each convert one argument, reading numbers little-endian and falling back to a
 * default when the argument is missing or has another length.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class ManagedBaseTimeOffsetParser:IParser
	{
		/// <summary>
		/// Both the declared type code and the declared length must match; a null argument fails.
		/// </summary>
		private static bool IsValidArg(RPCArgument arg, int requiredArgType, int requiredArgLength)
		{
		  	return (arg != null && arg.ArgType == requiredArgType && arg.ArgLength == requiredArgLength);
		}
		public IData Parse (byte[] buffer)
		{
			ManagedBaseTimeOffsetSettingsResponse managedBaseOffsetResponse = null;
			var rpcParser = new RPCParser ();
			var rpcData = rpcParser.ParseRPCData (buffer);
			
			if(rpcData != null)
			{
			  	IList<RPCArgument> argList;
				RPCArgument statusArgument = null,
			  				customerOffsetTimeArgument = null,
			  				managedBastOffsetTimeArgument = null,
			  				timeSourceArgument=null;
			  
				if (rpcData.Code == RpcConstants.RpcCommandResponse &&
			    	rpcData.TotalArgCount == 4 &&
			    	rpcData.TotalLength == 32)
			  	{
					argList = rpcData.ArgumentList;
					if (argList != null) 
					{
					  
						// Arguments are taken by position, so their order is part of the format.
						managedBastOffsetTimeArgument = argList.ElementAt (0);
						  
						if (!IsValidArg (managedBastOffsetTimeArgument, RpcConstants.ArgType.MdcAttrTimeStampAbs, 8))
							return null;
						
						customerOffsetTimeArgument= argList.ElementAt(1);
						if (!IsValidArg (customerOffsetTimeArgument, RpcConstants.ArgType.RpcArgTypeInt32, 4))
							return null;
						 
						statusArgument = argList.ElementAt (2);
						if (!IsValidArg (statusArgument, 26, 2))
							return null;
						
						timeSourceArgument = argList.ElementAt(3);
						if (!IsValidArg (timeSourceArgument, RpcConstants.ArgType.RpcArgTypeUinit16, 2))
							return null;
					  }
					// Built even when ArgumentList is null; the helpers then return their defaults
					// of -1, -1, null bytes and 0.
					managedBaseOffsetResponse = new ManagedBaseTimeOffsetSettingsResponse();
					ManagedBaseTimeOffsetSettings baseOffsetSettings = new ManagedBaseTimeOffsetSettings();
					managedBaseOffsetResponse.Status = new TimeManagementStatus (getTimeManagementStatus (statusArgument));
					managedBaseOffsetResponse.CustomerOffset = getTimeOffsetInMins (customerOffsetTimeArgument);
					// The 8 timestamp bytes are handed over undecoded;
					// updateManagedBaseOffsetTimeData interprets them.
					managedBaseOffsetResponse.ManagedBaseTimeOffsetSetting = baseOffsetSettings.updateManagedBaseOffsetTimeData (getManagedBaseTimeOffsetBytes (managedBastOffsetTimeArgument));
					managedBaseOffsetResponse.TimeSourceEnumerationValue = getTimeManagementEnumeration (timeSourceArgument);
				}
			}
			return managedBaseOffsetResponse;
		}

		public byte[] getManagedBaseTimeOffsetBytes(RPCArgument firstArgBaseTime)
		{
			byte[] managedBaseTimeOffsetBytes=null;
		  	// Yields the argument's ArgsValue for an 8-byte argument, or null when the argument is
		  	// missing or has another length.
		  	if (firstArgBaseTime!=null && firstArgBaseTime.ArgLength== 8)
		  	{		
				managedBaseTimeOffsetBytes=firstArgBaseTime.ArgsValue;
			}
			return managedBaseTimeOffsetBytes;
		}

		public int getTimeOffsetInMins(RPCArgument secArgOffset)
		{
			// Returns -1 for a missing or non-4-byte argument; otherwise bytes 3C 00 00 00 read
			// little-endian give 60.
			int timeOffVal = -1;
			if(secArgOffset!=null && secArgOffset.ArgLength==4)
			{
				var managedTimeOffByteBufferReader = new ByteBufferReader (secArgOffset.ArgsValue, EndianType.LittleEndian);
				if(managedTimeOffByteBufferReader!=null)
                    managedTimeOffByteBufferReader.ToInt32(out timeOffVal);
			  
			}
			return timeOffVal;
		}

		public short getTimeManagementStatus(RPCArgument statusArg)
		{
		    // Returns -1 when the argument is missing or not 2 bytes; bytes 01 00 give 1.
		    short tmStatusVal = -1;
			if(statusArg!=null && statusArg.ArgLength==2)
			{
				var timeMgtStatusByteBufferReader = new ByteBufferReader (statusArg.ArgsValue, EndianType.LittleEndian);
				if(timeMgtStatusByteBufferReader!=null)                    
                    timeMgtStatusByteBufferReader.ToInt16(out tmStatusVal);

			}
		  
			return tmStatusVal;
		}

		public short getTimeManagementEnumeration(RPCArgument srcEnumerationArg)
		{
		  	// Defaults to 0 rather than -1 when the argument is missing or not 2 bytes.
		  	short srcEnumerationVal = 0;
			if(srcEnumerationArg!=null && srcEnumerationArg.ArgLength==2)
			{
				var srcEnumerationByteBuffeReader = new ByteBufferReader (srcEnumerationArg.ArgsValue, EndianType.LittleEndian);
				if(srcEnumerationByteBuffeReader!=null)
                    srcEnumerationByteBuffeReader.ToInt16(out srcEnumerationVal);
			  
			}
			return srcEnumerationVal;
		}
	}
}
