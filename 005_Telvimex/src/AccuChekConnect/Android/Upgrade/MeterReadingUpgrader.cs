/*
 * Reads every row of the meterreadings SQLite table and turns each row into a MeterReading,
 * yielding one item per row. Upgrade only opens the cursor, and GetPictures reads it row by row as
 * the caller enumerates, so the database has to stay open until iteration ends. A row without one
 * of the required fields throws at the point it is reached. Rows whose log book key equals the
 * corrupt marker become corrupt readings, and all other rows get the full set of flags.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Presentation;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class MeterReadingUpgrader
    {
        /// <summary>
        /// Table name and the column names read from each of its rows.
        /// </summary>
        public const string Table = "meterreadings";
        private const string ReadingDate = "readingDate";
        private const string Offset = "offset";
        private const string MeterMacAddress = "meterMacAddress";
        private const string SequenceNumber = "sequenceNumber";
        private const string LogBookEntryKey = "logbookEntryKey";
        private const string MeterFlagLo = "meterFlagLO";
        private const string MeterFlagHi = "meterFlagHI";
        private const string MeterFlagControl = "meterFlagControl";
        private const string MeasurementContextFlag = "measurementContextFlag";
        /// <summary>
        /// Marker value stored in the log book key column; a row carrying it is built with
        /// MeterReading.CorruptReading, which takes only MAC, sequence number and date.
        /// </summary>
        private const string CorruptMeterValue = "corrupt_meter_reading";

        public static IEnumerable<MeterReading> Upgrade(Deserializer deserializer, SQLiteDatabase database)
        {
            var cursor = database.Query(Table, null, null, null, null, null, null);
            return GetPictures(deserializer, cursor);
        }

        /// <summary>
        /// Iterator method, so no row is read before enumeration starts; an empty table yields an
        /// empty sequence because MoveToFirst returns false.
        /// </summary>
        private static IEnumerable<MeterReading> GetPictures(Deserializer deserializer, ICursor cursor)
        {
            if (!cursor.MoveToFirst())
                yield break;

            do
            {
                var sn = CursorUtil.GetInt(cursor, SequenceNumber);
                var macAddress = CursorUtil.GetString(cursor, MeterMacAddress);
                var logBookEntryKey = CursorUtil.GetString(cursor, LogBookEntryKey);
                var readingDate = CursorUtil.GetLong(cursor, ReadingDate);

                // Both branches below need the date, key, MAC address and sequence number; if any
                // is missing, the whole enumeration stops with an analytics exception rather than
                // skipping the row.
                if (!readingDate.HasValue || logBookEntryKey == null || macAddress == null || !sn.HasValue)
                {
                    throw new InfoForAnalyticException("meterReadingUpgradeFailure", "Meter Reading does not contain required field.");
                }

                DateTimeWrapper readingDateValue = JavaUtil.Convert(deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(readingDate)));

                if (logBookEntryKey != CorruptMeterValue)
                {
                    // Flag columns are read only for non-corrupt rows; each flag is true only when
                    // its column holds exactly 1, so null, 0 or 2 all give false.
                    var meterFlagLO = CursorUtil.GetInt(cursor, MeterFlagLo);
                    var meterFlagHI = CursorUtil.GetInt(cursor, MeterFlagHi);
                    var meterFlagControl = CursorUtil.GetInt(cursor, MeterFlagControl);
                    var measurementContextFlag = CursorUtil.GetString(cursor, MeasurementContextFlag);

                    // Stays null unless the helper invokes the callback for the stored context
                    // flag text.
                    MeterReading.ContextFlag? contextFlag = null;

                    JavaUtil.IfStringFromBlueNile(measurementContextFlag, (flag) => contextFlag = JavaUtil.ConvertContextFlag(flag));

                    yield return new MeterReading()
                    {
                        LogBookEntryUuid = logBookEntryKey,
                        ReadingDate = readingDateValue,
                        MacAddress = new MacAddress(macAddress),
                        SequenceNumber = sn.Value,
                        MeterFlagLO = meterFlagLO.HasValue && meterFlagLO.Value == 1,
                        MeterFlagHI = meterFlagHI.HasValue && meterFlagHI.Value == 1,
                        MeterControl = meterFlagControl.HasValue && meterFlagControl.Value == 1,
                        MeasurementContextFlag = contextFlag,
                    };
                }
                else
                {
                    yield return MeterReading.CorruptReading(new MacAddress(macAddress), sn.Value, readingDateValue);
                }
            } while (cursor.MoveToNext());
        }
    }
}
