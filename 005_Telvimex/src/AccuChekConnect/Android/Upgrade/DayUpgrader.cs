/*
 * Reads every row of the days table in an older SQLite database and turns each row into a Day,
 * paired with that row's _id and testId values. Upgrade runs the query at once and hands the
 * cursor to GetDays, which is an iterator, so rows are read, deserialized and converted only as
 * the caller enumerates the result. The date and the status go through the supplied deserializer
 * before they are converted to domain values.
 */
using System.Collections.Generic;
using Android.Database;
using Android.Database.Sqlite;
using Java.Util;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Upgrade;
using SysConv = System.Convert;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class DayUpgrader
    {
        public const string Table = "days";

        const string Id = "_id";
        const string TestId = "testId";
        const string Date = "date";
        const string Status = "status";
        const string DayNumber = "dayNumber";

        /// <summary>
        /// Pairs each converted Day with the _id and testId read from its row, because Day has no
        /// field for them.
        /// </summary>
        public class ItemStore
        {
            public Day Day { get; set; }
            public int BlueNileDayId { get; set; }
            public int BlueNileTestId { get; set; }
        }

        public static IEnumerable<ItemStore> Upgrade(Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);
            var days = GetDays(deserializer, cursor);

            return days;
        }

        private static IEnumerable<ItemStore> GetDays(
            Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer deserializer, ICursor cursor)
        {
            // An empty table yields nothing; otherwise the do/while visits the first row and then
            // each following row.
            if (!cursor.MoveToFirst()) yield break;
            do
            {
                var dayId = cursor.GetInt(Id);
                var testId = cursor.GetInt(TestId);
                var dateInMillis = cursor.GetLong(Date);
                var statusCiphertext = cursor.GetString(Status);
                var number = cursor.GetInt(DayNumber);

                // Only the two ids are required, and a missing date or day number is passed on as
                // null. Items already yielded stay with the caller when this throws.
                if (!dayId.HasValue || !testId.HasValue)
                {
                    throw new InfoForAnalyticException("dayUpgradeFailure", "Day missing required field");
                }

                var javaCal = deserializer.DeserializeCalendar(dateInMillis.ToJavaLong());
                var javaStatus = deserializer.DeserializeEncryptedDayStatus(statusCiphertext);

                var day = new Day();
                day.SetDate(javaCal.Convert());
                // A status that fails to decrypt or was never stored comes back null and is
                // treated as NONE.
                if (javaStatus == null)
                {
                    day.SetStatus(DayStatus.NONE);
                }
                else
                {
                    day.SetStatus(javaStatus.Convert());
                }
                number.IfNullableFromBlueNile(day.SetDayNumber);

                yield return new ItemStore()
                {
                    Day = day,
                    BlueNileTestId = testId.Value,
                    BlueNileDayId = dayId.Value
                };

            } while (cursor.MoveToNext());
        }
    }
}
