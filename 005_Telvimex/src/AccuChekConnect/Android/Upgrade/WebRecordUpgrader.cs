/*
 * Reads every row of the web_record table into WebRecord objects, deserializing the stored entry
 * type, operation and timestamp. Upgrade only runs the query, and GetWebRecords lazily walks the
 * cursor with MoveToFirst and then MoveToNext as the caller enumerates, yielding nothing for an
 * empty table.
 */
using System.Collections.Generic;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Java.Lang;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class WebRecordUpgrader
    {
        public const string Table = "web_record";

        private static string Type = "type";
        private static string Uuid = "uuid";
        private static string Operation = "operation";
        private static string Timestamp = "timestamp";

        public static IEnumerable<WebRecord> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            // Null for every column, selection and order argument selects all columns of all rows,
            // in no specified order.
            var cursor = database.Query(Table, null, null, null, null, null, null);

            return GetWebRecords(deserializer, cursor);
        }

        private static IEnumerable<WebRecord> GetWebRecords(Deserializer deserializer, ICursor cursor)
        {
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var typeString = CursorUtil.GetString(cursor, Type);
                var operationString = CursorUtil.GetString(cursor, Operation);
                var uuid = CursorUtil.GetString(cursor, Uuid);
                var timestamp = CursorUtil.GetLong(cursor, Timestamp);

                var type = deserializer.DeserializeEntryType(typeString);
                var operation = deserializer.DeserializeOperation(operationString);
                // The timestamp long is wrapped into a Java Long for DeserializeCalendar.
                var timestampCalendar = deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(timestamp));

                var webRecord = new WebRecord(JavaUtil.Convert(type), uuid, JavaUtil.Convert(operation));
                // Set after construction because the three-argument constructor used here takes no
                // timestamp.
                webRecord.Timestamp = JavaUtil.Convert(timestampCalendar);
                yield return webRecord;
            }
            while (cursor.MoveToNext());
        }
    }
}
