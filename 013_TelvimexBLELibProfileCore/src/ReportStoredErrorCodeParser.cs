/*
 * Decodes a stored-error record from a raw 14-byte buffer, read directly rather than through
 * RPCParser and with no CRC check. The layout is two header bytes that must both be 0x01, then six
 * single bytes for year, month, day, hour, minute and second. Three little-endian 16-bit values
 * follow: the detailed error code, the error category, and a count that is read but not kept.
 */
using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class ReportStoredErrorCodeParser : IParser
    {		
        static readonly Type TAG = typeof (ReportStoredErrorCodeParser);
        private const int MAX_BUFFER_SIZE = 14;

        public IData Parse (byte[] buffer)
        {
            IData data = null;

            // The buffer must not be null, since its Length is read first. Any other length is
            // logged and gives null.
            if (buffer.Length == MAX_BUFFER_SIZE) {
                ByteBufferReader reader = new ByteBufferReader (buffer, EndianType.LittleEndian);
                byte Response_High;
                reader.GetByte(out Response_High);
                byte Response_Low;
                reader.GetByte(out Response_Low);

                // A header other than 0x01, 0x01 gives null without a log entry.
                if((Response_High == 0x01) && (Response_Low == 0x01))
                {
                    byte year;
                    reader.GetByte(out year);

                    byte month;
                    reader.GetByte(out month);

                    byte day;
                    reader.GetByte(out day);

                    byte hour;
                    reader.GetByte(out hour);

                    byte minute;
                    reader.GetByte(out minute);

                    byte second;
                    reader.GetByte(out second);

                    UInt16 detailedErrorCodeValue;
                    reader.ToUInt16(out detailedErrorCodeValue);

                    UInt16 errorCategoryValue;
                    reader.ToUInt16(out errorCategoryValue);

                    UInt16 resultLeftToRead;
                    reader.ToUInt16(out resultLeftToRead);

                    data = new StoredErrorRecord (year, month, day, hour, minute, second, 
                                                                        detailedErrorCodeValue, errorCategoryValue);
                }
            } else {
                LogUtilities.WLog (TAG, "Invaid buffer received");
            }
            return data;
        }

    }
}
