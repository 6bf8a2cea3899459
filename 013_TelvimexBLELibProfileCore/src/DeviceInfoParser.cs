/*
 * Turns the raw bytes of a device-information characteristic into an IData object. The decoder is
 * chosen by DeviceCharType, which the caller must set before calling Parse. Binary characteristics
 * are read little-endian through ByteBufferReader, sometimes mixed with direct byte indexing. The
 * text characteristics are decoded as UTF-8. Unknown types return null.
 */
using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class DeviceInfoParser : IParser
    {
        /// <summary>
        /// Selects the decoder in Parse, so it must match the characteristic whose bytes are
        /// passed.
        /// </summary>
        public DeviceChars DeviceCharType { get; set; }

        public IData Parse(byte[] buffer)
        {
            switch (DeviceCharType)
            {
                case DeviceChars.SystemID:
                    return ParserSystemID(buffer);
                case DeviceChars.RegDataCertList:
                    return ParseRegCertificationDataList(buffer);
                case DeviceChars.PnpId:
                    return ParsePnpId(buffer);
                case DeviceChars.ManufacturerName:
                case DeviceChars.ModelNumber:
                case DeviceChars.SerialNumber:
                case DeviceChars.HardwareRevision:
                case DeviceChars.FirmwareRevision:
                case DeviceChars.SoftwareRevision:
                    return ParseStringData(buffer);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads a 32-bit manufacturer identifier, then 32 more bits and keeps only the low 24 as
        /// the organizational identifier. For example, 0x12345678 masked with 0xFFFFFF gives
        /// 0x345678. A null buffer returns null.
        /// </summary>
        public IData ParserSystemID (byte[] buffer) {
            ByteBufferReader reader = new ByteBufferReader (buffer, EndianType.LittleEndian);
            SystemID data = null;
            if (buffer != null) {
                int manufactureID;
                reader.ToInt32 (out manufactureID);

                int oui;
                reader.ToInt32 (out oui);
                int oui1 = 0xFFFFFF & oui;

                data = new SystemID ();
                data.ManufactureIdentifier = manufactureID;
                data.OrgUniqueIdentifier = oui1;
            }
            return data;
        }

        /// <summary>
        /// Byte 0 is taken directly as the vendor ID source. The reader then skips that byte so the
        /// three 16-bit reads come from offsets 1–2 (vendor), 3–4 (product) and 5–6 (version). A
        /// null or empty buffer returns null.
        /// </summary>
        public IData ParsePnpId (byte[] buffer) {
            ByteBufferReader reader = new ByteBufferReader (buffer, EndianType.LittleEndian);
            PnpID data = null;
            if (buffer != null && buffer.Length > 0) {
                // Assigning the byte to Int16 widens it, so values 128–255 stay positive.
                Int16 vendorIdSource = buffer[0];
                byte skipped;
                reader.GetByte (out skipped);
                Int16 vendorId;
                reader.ToInt16 (out vendorId);
                Int16 productId;
                reader.ToInt16 (out productId);
                Int16 prodVersion;
                reader.ToInt16 (out prodVersion);

                data = new PnpID ();
                data.VendorIdSource = vendorIdSource;
                data.VendorId = vendorId;
                data.ProductId = productId;
                data.ProdVersion = prodVersion;
            }
            return data;
        }

        /// <summary>
        /// Requires at least 10 bytes, because offsets 8 and 9 are indexed directly. The reader
        /// walks 16-bit words from offset 0: count at 0–1, length at 2–3, then the words at 4–5 and
        /// 8–9 are consumed as skipped because their single bytes were already taken by index.
        /// Structure length is at 6–7, and the later fields follow two bytes each from offset 10.
        /// </summary>
        public IData ParseRegCertificationDataList(byte[] buffer) {
            ByteBufferReader reader = new ByteBufferReader (buffer, EndianType.LittleEndian);
            RegCertificationDataList data = null;
            if (buffer != null && buffer.Length > 9) {

                Int16 count;
                reader.ToInt16 (out count);
                Int16 length;
                reader.ToInt16 (out length);
                Int16 authorizationBody = buffer[4];
                Int16 authorizationBodyStructureType = buffer[5];
                Int16 skipped;
                reader.ToInt16 (out skipped);
                Int16 authorizationBodyStructureLength;
                reader.ToInt16 (out authorizationBodyStructureLength);
                Int16 majorIGVersion = buffer[8];
                Int16 minorIGVersion = buffer[9];
                reader.ToInt16 (out skipped);
                Int16 countCdcl;
                reader.ToInt16 (out countCdcl);
                Int16 lengthCdcl;
                reader.ToInt16 (out lengthCdcl);
                Int16 certifiedDeviceClassEntry;
                reader.ToInt16 (out certifiedDeviceClassEntry);
                Int16 continuaRegulatoryStructure;
                reader.ToInt16 (out continuaRegulatoryStructure);
                Int16 structureLength;
                reader.ToInt16 (out structureLength);
                Int16 regulationBitFieldType;
                reader.ToInt16 (out regulationBitFieldType);

                data = new RegCertificationDataList ();
                data.Count = count;
                data.Length = length;
                data.AuthorizationBody = authorizationBody;
                data.AuthorizationBodyStructureType = authorizationBodyStructureType;
                data.AuthorizationBodyStructureLength = authorizationBodyStructureLength;
                data.MajorIGVersion = majorIGVersion;
                data.MinorIGVersion = minorIGVersion;
                data.CountCdcl = countCdcl;
                data.LengthCdcl = lengthCdcl;
                data.CertifiedDeviceClassEntry = certifiedDeviceClassEntry;
                data.ContinuaRegulatoryStructure = continuaRegulatoryStructure;
                data.StructureLength = structureLength;
                data.RegulationBitFieldType = regulationBitFieldType;
            }
            return data;
        }

        /// <summary>
        /// Decodes the whole buffer as UTF-8. A null buffer still returns a StringData wrapping
        /// null, not a null result.
        /// </summary>
        public IData ParseStringData (byte[] buffer) {
            string temp = null;
            if (buffer != null) {
                temp = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }

            return new StringData (temp);
        }
    }
}
