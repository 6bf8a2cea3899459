/*
 * Builds data as the previous app stored it: an SQLite logbook table, a shared-preferences seed, a
 * Java-serialized list and a reminders XML string. That data is read back through the Deserializer
 * and Encrypter peers. Each test first points the host's data directory at a new temporary folder,
 * so preferences and databases do not carry over between tests. The first test saves the seed
 * before generating the encrypter; the second generates one with no seed saved, and its encrypted
 * read throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Acconnect.Application.Domainmodel;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Xunit;

namespace Telvimex.Tests.Upgrade
{
    /// <summary>
    /// The previous app's upgrade component, called through part 001's binding the way the app's
    /// upgraders call it: rows of an old logbook.db and the old preferences, made here.
    /// </summary>
    public class UpgradeComponentTests
    {
        /// <summary>
        /// Internal so other tests can encrypt with the same seed; the first test stores it as the
        /// old preference.
        /// </summary>
        internal const string Seed = "old-app-seed-4711";

        /// <summary>
        /// An ArrayList of two TimeBlocks (0:00, 70-140, 1 U per 10 g, 1 U per 40; 6:30, 80-120.5,
        /// no ratios) as Java's ObjectOutputStream wrote it.
        /// </summary>
        private const string SerializedTimeBlocks =
            "rO0ABXNyABNqYXZhLnV0aWwuQXJyYXlMaXN0eIHSHZnHYZ0DAAFJAARzaXpleHAAAAACdwQAAAACc3IAPWNvbS50ZWx2aW1l" +
            "eC5hY2Nvbm5lY3QuYXBwbGljYXRpb24uZG9tYWlubW9kZWwuY2FsYy5UaW1lQmxvY2sAAAAAAAAAAQIAB0kABW1UaW1lTAAT" +
            "bUNhcmJSYXRpb0Jhc2VWYWx1ZXQAEkxqYXZhL2xhbmcvRG91YmxlO0wAD21DYXJiUmF0aW9Vbml0c3EAfgADTAAcbUluc3Vs" +
            "aW5TZW5zaXRpdml0eUJhc2VWYWx1ZXEAfgADTAAYbUluc3VsaW5TZW5zaXRpdml0eVVuaXRzcQB+AANMABFtVGFyZ2V0UmFu" +
            "Z2VMb3dlcnEAfgADTAARbVRhcmdldFJhbmdlVXBwZXJxAH4AA3hwAAAAAHNyABBqYXZhLmxhbmcuRG91YmxlgLPCSilr+wQC" +
            "AAFEAAV2YWx1ZXhyABBqYXZhLmxhbmcuTnVtYmVyhqyVHQuU4IsCAAB4cEAkAAAAAAAAc3EAfgAFP/AAAAAAAABzcQB+AAVA" +
            "RAAAAAAAAHNxAH4ABT/wAAAAAAAAc3EAfgAFQFGAAAAAAABzcQB+AAVAYYAAAAAAAHNxAH4AAgAAAYZwcHBwc3EAfgAFQFQA" +
            "AAAAAABzcQB+AAVAXiAAAAAAAHg=";

        private static Context NewDataFolder()
        {
            // A new Guid-named folder on each call keeps each test's preferences and logbook.db
            // apart; the returned context is the application's.
            HostEnvironment.DataDirectory = Path.Combine(Path.GetTempPath(), "telvimex-upgrade-" + Guid.NewGuid().ToString("N"));
            return Application.Context;
        }

        private static void SetOldPreference(Context context, string key, string value)
        {
            // Commit writes synchronously, so the value is stored before the encrypter is
            // generated from the context.
            context.GetSharedPreferences("Amazon_Settings", FileCreationMode.MultiProcess).Edit().PutString(key, value).Commit();
        }

        /// <summary>How the previous app stored an encrypted value (see the Encrypter peer).</summary>
        internal static string Encrypt(string seed, string text)
        {
            using (var aes = Aes.Create())
            {
                // SHA-256 of the seed's UTF-8 bytes gives a 32-byte AES-256 key. A new IV is made
                // on each call and stored in front of the PKCS7-padded CBC ciphertext. Example:
                // "123.5" is 5 bytes, padded to one 16-byte block; with the 16-byte IV that makes
                // 32 bytes, or 44 Base64 characters.
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
                aes.GenerateIV();
                return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV)).ToArray());
            }
        }

        private static string Column(ICursor cursor, string name)
        {
            // The uuid column is never filled, so for it this returns null.
            return cursor.GetString(cursor.GetColumnIndex(name));
        }

        [Fact]
        public void EncryptedEntryRowDecryptsIntoTheBindingsValues()
        {
            var context = NewDataFolder();
            SetOldPreference(context, "encrypter_base_seed", Seed);
            var db = SQLiteDatabase.OpenDatabase(context.GetDatabasePath("logbook.db").Path, null, DatabaseOpenFlags.CreateIfNecessary);
            db.ExecSQL("CREATE TABLE entries (_id INTEGER PRIMARY KEY, uuid TEXT, bG TEXT, bgevent TEXT, carbs TEXT, mealsize TEXT, timestamp INTEGER, insulinid TEXT, verified TEXT)");
            var row = new ContentValues();
            row.Put("_id", 7);
            row.Put("bG", Encrypt(Seed, "123.5"));
            row.Put("bgevent", Encrypt(Seed, "BREAKFAST_PRE"));
            // Encrypted under a different seed, so reading it back is expected to give no value.
            row.Put("carbs", Encrypt("another-seed", "45"));
            row.Put("mealsize", Encrypt(Seed, "LARGE"));
            // Stored unencrypted as an integer; DeserializeCalendar must give back the same
            // milliseconds.
            row.Put("timestamp", 1700000000000L);
            row.Put("insulinid", "3");
            row.Put("verified", "yes");
            db.Insert("entries", null, row);

            var deserializer = new Deserializer(Encrypter.GenerateEncrypter(context));
            var cursor = db.Query("entries", null, null, null, null, null, null);
            Assert.True(cursor.MoveToFirst());

            Assert.Equal(123.5, deserializer.DeserializeEncryptedDouble(Column(cursor, "bG")).DoubleValue());
            // The upgraders compare enum constants by reference with the binding's constants.
            Assert.True(deserializer.DeserializeEncryptedBgEventType(Column(cursor, "bgevent")) == LogBookEntry.BgEventType.BreakfastPre);
            var mealSize = deserializer.DeserializeEncryptedMealSize(Column(cursor, "mealsize"));
            Assert.True(mealSize == MealSize.Large);
            // Comparing against Small as well shows that the reference check can fail.
            Assert.False(mealSize == MealSize.Small);
            // A value stored under another key, or not stored at all, reads as no value.
            Assert.Null(deserializer.DeserializeEncryptedInt(Column(cursor, "carbs")));
            Assert.Null(deserializer.DeserializeEncryptedString(Column(cursor, "uuid")));
            Assert.Equal(3, deserializer.DeserializeInt(Column(cursor, "insulinid")).IntValue());
            // The plain text "yes" is expected to read as no boolean.
            Assert.Null(deserializer.DeserializeBoolean(Column(cursor, "verified")));
            Assert.Equal(1700000000000L, deserializer.DeserializeCalendar(new Java.Lang.Long(cursor.GetLong(cursor.GetColumnIndex("timestamp")))).TimeInMillis);
            db.Close();
        }

        [Fact]
        public void WithoutTheOldSeedAnEncryptedValueFailsTheRead()
        {
            var context = NewDataFolder();
            // No seed preference is saved in this fresh folder.
            var deserializer = new Deserializer(Encrypter.GenerateEncrypter(context));

            // A null input comes back null without an error, while a real encrypted value throws
            // IllegalStateException.
            Assert.Null(deserializer.DeserializeEncryptedDouble(null));
            Assert.Throws<Java.Lang.IllegalStateException>(() => deserializer.DeserializeEncryptedDouble(Encrypt(Seed, "5.5")));
        }

        [Fact]
        public void SerializedTimeBlocksReadAsTheBindingsTimeBlocks()
        {
            var deserializer = new Deserializer(Encrypter.GenerateEncrypter(NewDataFolder()));

            var blocks = deserializer.DeserializeTimeBlock(Convert.FromBase64String(SerializedTimeBlocks));

            // Times are minutes after midnight: 6:30 is 6 × 60 + 30 = 390.
            Assert.Equal(new[] { 0, 390 }, blocks.Select(b => b.Time));
            Assert.Equal(140.0, blocks[0].TargetRangeUpper.DoubleValue());
            Assert.Equal(40.0, blocks[0].InsulinSensitivityBaseValue.DoubleValue());
            Assert.Equal(120.5, blocks[1].TargetRangeUpper.DoubleValue());
            // The second block's ratios were stored as null.
            Assert.Null(blocks[1].CarbRatioUnits);
            // A blob that is no serialized list of time blocks gives no list.
            Assert.Null(deserializer.DeserializeTimeBlock(new byte[] { 0xAC, 0xED, 0, 5, 0x70 }));
            // Bytes that are not a Java serialization stream at all also give null rather than an
            // exception.
            Assert.Null(deserializer.DeserializeTimeBlock(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void StoredRemindersResolveToWeeklyAndStructuredTestReminders()
        {
            var deserializer = new Deserializer(Encrypter.GenerateEncrypter(NewDataFolder()));
            // The resolvers come back in the XML's element order, one for each weeklyReminder or
            // structuredTestReminder element.
            var resolvers = deserializer.DeserializeReminders(
                "<reminders>" +
                "<weeklyReminder id='4' name='Morning check' type='bG' configuredTime='1700000000000' chosenDays='false,true,true,true,true,true,false' isEnabled='true' snoozeCount='2'/>" +
                "<structuredTestReminder id='0' subType='pre' structuredTestId='9' bgTypeForWindow='LUNCH_PRE'>" +
                "<bgEventReminder preType='BREAKFAST_PRE' postType='BREAKFAST_POST' duration='120' enablePre='true'/>" +
                "<bgEventReminder preType='LUNCH_PRE' postType='LUNCH_POST' duration='90' active='true'/>" +
                "</structuredTestReminder>" +
                "</reminders>");

            Assert.Equal(2, resolvers.Count);
            Assert.True(resolvers[0].IsWeeklyReminder);
            Assert.False(resolvers[0].IsStructuredTestReminder);
            var weekly = resolvers[0].ToWeeklyReminder();
            Assert.Equal(4, weekly.Id);
            Assert.Equal("Morning check", weekly.Name);
            Assert.Equal(1700000000000L, weekly.ConfiguredTime.TimeInMillis);
            // The element has no end date attribute, so EndDate is null.
            Assert.Null(weekly.EndDate);
            // chosenDays is read as seven booleans in the order written.
            Assert.Equal(new[] { false, true, true, true, true, true, false }, weekly.GetChosenDays());
            Assert.True(weekly.IsEnabled);
            Assert.Equal(2, weekly.SnoozeCount);

            Assert.True(resolvers[1].IsStructuredTestReminder);
            var test = resolvers[1].ToStructuredTestReminder();
            Assert.Equal("pre", test.SubType);
            Assert.Equal(9, test.StructuredTestId.IntValue());
            Assert.True(test.BgTypeForWindow == LogBookEntry.BgEventType.LunchPre);
            // Nested bgEventReminder elements become Reminders in order; the one marked
            // active='true' is the ActiveReminder, here the 90-minute lunch one.
            Assert.Equal(new[] { 120, 90 }, test.Reminders.Select(r => r.Duration));
            Assert.True(test.Reminders[0].EnablePre);
            Assert.Equal(90, test.ActiveReminder.Duration);
            Assert.True(test.ActiveReminder.PostType == LogBookEntry.BgEventType.LunchPost);
        }
    }
}
