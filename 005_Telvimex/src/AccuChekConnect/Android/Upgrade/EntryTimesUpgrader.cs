/*
 * Reads the legacy entry times table row by row and builds an EntryTime for each row from its
 * uuid, base date and delta, then checks the result against the stored combined time. Upgrade
 * returns the lazy iterator directly, so the cursor is read, and any exception is thrown, only
 * when the caller enumerates the result.
 */
using System.Collections.Generic;
using Android.Database.Sqlite;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Java.Lang;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class EntryTimesUpgrader
    {
        public const string Table = "entrytimes";

        private const string EntryUuid = "entry_uuid";
        private const string BaseTime = "date";
        private const string Delta = "delta";
        private const string CombinedTime = "combined_time";

        public static IEnumerable<EntryTime> Upgrade(SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);
            return GetEntryTimes(cursor);
        }

        private static IEnumerable<EntryTime> GetEntryTimes(global::Android.Database.ICursor cursor)
        {
            if (!cursor.MoveToFirst())
            {
                yield break;
            }

            do
            {
                var uuid = cursor.GetString(EntryUuid);
                var baseTime = cursor.GetLong(BaseTime);
                var delta = cursor.GetLong(Delta);
                var combined = cursor.GetLong(CombinedTime);

                // All four columns must be present, and an empty uuid counts as missing.
                if (string.IsNullOrEmpty(uuid)
                    || !baseTime.HasValue
                    || !delta.HasValue
                    || !combined.HasValue)
                {
                    throw new InfoForAnalyticException("entryTimesUpgradeFailure", "Entry Time does not have required fields.");
                }

                var value = new EntryTime(uuid, baseTime.Value, delta.Value);
                // The row's stored combined_time must equal the value EntryTime computes from the
                // date and delta; otherwise the row is rejected as inconsistent.
                if (value.GetCombinedTime() != combined.Value)
                {
                    throw new InfoForAnalyticException("entryTimesUpgradeFailure",
                        "Entry Time Combined time is in invalid state.");
                }

                yield return value;
            } while (cursor.MoveToNext());
        }
    }
}
