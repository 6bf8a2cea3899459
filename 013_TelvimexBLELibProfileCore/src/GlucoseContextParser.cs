/*
 * Decodes a Glucose Measurement Context payload into a GlucoseMeasurementContext. A flag byte and
 * a 16-bit sequence number are always read first. After that, each optional field is read only
 * when its flag bit is set, and the checks run in the same order as the fields sit in the byte
 * stream. A result is returned only when every byte has been consumed. A null input, leftover
 * bytes or a read exception all give null.
 */
using System.Text;
using System;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    public class GlucoseContextParser : IParser
    {
        #region IParser implementation
        public virtual string GetName ()
        {
            return "Glucose Measurement Context";
        }

        private static IData ParseBuffer(byte[] buffer)
        {
            byte flagByte;
            GlucoseMeasurementContext context = null;
            if (buffer != null) {
                // Logs the whole payload as hex before parsing, so even failed parses leave a
                // trace.
                LogUtilities.ILog<GlucoseContextParser>( "Glucose measurement context byte stream = " + ByteUtility.GetHexString( buffer, 0, buffer.Length ) );

                try {

                    ByteBufferReader byteBuffer = new ByteBufferReader( buffer, EndianType.LittleEndian );
                    context = new GlucoseMeasurementContext();

                    // The flag byte and sequence number are mandatory and fixed in position, so
                    // these reads must come before any optional field.
                    flagByte = ExtractFlagByte (byteBuffer);

                    context.SetSequenceNo ( ExtractSequenceNumber (byteBuffer) );

                    // Bit 0x80 is tested first even though it is the highest bit, because its
                    // extended-flags byte comes directly after the sequence number. The call order
                    // follows the byte layout, not the bit order.
                    if ( IsExtendedFlagPresent(flagByte) ) {
                        byte ext;
                        byteBuffer.GetByte (out ext);

                        context.SetExtendedFlags ( ext );
                    }

                    // Bit 0x01 means one carbohydrate ID byte followed by a two-byte SFLOAT. The
                    // ID must be read first.
                    if ( IsCarbohydratesPresent (flagByte) ) {
                        UpdateCarbohydrateID(byteBuffer, context);
                        UpdateCarbohydrates(byteBuffer, context);
                    }

                    if ( IsMealPresent (flagByte) ) {
                        byte meal;
                        byteBuffer.GetByte (out meal);
                        context.SetMeal( (GlucoseMeasurementContext.Meal)meal );
                    }

                    if ( IsTesterHealthPresent (flagByte) ) {
                        UpdateTesterAndHeathInfo(byteBuffer, context);
                    }

                    if (IsExerciseInfoPresent (flagByte)) {
                        UpdateExerciseInfo (byteBuffer, context);
                    }

                    if ( IsMedicationInfoPresent (flagByte) ) {
                        UpdateMedicationID (byteBuffer, context) ;
                        UpdateMedicationValue (byteBuffer, context);
                        // Consumes no bytes; it only reads the unit bit of the flag byte. It must
                        // not be moved into the byte-reading sequence.
                        UpdateMedicationUnits (flagByte, context);
                    }

                    if( IsHbA1cPresent (flagByte) ) {
                        UpdateHbA1cValue(byteBuffer, context);
                    }

                    // Rejects payloads with unread trailing bytes. Example: flags 0x02 (meal only)
                    // need 1 + 2 + 1 = 4 bytes, so a 5-byte buffer returns null.
                    if (byteBuffer.Position() == byteBuffer.Length() ) {
                        return context;
                    }
                } catch( Exception e )  {

                    // A payload shorter than its flags require ends up here, and the method then
                    // falls through to return null.
                    LogUtilities.ELog<GlucoseContextParser>("Failed to parse buffer", e);
                }
            }
            return null;
        }

        private static void UpdateHbA1cValue (ByteBufferReader byteBuffer, GlucoseMeasurementContext context)
        {
            byte[] array;
            byteBuffer.GetBytes ((int)ByteUtility.GetSizeofSfloat (), out array);

            // Reads SFLOAT-sized bytes and converts the first two into a float HbA1c value.
            context.SetHbA1c( (float) ByteUtility.GetSfloat (array[0], array[1]) );
        }

        private static bool IsHbA1cPresent(byte flagByte) {
            const byte mask = 64; //0x40
            return (flagByte & mask) != 0;
        }

        private static void UpdateMedicationValue (ByteBufferReader byteBuffer, GlucoseMeasurementContext context)
        {
            byte[] array;
            byteBuffer.GetBytes ((int)ByteUtility.GetSizeofSfloat (), out array);

            context.SetMedication(  (float) ByteUtility.GetSfloat (array[0], array[1]) );
        }

        private static void UpdateMedicationUnits(byte flagByte, GlucoseMeasurementContext context)
        {
            // Bit 0x20 clear selects kilograms and bit 0x20 set selects liters. The initial
            // Kilograms value is always replaced by one of the two branches.
            const byte value = 32;  //Indicates kg or Liters
            var dat = GlucoseMeasurementContext.MedicationValueUnits.Kilograms;

            if ((flagByte & value) == 0) {
                dat = GlucoseMeasurementContext.MedicationValueUnits.Kilograms;
            } else {
                dat = GlucoseMeasurementContext.MedicationValueUnits.Liters;
            }

            context.SetMedicationValueUnits (dat);
        }

        private static bool IsMedicationInfoPresent(byte flagByte) {
            const byte mask = 16;	//0b00010000
            return (flagByte & mask) != 0;
        }

        private static void UpdateExerciseInfo (ByteBufferReader byteBuffer, GlucoseMeasurementContext context)
        {
            // Exercise info takes 3 bytes: a 16-bit duration, then a single intensity byte.
            int dat = ByteUtility.GetShort (byteBuffer);
            context.SetExerciseDuration ( new GlucoseMeasurementContext.ExerciseDuration(dat) );

            byte intensity;
            byteBuffer.GetByte (out intensity);
            context.SetExerciseIntensity ( intensity );
        }

        private static bool IsExerciseInfoPresent(byte flagByte) {
            const byte mask = 8; //0b00001000
            return (flagByte & mask) != 0;
        }

        private static void UpdateTesterAndHeathInfo(ByteBufferReader byteBuffer, GlucoseMeasurementContext context)
        {
            byte testHeath;
            byteBuffer.GetByte (out testHeath);
            // The round trip through sbyte and back to byte keeps the same bit pattern. Tester is
            // taken from the low nibble and health from the high nibble of that one byte.
            var testHealthSByte = (sbyte)testHeath;

            context.SetTester ( (GlucoseMeasurementContext.Tester) ByteUtility.GetLeastSignificantNibble( (byte) testHealthSByte ) );

            context.SetHealth ( (GlucoseMeasurementContext.Health)ByteUtility.GetMostSignificantNibble ( (byte)testHealthSByte ) );
        }

        private static bool IsTesterHealthPresent(byte flagByte) {
            const byte mask = 4; //0b00000100
            return (flagByte & mask) != 0;
        }

        private static bool IsMealPresent(byte flagByte) {
            const byte mask = 2; //0x02
            return (flagByte & mask) != 0;
        }

        private static bool IsCarbohydratesPresent(byte flagByte) {
            const byte mask = 1;
            return (flagByte & mask) != 0;
        }

        private static bool IsExtendedFlagPresent (byte flagByte)
        {
            const byte mask = 128;
            return (flagByte & mask) != 0;
        }

        private static void UpdateMedicationID (ByteBufferReader byteBuffer, GlucoseMeasurementContext context)
        {
            byte medicationID;
            byteBuffer.GetByte (out medicationID);
            context.SetMedicationID( (GlucoseMeasurementContext.MedicationID)medicationID );
        }

        private static void UpdateCarbohydrates(ByteBufferReader byteBuffer, GlucoseMeasurementContext context) {

            byte[] carbArr;
            byteBuffer.GetBytes ((int)ByteUtility.GetSizeofSfloat (), out carbArr);

            context.SetCarbohydrate (ByteUtility.GetSfloat (carbArr [0], carbArr [1]));
        }

        private static void UpdateCarbohydrateID(ByteBufferReader byteBuffer, GlucoseMeasurementContext context) {
            byte carbID;
            byteBuffer.GetByte (out carbID);

            context.SetCarbohydrateID ((GlucoseMeasurementContext.CarbohydrateID)carbID);
        }

        private static int ExtractSequenceNumber (ByteBufferReader byteBuffer)
        {
            // The 16-bit value is returned as int, so the sequence-number comparisons in callers
            // use int.
            return ByteUtility.GetShort (byteBuffer);
        }

        private static byte ExtractFlagByte (ByteBufferReader byteBuffer)
        {
            byte flag;
            byteBuffer.GetByte (out flag);
            return flag;
        }

        /// <summary>
        /// Public entry point. It is virtual so a subclass can replace the decoding, and it returns
        /// null whenever ParseBuffer rejects the input.
        /// </summary>
        public virtual IData Parse (byte[] buffer)
        {

            return ParseBuffer (buffer);
        }
        #endregion
    }
}
