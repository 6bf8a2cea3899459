/*
 * Reads every row of the structuredtests SQLite table and turns each one into a domain
 * StructuredTest, paired with the row's _id in an ItemStore. Upgrade runs the query and passes the
 * cursor to GetStructuredTests. That method is an iterator: it walks the cursor row by row,
 * decrypts and deserializes the columns through the Deserializer, and converts them to core types.
 * The converted type then picks the class to build: TipTest for Pair, ThreeDayTest for ThreeDay,
 * and StructuredTest for anything else. Because the sequence is lazy, rows are read only as the
 * caller enumerates it, so the database and cursor must stay usable until enumeration ends.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Upgrade;
using StructuredTestEventType = Telvimex.AccuChekConnect.Core.DomainModel.StructuredTestEventType;
using StructuredTestStatus = Telvimex.AccuChekConnect.Core.DomainModel.StructuredTestStatus;
using StructuredTestType = Telvimex.AccuChekConnect.Core.DomainModel.StructuredTestType;
using StructuredTestReminderType = Telvimex.AccuChekConnect.Core.DomainModel.StructuredTestReminderType;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class StructuredTestUpgrader
    {
        /// <summary>
        /// Public so callers can refer to the source table name; the private constants below are
        /// the column names read from each cursor row.
        /// </summary>
        public const string Table = "structuredtests";
        private const string Id = "_id";
        private const string TestUuid = "testUUID";
        private const string StartDate = "startDate";
        private const string BreakfastTime = "breakfastTime";
        private const string LunchTime = "lunchTime";
        private const string DinnerTime = "dinnerTime";
        private const string BedTime = "bedTime";
        private const string ReminderType = "reminderType";
        private const string Status = "status";
        private const string Type = "type";
        private const string EventType = "eventType";
        private const string EventSubtype = "eventSubType";
        private const string EventTime = "eventTime";
        private const string EventDuration = "eventDuration";
        /// <summary>
        /// The threshold is read from the column named bgTrend, so the constant's name and its
        /// string differ; changing the string would read a different column.
        /// </summary>
        private const string BgThreshold = "bgTrend";
        private const string Response1 = "response1";
        private const string Response2 = "response2";
        private const string Response3 = "response3";

        /// <summary>
        /// Result element: the converted test together with the _id of the row it came from, so
        /// callers can relate each new test back to its source row.
        /// </summary>
        public class ItemStore
        {
            public StructuredTest StructuredTest { get; set; }

            public int BlueNileStructuredTestId { get; set; }
        }

        /// <summary>
        /// Calling Upgrade only runs the query. No row is read and no missing-id exception is
        /// thrown until the returned sequence is enumerated. Enumerating it a second time reuses
        /// the same cursor, which the iterator restarts with MoveToFirst.
        /// </summary>
        public static IEnumerable<ItemStore> Upgrade(
            Deserializer deserializer,
            SQLiteDatabase database)
        {
            // Passing null for the columns, selection, grouping, having and order selects every
            // column of every row, in no guaranteed order.
            ICursor structuredTestCursor = database.Query(Table, null, null, null, null, null, null);
            IEnumerable<ItemStore> structuredTests = GetStructuredTests(deserializer, structuredTestCursor);

            return structuredTests;
        }

        private static IEnumerable<ItemStore> GetStructuredTests(
            Deserializer deserializer,
            ICursor cursor)
        {
            // On an empty table MoveToFirst is false and the sequence is empty; otherwise the
            // do-while handles the first row before its first MoveToNext.
            if (!cursor.MoveToFirst()) yield break;

            do
            {
                // The cursor getters return nullable values. Only a missing id is rejected below;
                // other missing values go to the deserializer as they are.
                int? id = cursor.GetInt(Id);
                string testUuid = cursor.GetString(TestUuid);
                long? startDate = cursor.GetLong(StartDate);
                long? breakfastTime = cursor.GetLong(BreakfastTime);
                long? lunchTime = cursor.GetLong(LunchTime);
                long? dinnerTime = cursor.GetLong(DinnerTime);
                long? bedTime = cursor.GetLong(BedTime);
                string eventTypeJson = cursor.GetString(EventType);
                string eventSubtypeJson = cursor.GetString(EventSubtype);
                string statusJson = cursor.GetString(Status);
                string typeJson = cursor.GetString(Type);
                string reminderTypeJson = cursor.GetString(ReminderType);
                string response1Json = cursor.GetString(Response1);
                string response2Json = cursor.GetString(Response2);
                string response3Json = cursor.GetString(Response3);

                // ToJavaLong bridges the nullable C# long to the Java argument that
                // DeserializeCalendar takes; the four meal and bed times go through the same path.
                Java.Util.GregorianCalendar startDateObj = deserializer.DeserializeCalendar(startDate.ToJavaLong());
                Java.Util.GregorianCalendar breakfastTimeObj = deserializer.DeserializeCalendar(breakfastTime.ToJavaLong());
                Java.Util.GregorianCalendar lunchTimeObj = deserializer.DeserializeCalendar(lunchTime.ToJavaLong());
                Java.Util.GregorianCalendar dinnerTimeObj = deserializer.DeserializeCalendar(dinnerTime.ToJavaLong());
                Java.Util.GregorianCalendar bedTimeObj = deserializer.DeserializeCalendar(bedTime.ToJavaLong());
                // Enum and text columns are stored encrypted, so each goes through its matching
                // Deserializer method. The results are still the upgrader-component types, not the
                // core domain types imported above.
                Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType eventTypeObj = deserializer.DeserializeEncryptedStructuredTestEventType(eventTypeJson);
                string eventSubtypeObj = deserializer.DeserializeEncryptedString(eventSubtypeJson);
                Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus statusObj = deserializer.DeserializeEncryptedStructuredTestStatus(statusJson);
                Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType typeObj = deserializer.DeserializeEncryptedStructuredTestType(typeJson);
                Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType reminderTypeObj = deserializer.DeserializeEncryptedStructuredTestReminderType(reminderTypeJson);
                string response1Obj = deserializer.DeserializeEncryptedString(response1Json);
                string response2Obj = deserializer.DeserializeEncryptedString(response2Json);
                string response3Obj = deserializer.DeserializeEncryptedString(response3Json);

                // The start date keeps its full date and time as a DateTimeWrapper, while
                // breakfast, lunch, dinner and bed times are reduced to Time values.
                DateTimeWrapper startDateAc = startDateObj.Convert();
                Time breakfastTimeAc = Time.FromDateTimeWrapper(breakfastTimeObj.Convert());
                Time lunchTimeAc = Time.FromDateTimeWrapper(lunchTimeObj.Convert());
                Time dinnerTimeAc = Time.FromDateTimeWrapper(dinnerTimeObj.Convert());
                Time bedTimeAc = Time.FromDateTimeWrapper(bedTimeObj.Convert());
                // Each enum starts at a fallback (NONE, Scheduled, the type's default, None). It
                // is overwritten only if IfObjectFromBlueNile invokes its callback with the
                // deserialized object; otherwise the fallback remains.
                StructuredTestEventType eventType = StructuredTestEventType.NONE;
                eventTypeObj.IfObjectFromBlueNile(et => eventType = et.Convert());
                StructuredTestStatus status = StructuredTestStatus.Scheduled;
                statusObj.IfObjectFromBlueNile(s => status = s.Convert());
                // default(StructuredTestType) is the enum's zero value, and it decides which
                // branch below the row takes when the type is not converted.
                StructuredTestType type = default(StructuredTestType);
                typeObj.IfObjectFromBlueNile(t => type = t.Convert());
                StructuredTestReminderType reminderType = StructuredTestReminderType.None;
                reminderTypeObj.IfObjectFromBlueNile(rt => reminderType = rt.Convert());

                // The id check comes after every column has been deserialized, so a row without an
                // id still runs the deserializer before the exception ends enumeration. Tests
                // already yielded for earlier rows stay with the caller.
                if (!id.HasValue)
                {
                    throw new InfoForAnalyticException("structuredTestUpgradeFailure", "Structured Test Upgrader missing required field (id).");
                }

                // Only Pair (tip) tests read the event time, duration and threshold columns; the other
                // types leave these columns unread.
                if (type == StructuredTestType.Pair)
                {
                    // These reads happen before the yield, while the cursor is still on the
                    // current row; MoveToNext runs only after the caller asks for the next item.
                    long? eventTimeObj = cursor.GetLong(EventTime);
                    string eventDurationObj = cursor.GetString(EventDuration);
                    string bgThresholdObj = cursor.GetString(BgThreshold);

                    Java.Util.GregorianCalendar eventTimeJava = deserializer.DeserializeCalendar(eventTimeObj.ToJavaLong());
                    Java.Lang.Integer eventDurationJava = deserializer.DeserializeEncryptedInt(eventDurationObj);
                    Java.Lang.Double bgThresholdJava = deserializer.DeserializeEncryptedDouble(bgThresholdObj);

                    Time eventTime = Time.FromDateTimeWrapper(eventTimeJava.Convert());
                    // Duration and threshold fall back to zero and null when their callbacks are
                    // not run. A stored duration of 45 becomes TimeSpan.FromMinutes(45), that is
                    // 45 minutes.
                    TimeSpan eventDuration = TimeSpan.Zero;
                    eventDurationJava.IfObjectFromBlueNile(duration => eventDuration = TimeSpan.FromMinutes(duration.Convert()));
                    Bg bgThreshold = null;
                    // The threshold is taken as a decimal in mmol/L, so a stored 7.5 becomes new
                    // Bg(7.5, Mmoll).
                    bgThresholdJava.IfObjectFromBlueNile(threshold => bgThreshold = new Bg(threshold.ConvertDecimal(), BloodGlucoseUnit.Mmoll));

                    // The setters here repeat those of the other two branches, followed by the
                    // three Pair-only values; a new common field has to be set in all three
                    // branches.
                    var test = new TipTest();
                    test.SetReminderType(reminderType);
                    test.SetType(type);
                    test.SetEventType(eventType);
                    test.SetEventSubtype(eventSubtypeObj);
                    test.SetStatus(status);
                    test.SetStartDate(startDateAc);
                    test.SetBreakfastTime(breakfastTimeAc);
                    test.SetLunchTime(lunchTimeAc);
                    test.SetDinnerTime(dinnerTimeAc);
                    test.SetBedTime(bedTimeAc);
                    test.SetUUID(testUuid);
                    test.SetResponse1(response1Obj);
                    test.SetResponse2(response2Obj);
                    test.SetResponse3(response3Obj);

                    test.SetEventTime(eventTime);
                    test.SetEventDuration(eventDuration);
                    test.SetBgThreshold(bgThreshold);
                    // id.Value cannot throw here because a missing id has already raised the
                    // exception above; the same holds for the other two branches.
                    yield return new ItemStore
                    {
                        BlueNileStructuredTestId = id.Value,
                        StructuredTest = test
                    };
                }
                else if (type == StructuredTestType.ThreeDay)
                {
                    // ThreeDay tests get only the common fields, and the event time, duration and
                    // threshold columns stay unread for them.
                    var test = new ThreeDayTest();
                    test.SetReminderType(reminderType);
                    test.SetType(type);
                    test.SetEventType(eventType);
                    test.SetEventSubtype(eventSubtypeObj);
                    test.SetStatus(status);
                    test.SetStartDate(startDateAc);
                    test.SetBreakfastTime(breakfastTimeAc);
                    test.SetLunchTime(lunchTimeAc);
                    test.SetDinnerTime(dinnerTimeAc);
                    test.SetBedTime(bedTimeAc);
                    test.SetUUID(testUuid);
                    test.SetResponse1(response1Obj);
                    test.SetResponse2(response2Obj);
                    test.SetResponse3(response3Obj);

                    yield return new ItemStore
                    {
                        BlueNileStructuredTestId = id.Value,
                        StructuredTest = test
                    };
                }
                else
                {
                    // Every type other than Pair and ThreeDay, including the default left by an
                    // unreadable type, becomes a plain StructuredTest.
                    var test = new StructuredTest();
                    test.SetReminderType(reminderType);
                    test.SetType(type);
                    test.SetEventType(eventType);
                    test.SetEventSubtype(eventSubtypeObj);
                    test.SetStatus(status);
                    test.SetStartDate(startDateAc);
                    test.SetBreakfastTime(breakfastTimeAc);
                    test.SetLunchTime(lunchTimeAc);
                    test.SetDinnerTime(dinnerTimeAc);
                    test.SetBedTime(bedTimeAc);
                    test.SetUUID(testUuid);
                    test.SetResponse1(response1Obj);
                    test.SetResponse2(response2Obj);
                    test.SetResponse3(response3Obj);

                    yield return new ItemStore
                    {
                        BlueNileStructuredTestId = id.Value,
                        StructuredTest = test
                    };
                }

            } while (cursor.MoveToNext());
        }
    }
}
