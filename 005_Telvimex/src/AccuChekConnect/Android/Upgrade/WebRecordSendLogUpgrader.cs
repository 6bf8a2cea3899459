/*
 * Reads every row of the web_record_send_log table and turns each into a WebRecordSendLog with its
 * entry type, uuid and success flag. Upgrade only runs the query. GetWebRecordSendLogs is an
 * iterator, so rows are read from the cursor one MoveToNext at a time as the caller enumerates,
 * and an empty table yields nothing.
 */
using System.Collections.Generic;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class WebRecordSendLogUpgrader
    {
        public const string Table = "web_record_send_log";

        private const string Type = "type";
        private const string Uuid = "uuid";
        private const string Succeeded = "succeeded";

        public static IEnumerable<WebRecordSendLog> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);

            return GetWebRecordSendLogs(deserializer, cursor);
        }

        private static IEnumerable<WebRecordSendLog> GetWebRecordSendLogs(Deserializer deserializer, ICursor cursor)
        {
            // MoveToFirst returns false on an empty result, so the do-while never reads a missing
            // row.
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var typeString = CursorUtil.GetString(cursor, Type);
                var uuid = CursorUtil.GetString(cursor, Uuid);
                var succeededString = CursorUtil.GetString(cursor, Succeeded);

                var type = deserializer.DeserializeEntryType(typeString);
                var succeeded = deserializer.DeserializeBoolean(succeededString);

                // Stays false unless IfObjectFromBlueNile runs the callback with the deserialized
                // value.
                var isSucceeded = false;
                JavaUtil.IfObjectFromBlueNile(succeeded, s => { isSucceeded = JavaUtil.Convert(s); });

                yield return new WebRecordSendLog
                {
                    Success = isSucceeded,
                    Type = JavaUtil.Convert(type),
                    Uuid = uuid
                };
            }
            while (cursor.MoveToNext());
        }
    }
}
