using System;
using System.Collections.Generic;
using System.Text;
using Android.Bluetooth;
using Android.Runtime;
using Java.Nio;
using Java.Util;

namespace Telvimex.BLELib.Gatt.Droid
{
	/// <summary>
	/// NOTE this class is a C# port of the Java Parser from https://android.googlesource.com/platform/frameworks/base/+/master/core/java/android/bluetooth/le.
	/// </summary>
	public static class ScanRecordParser
	{
		// The following data type values are assigned by Bluetooth SIG. For more details refer to Bluetooth 4.1 specification, Volume 3, Part C, Appendix A
		private const int DATA_TYPE_FLAGS = 0x01;
		private const int DATA_TYPE_SERVICE_UUIDS_16_BIT_PARTIAL = 0x02;
		private const int DATA_TYPE_SERVICE_UUIDS_16_BIT_COMPLETE = 0x03;
		private const int DATA_TYPE_SERVICE_UUIDS_32_BIT_PARTIAL = 0x04;
		private const int DATA_TYPE_SERVICE_UUIDS_32_BIT_COMPLETE = 0x05;
		private const int DATA_TYPE_SERVICE_UUIDS_128_BIT_PARTIAL = 0x06;
		private const int DATA_TYPE_SERVICE_UUIDS_128_BIT_COMPLETE = 0x07;
		private const int DATA_TYPE_LOCAL_NAME_SHORT = 0x08;
		private const int DATA_TYPE_LOCAL_NAME_COMPLETE = 0x09;
		private const int DATA_TYPE_TX_POWER_LEVEL = 0x0A;
		private const int DATA_TYPE_SERVICE_DATA = 0x16;
		private const int DATA_TYPE_MANUFACTURER_SPECIFIC_DATA = 0xFF;

		private const int UUID_BYTES_16_BIT = 2;
		private const int UUID_BYTES_32_BIT = 4;
		private const int UUID_BYTES_128_BIT = 16;

		private const String BASE_UUID = "00000000-0000-1000-8000-00805F9B34FB";

		/// <summary>
		/// Parse scan record bytes to ScanRecord object using {@link ScanRecordParser}.
		/// <para>
		/// The format is defined in Bluetooth 4.1 specification, Volume 3, Part C, Section 11 and 18.
		/// </para>
		/// <para>
		/// All numerical multi-byte entities and values shall use little-endian &lt;&lt;&lt; {@hide} byte order.
		/// </para>
		/// </summary>
		/// <param name="scanRecord">The scan record of Bluetooth LE advertisement and/or scan response.
		/// @hide &gt;&gt;&gt;</param>
		public static ScanRecord ParseFromBytes(byte[] scanRecord)
		{
			// A null input gives a null record, not an empty one.
			if (scanRecord == null)
			{
				return null;
			}

			int currentPos = 0;
			// -1 marks that no flags structure was found; Int32.MinValue below does the same for
			// transmit power.
			int advertiseFlag = -1;

			List<Guid> serviceUuids = new List<Guid>();
			string deviceName = null;
			int txPowerLevel = Int32.MinValue;

			Dictionary<int, byte[]> manufacturerData = new Dictionary<int, byte[]>();
			Dictionary<Guid, byte[]> serviceData = new Dictionary<Guid, byte[]>();


			try
			{
				// Each structure is one length byte, one type byte, then length minus one data
				// bytes.
				while (currentPos < scanRecord.Length)
				{
					// length is unsigned int.
					int length = scanRecord[currentPos++] & 0xFF;

					// A zero length ends the record, so any zero padding after it is never read.
					if (length == 0)
					{
						break;
					}

					// Note the length includes the length of the field type itself.
					int dataLength = length - 1;

					// fieldType is unsigned int.
					int fieldType = scanRecord[currentPos++] & 0xFF;

					// Here currentPos points at the first data byte of the structure.
					switch (fieldType)
					{
						case DATA_TYPE_FLAGS:
							advertiseFlag = scanRecord[currentPos] & 0xFF;
							break;

						case DATA_TYPE_SERVICE_UUIDS_16_BIT_PARTIAL:
						case DATA_TYPE_SERVICE_UUIDS_16_BIT_COMPLETE:
							ParseServiceUuid(scanRecord, currentPos, dataLength, UUID_BYTES_16_BIT, serviceUuids);
							break;

						case DATA_TYPE_SERVICE_UUIDS_32_BIT_PARTIAL:
						case DATA_TYPE_SERVICE_UUIDS_32_BIT_COMPLETE:
							ParseServiceUuid(scanRecord, currentPos, dataLength, UUID_BYTES_32_BIT, serviceUuids);
							break;

						case DATA_TYPE_SERVICE_UUIDS_128_BIT_PARTIAL:
						case DATA_TYPE_SERVICE_UUIDS_128_BIT_COMPLETE:
							ParseServiceUuid(scanRecord, currentPos, dataLength, UUID_BYTES_128_BIT, serviceUuids);
							break;

						case DATA_TYPE_LOCAL_NAME_SHORT:
						case DATA_TYPE_LOCAL_NAME_COMPLETE:
							deviceName = Encoding.Default.GetString(ExtractBytes(scanRecord, currentPos, dataLength));
							break;

						case DATA_TYPE_TX_POWER_LEVEL:
							// tx power level is a signed value in dBm.
							txPowerLevel = (sbyte)scanRecord[currentPos];
							break;

						case DATA_TYPE_SERVICE_DATA:
							// The first two bytes of the service data are service data UUID in little
							// endian. The rest bytes are service data.
							Guid serviceDataUuid = ParseUuidFrom(ExtractBytes(scanRecord, currentPos, UUID_BYTES_16_BIT));
							byte[] serviceDataArray = ExtractBytes(scanRecord, currentPos + UUID_BYTES_16_BIT, dataLength - UUID_BYTES_16_BIT);

							// Add throws on a repeated UUID, so the whole packet falls to the
							// catch below.
							serviceData.Add(serviceDataUuid, serviceDataArray);
							break;

						case DATA_TYPE_MANUFACTURER_SPECIFIC_DATA:
							// The first two bytes of the manufacturer specific data are
							// manufacturer ids in little endian.
							int manufacturerId = ((scanRecord[currentPos + 1] & 0xFF) << 8) + (scanRecord[currentPos] & 0xFF);

							byte[] manufacturerDataBytes = ExtractBytes(scanRecord, currentPos + 2, dataLength - 2);

							// A repeated manufacturer id also throws and ends in the catch below.
							manufacturerData.Add(manufacturerId, manufacturerDataBytes);
							break;

						default:
							// Just ignore, we don't handle such data type.
							break;
					}

					// Advancing by the declared length also skips ignored types, whatever the case
					// read.
					currentPos += dataLength;
				}

				// Callers get null, not an empty list, when no service UUIDs were advertised.
				if (serviceUuids.Count == 0)
				{
					serviceUuids = null;
				}

				return new ScanRecord(serviceUuids, manufacturerData, serviceData, advertiseFlag, txPowerLevel,
					deviceName, scanRecord, -1,null, null);
			}
			catch (Exception e)
			{

				// Reads past the end and repeated keys both land here, leaving only the raw bytes
				// in the result.
				Console.WriteLine("unable to parse scan record: " + scanRecord);
				Console.WriteLine("unable to parse scan record: " + e.StackTrace);
				// As the record is invalid, ignore all the parsed results for this packet
				// and return an empty record with raw scanRecord bytes in results
				return new ScanRecord(null, null, null, -1, Int32.MinValue, null, scanRecord, -1,null, null);
			}
		}

