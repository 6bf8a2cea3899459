/*
 * Converts stored values into nullable values and Java-side objects, in three groups: plain text
 * and numbers, Java-serialized bytes, and strings that go through the encrypter first. Every
 * serialized value passes through ReadSerialized and is then checked with as or ListOf, so a
 * stream of the wrong type also gives null. Every encrypted value first goes to Decrypt on the one
 * Encrypter given to the constructor, then is parsed or looked up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GregorianCalendar = Java.Util.GregorianCalendar;

namespace Com.Telvimex.Peers
{
    /// <summary>
    /// Java side of com.telvimex.bluenileupgraderandroidcomponent.Deserializer: turns the values
    /// read from the previous app's database and preferences into its Java objects. A missing
    /// value, and one that does not parse (or decrypt), gives null.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/Deserializer")]
    public sealed class Deserializer
    {
        /// <summary>
        /// Set only in the constructor and used by every encrypted method; a null encrypter is not
        /// checked here and surfaces on the first encrypted read.
        /// </summary>
        private readonly Encrypter _encrypter;

        public Deserializer(Encrypter encrypter)
        {
            _encrypter = encrypter;
        }

        // ---- plain values ----

        /// <summary>Java's Boolean.parseBoolean, except that text other than true or false gives null.</summary>
        public bool? DeserializeBoolean(string value)
        {
            if (value == null)
            {
                return null;
            }

            // Case is ignored, so TRUE parses; spaces are not trimmed, so a value with a leading
            // space gives null.
            if (value.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return value.Equals("false", StringComparison.OrdinalIgnoreCase) ? false : (bool?)null;
        }

        /// <summary>The milliseconds since 1970 (UTC) as a calendar in the device's zone.</summary>
        public GregorianCalendar DeserializeCalendar(long? millis)
        {
            if (millis == null)
            {
                return null;
            }

            // Only the instant is stored, so the same millis can show a different local date on a
            // device in another zone.
            return new GregorianCalendar { TimeInMillis = millis.Value };
        }

        public int? DeserializeInt(string value)
        {
            // AllowLeadingSign with the invariant culture: -12 and +12 parse, while 12.0, 1,000, a
            // leading space, null and 2147483648 (overflow) give null.
            return int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var result) ? result : (int?)null;
        }

        public EntryType DeserializeEntryType(string value)
        {
            return JavaEnum.ValueOf<EntryType>(value);
        }

        public Operation DeserializeOperation(string value)
        {
            return JavaEnum.ValueOf<Operation>(value);
        }

        public List<ReminderResolver> DeserializeReminders(string xml)
        {
            // Reminders come as XML text and are parsed by ReminderResolver, not by the
            // serialization reader.
            return ReminderResolver.ReadAll(xml);
        }

        // ---- serialized objects ----

        public BolusSettings DeserializeBolusSettings(byte[] data)
        {
            // as gives null for a stream holding another class instead of throwing.
            return ReadSerialized(data) as BolusSettings;
        }

        public BolusAdvancedSettings DeserializeBolusAdvancedSettings(byte[] data)
        {
            return ReadSerialized(data) as BolusAdvancedSettings;
        }

        public List<TimeBlock> DeserializeTimeBlock(byte[] data)
        {
            return ListOf<TimeBlock>(ReadSerialized(data));
        }

        public List<HealthStatesExercises> DeserializeHealthStatesExercises(byte[] data)
        {
            return ListOf<HealthStatesExercises>(ReadSerialized(data));
        }

        /// <summary>An object serialized by Java and stored as Base64 text.</summary>
        public object DeserializeObjectFromString(string value)
        {
            if (value == null)
            {
                return null;
            }

            try
            {
                // Invalid Base64 throws FormatException, caught below; decoded bytes that are not
                // a valid stream are handled inside ReadSerialized.
                return ReadSerialized(Convert.FromBase64String(value));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static object ReadSerialized(byte[] data)
        {
            // Null or empty data returns before the reader is called.
            if (data == null || data.Length == 0)
            {
                return null;
            }

            try
            {
                // Only InvalidDataException becomes null; any other exception from the reader
                // reaches the caller.
                return JavaObjectInput.ReadObject(data);
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        /// <summary>The serialized list with items of T; null when the stream held something else.</summary>
        private static List<T> ListOf<T>(object value) where T : class
        {
            // Rejects the whole list if any non-null item has another type, so a TimeBlock list
            // holding one string gives null; null items are allowed.
            if (!(value is List<object> items) || items.Exists(item => item != null && !(item is T)))
            {
                return null;
            }

            // Each item is now null or a T, so no cast can fail; null items stay null in the new
            // list.
            return items.ConvertAll(item => (T)item);
        }

        // ---- encrypted values ----

        public string DeserializeEncryptedString(string value)
        {
            return _encrypter.Decrypt(value);
        }

        public double? DeserializeEncryptedDouble(string value)
        {
            // NumberStyles.Float allows sign, decimal point, exponent and surrounding spaces but
            // no thousands separator: 1.5e2 gives 150, 1,5 gives null, and so does a null
            // plaintext.
            return double.TryParse(_encrypter.Decrypt(value), NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : (double?)null;
        }

        public int? DeserializeEncryptedInt(string value)
        {
            // Same rules as DeserializeInt, so a plaintext of 7 gives 7 and one of 7.0 gives null.
            return DeserializeInt(_encrypter.Decrypt(value));
        }

        /// <summary>The zone of the stored id; null for an id the host does not know.</summary>
        public Java.Util.TimeZone DeserializeEncryptedTimeZone(string value)
        {
            var id = _encrypter.Decrypt(value);
            // Java's TimeZone.getTimeZone returns GMT for an id it does not know, so the host
            // check turns an unknown id into null instead of GMT.
            return id != null && TimeZoneInfo.TryFindSystemTimeZoneById(id, out _) ? Java.Util.TimeZone.GetTimeZone(id) : null;
        }

        public BgEventType DeserializeEncryptedBgEventType(string value)
        {
            // This and each method below decrypt, then hand the plaintext to JavaEnum.ValueOf with
            // their own enum type.
            return JavaEnum.ValueOf<BgEventType>(_encrypter.Decrypt(value));
        }

        public DayStatus DeserializeEncryptedDayStatus(string value)
        {
            return JavaEnum.ValueOf<DayStatus>(_encrypter.Decrypt(value));
        }

        public EntryFieldType DeserializeEncryptedEntryFieldType(string value)
        {
            return JavaEnum.ValueOf<EntryFieldType>(_encrypter.Decrypt(value));
        }

        public Intensity DeserializeEncryptedIntensity(string value)
        {
            return JavaEnum.ValueOf<Intensity>(_encrypter.Decrypt(value));
        }

        public MealSize DeserializeEncryptedMealSize(string value)
        {
            return JavaEnum.ValueOf<MealSize>(_encrypter.Decrypt(value));
        }

        public StructuredTestEventType DeserializeEncryptedStructuredTestEventType(string value)
        {
            return JavaEnum.ValueOf<StructuredTestEventType>(_encrypter.Decrypt(value));
        }

        public StructuredTestReminderType DeserializeEncryptedStructuredTestReminderType(string value)
        {
            return JavaEnum.ValueOf<StructuredTestReminderType>(_encrypter.Decrypt(value));
        }

        public StructuredTestStatus DeserializeEncryptedStructuredTestStatus(string value)
        {
            return JavaEnum.ValueOf<StructuredTestStatus>(_encrypter.Decrypt(value));
        }

        public StructuredTestType DeserializeEncryptedStructuredTestType(string value)
        {
            return JavaEnum.ValueOf<StructuredTestType>(_encrypter.Decrypt(value));
        }
    }
}
