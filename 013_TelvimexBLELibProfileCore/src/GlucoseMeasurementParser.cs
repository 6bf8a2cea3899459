using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Decodes a glucose measurement record. Any parse failure returns null.
    /// </summary>
    public class GlucoseMeasurementParser : IParser
    {
        private const byte TimeOffsetPresent = 0x01;
        private const byte ConcentrationPresent = 0x02;
        private const byte UnitsMolPerL = 0x04;
        private const byte SensorStatusPresent = 0x08;
        private const byte ContextInfoFollows = 0x10;

        public virtual string GetName ()
        {
            return "Glucose Measurement";
        }

        /// <summary>
        /// Layout: flag byte, sequence number, base time (year as 16 bits, then month, day, hour,
        /// minute, second), then the time offset in minutes, the concentration (SFLOAT) with the
        /// type and sample-location byte, and the sensor status, each gated by a flag bit.
        /// </summary>
        public virtual IData Parse (byte[] buffer)
        {
            if (buffer == null) {
                return null;
            }
            LogUtilities.ILog<GlucoseMeasurementParser> ("Glucose measurement byte stream = " + ByteUtility.GetHexString (buffer, 0, buffer.Length));

            try {
                var reader = new ByteBufferReader (buffer, EndianType.LittleEndian);
                var measurement = new GlucoseMeasurement ();

                byte flags = ReadByte (reader);
                measurement.SetSequenceNumber (ByteUtility.GetShort (reader));

                int year = ByteUtility.GetShort (reader);
                byte month = ReadByte (reader);
                byte day = ReadByte (reader);
                byte hour = ReadByte (reader);
                byte minute = ReadByte (reader);
                byte second = ReadByte (reader);
                measurement.SetBaseTime (new DateTimeWrapper (year, month, day, hour, minute, second));

                if ((flags & TimeOffsetPresent) != 0) {
                    short offset;
                    if (!reader.ToInt16 (out offset)) {
                        return null;
                    }
                    measurement.SetTimeOffset (offset);
                }

                measurement.SetUnits (GlucoseMeasurement.GlucoseUnits.Invalid);
                if ((flags & ConcentrationPresent) != 0) {
                    byte[] concentration;
                    if (!reader.GetBytes ((int)ByteUtility.GetSizeofSfloat (), out concentration)) {
                        return null;
                    }
                    measurement.SetGlucoseConcentration (ByteUtility.GetSfloat (concentration [0], concentration [1]));
                    measurement.SetUnits ((flags & UnitsMolPerL) != 0 ? GlucoseMeasurement.GlucoseUnits.MolPerL : GlucoseMeasurement.GlucoseUnits.KgPerL);

                    // Low nibble is the type, high nibble the sample location.
                    byte typeLocation = ReadByte (reader);
                    measurement.SetMeasurementType ((GlucoseMeasurement.MeasurementType)ByteUtility.GetLeastSignificantNibble (typeLocation));
                    measurement.SetSampleLocation ((GlucoseMeasurement.SampleLocation)ByteUtility.GetMostSignificantNibble (typeLocation));
                }

                if ((flags & SensorStatusPresent) != 0) {
                    measurement.SetSensorStatusAnnunciation (ByteUtility.GetShort (reader));
                }

                measurement.SetContexInfoFlow ((flags & ContextInfoFollows) != 0);

                // A record with bytes left over is not a valid measurement.
                if (reader.BytesRemaining () == 0) {
                    return measurement;
                }
            } catch (Exception e) {
                LogUtilities.ELog<GlucoseMeasurementParser> ("Failed to parse buffer", e);
            }
            return null;
        }

        private static byte ReadByte (ByteBufferReader reader)
        {
            byte value;
            if (!reader.GetByte (out value)) {
                throw new IndexOutOfRangeException ("No byte left in the buffer");
            }
            return value;
        }
    }
}