		/// <summary>
		/// Parse service UUIDs.
		/// </summary>
		private static int ParseServiceUuid(Array scanRecord, int currentPos, int dataLength, int uuidLength,
			ICollection<Guid> serviceUuids)
		{
			// One UUID is read per uuidLength bytes until the declared data is used up.
			while (dataLength > 0)
			{
				var uuid = ParseUuidFrom(ExtractBytes(scanRecord, currentPos, uuidLength));
				serviceUuids.Add(uuid);
				dataLength -= uuidLength;
				currentPos += uuidLength;
			}
			return currentPos;
		}

		private static byte[] ExtractBytes(Array scanRecord, int start, int length)
		{
			// A negative length or a range past the array end throws, which ParseFromBytes
			// catches.
			byte[] bytes = new byte[length];
			Array.Copy(scanRecord, start, bytes, 0, length);
			return bytes;
		}

		private static Guid ParseUuidFrom(byte[] uuidBytes)
		{
			if (uuidBytes == null)
			{
				throw new ArgumentException("uuidBytes cannot be null");
			}

			int length = uuidBytes.Length;

			// Only 2, 4 or 16 bytes form a UUID; any other length throws.
			if (length != UUID_BYTES_16_BIT && length != UUID_BYTES_32_BIT && length != UUID_BYTES_128_BIT)
			{
				throw new ArgumentException("uuidBytes length invalid - " + length);
			}

			long mostSignificantBit, leastSignificantBit;

			// Construct a 128 bit UUID.
			if (length == UUID_BYTES_128_BIT)
			{
				// The bytes are little-endian, so bytes 8 to 15 hold the high half.
				ByteBuffer buf = ByteBuffer.Wrap(uuidBytes).Order(ByteOrder.LittleEndian);
				long msb = buf.GetLong(8);
				long lsb = buf.GetLong(0);

				// Going through the Java UUID string keeps the text form in Java's field order.
				return new Guid(new Java.Util.UUID(msb, lsb).ToString());
			}

			// For UUIDs that are 16 bits or 32 bits, we need to get its 32 bit value
			// construct the full 128 bit UUID by replacing the first 2 or 4 bytes in
			// the base UUID with these bytes.
			if (length == UUID_BYTES_16_BIT)
			{
				// Example: bytes 0x0D 0x18 give 0x180D.
				mostSignificantBit = (uuidBytes[0] & 0xFF);
				mostSignificantBit += (uuidBytes[1] & 0xFF) << 8;
			}
			else
			{
				mostSignificantBit = (uuidBytes[0] & 0xFF);
				mostSignificantBit += (uuidBytes[1] & 0xFF) << 8;
				mostSignificantBit += (uuidBytes[2] & 0xFF) << 16;
				mostSignificantBit += (uuidBytes[3] & 0xFF) << 24;
			}

			// The short value fills the top 32 bits: 0x180D gives
			// 0000180D-0000-1000-8000-00805F9B34FB.
			mostSignificantBit = UUID.FromString(BASE_UUID).MostSignificantBits + (mostSignificantBit << 32);

			leastSignificantBit = UUID.FromString(BASE_UUID).LeastSignificantBits;

			return new Guid(new Java.Util.UUID(mostSignificantBit, leastSignificantBit).ToString());
		}
	}
}
