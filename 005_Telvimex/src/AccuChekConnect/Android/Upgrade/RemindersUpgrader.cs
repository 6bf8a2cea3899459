/*
 * Migrates reminders and their log entries from the previous app's storage into the new
 * repositories during an upgrade. Upgrade first reads every row of the old reminder log table into
 * history items. It then deserializes the reminders XML kept in the old shared preferences,
 * converts each weekly or structured-test reminder into the new domain type, and stores it
 * together with the logs whose reminder id matches it. Reminders with id 0 are held back, then
 * saved and scheduled after the loop, with their logs relabelled to the id the saved reminder
 * holds. The Convert methods copy fields one by one, turning Java calendar, event-type and string
 * values into their .NET counterparts.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Com.Telvimex.Acconnect.Application.Reminders;
using Com.Telvimex.Bluenileupgraderandroidcomponent;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using Telvimex.AccuChekConnect.Core.Reminders;
using static Telvimex.AccuChekConnect.Core.Reminders.ReminderScheduleHistory;
using Telvimex.AccuChekConnect.Core.Upgrade;
using BEWM = Telvimex.AccuChekConnect.Core.DomainModel.Reminders.BgEventReminder;
using BgEventType = Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType;
using BRReminder = Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder;
using GregorianCalendar = Java.Util.GregorianCalendar;
using STR = Telvimex.AccuChekConnect.Core.DomainModel.Reminders.StructuredTestReminder;
using SUPERSTR = Com.Telvimex.Acconnect.Application.Reminders.StructuredTestReminder;
using WM = Telvimex.AccuChekConnect.Core.DomainModel.Reminders.WeeklyReminder;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    public static class RemindersUpgrader
    {
        /// <summary>
        /// Old SQLite table holding one row per reminder log entry; the three constants below are
        /// its column names, read by GetReminderLogEntry.
        /// </summary>
        public const string ReminderLogTable = "reminderslogentries"; 
        private const string ReminderId = "reminderId";
        private const string ExpectedTime = "expectedTime";
        private const string Status = "status";
        /// <summary>
        /// Key under which the previous settings hold the reminders as an XML string for
        /// Deserializer.DeserializeReminders.
        /// </summary>
        private const string RemindersSettingKey = "Reminders";

        /// <summary>
        /// The old database and preferences must still be readable. structuredTestIdMapper maps old
        /// structured test ids to new ones and must already be filled, since
        /// ConvertStructuredTestReminder only looks ids up in it.
        /// </summary>
        public static void Upgrade(
            ISharedPreferences previousSettings,
            Deserializer deserializer,
            SQLiteDatabase database,
            IReminderScheduler reminderScheduler,
            IReminderRepository reminderRepository,
            IStructuredTestReminderRepository structuredTestReminderRepository,
            IReminderHistoryRepository reminderHistoryRepository,
            Dictionary<int, int> structuredTestIdMapper)
        {
            // ToList forces the lazy cursor iterator now, so any invalid log row throws before a
            // single reminder is stored, and the logs can be filtered again for each reminder
            // below.
            var reminderLogs = UpgradeReminderLogs(deserializer, database).ToList();
            var remindersXmlParameters = previousSettings.GetString(RemindersSettingKey, null);
            // With no stored reminders, every log is kept as it is, with no reminder type set.
            if (remindersXmlParameters == null)
            {
                SaveReminderLogs(reminderLogs, reminderHistoryRepository);
                return;
            }

            var remindersInfo = deserializer.DeserializeReminders(remindersXmlParameters);
            // A null result is handled like a missing setting: all logs are saved untyped.
            if (remindersInfo == null)
            {
                SaveReminderLogs(reminderLogs, reminderHistoryRepository);
                return;
            }
            
            // Only one reminder with id 0 per kind is remembered; if several appear, the earlier
            // one is saved and scheduled when a later one replaces it.
            WM unsavedWeeklyReminder = null;
            STR unsavedStructuredReminder = null;
            // Records which kind was deferred most recently, because unsavedReminderLogs is shared
            // by both kinds.
            var weeklyDeferredLast = false;
            List<ReminderScheduleHistoryDbItem> unsavedReminderLogs = null;
            // From here on, only logs whose id matches a converted reminder are saved; rows
            // matching no reminder are left out.
            foreach (var reminderResolver in remindersInfo)
            {
                if (reminderResolver.IsWeeklyReminder)
                {
                    var weeklyReminder = reminderResolver.ToWeeklyReminder();
                    var convertedReminder = ConvertWeeklyReminder(weeklyReminder);
                    // The filtered list holds the same log objects as reminderLogs, so setting the
                    // type or id below changes them in place. Logs with id 0 are matched by every
                    // id-0 reminder, so the type set by the last such reminder stands.
                    var relatedLogs = reminderLogs
                        .Where(log => log.ReminderId == convertedReminder.GetId()).ToList();
                    SetReminderType(relatedLogs, ReminderScheduleHistory.ReminderType.Weekly.ToString());
                    var emptyId = convertedReminder.GetId() == 0;
                    if (!emptyId)
                    {
                        SaveReminderLogs(relatedLogs, reminderHistoryRepository);
                        // A reminder with a real id goes through Insert and is not scheduled here,
                        // while deferred id-0 reminders go through Save and
                        // ScheduleNotificationFor.
                        reminderRepository.Insert(convertedReminder);
                    }
                    else
                    {
                        if (unsavedWeeklyReminder != null)
                        {
                            // The replaced reminder is stored and scheduled, but the logs it had
                            // placed in unsavedReminderLogs are overwritten below without being
                            // saved.
                            reminderRepository.Save(unsavedWeeklyReminder);
                            reminderScheduler.ScheduleNotificationFor(unsavedWeeklyReminder);
                        }
                        unsavedWeeklyReminder = convertedReminder;
                        unsavedReminderLogs = relatedLogs;
                        weeklyDeferredLast = true;
                    }
                }
                else if (reminderResolver.IsStructuredTestReminder)
                {
                    var structuredTestReminder = reminderResolver.ToStructuredTestReminder();
                    // Conversion may change the structured test id through structuredTestIdMapper,
                    // but the log match uses the reminder id, which is copied unchanged.
                    var convertedReminder = ConvertStructuredTestReminder(structuredTestReminder, structuredTestIdMapper);
                    var relatedLogs = reminderLogs
                        .Where(log => log.ReminderId == convertedReminder.GetId()).ToList();
                    SetReminderType(relatedLogs, ReminderScheduleHistory.ReminderType.StructuredTest.ToString());
                    var emptyId = convertedReminder.GetId() == 0;
                    if (!emptyId)
                    {
                        SaveReminderLogs(relatedLogs, reminderHistoryRepository);
                        structuredTestReminderRepository.InsertForTest(convertedReminder);
                    }
                    else
                    {
                        if (unsavedStructuredReminder != null)
                        {
                            structuredTestReminderRepository.SaveForTest(unsavedStructuredReminder);
                            reminderScheduler.ScheduleNotificationForTest(unsavedStructuredReminder);
                        }
                        unsavedStructuredReminder = convertedReminder;
                        unsavedReminderLogs = relatedLogs;
                        weeklyDeferredLast = false;
                    }
                }
                else if (reminderResolver.IsBgEventReminder)
                {
                    // Bg event reminders are converted only as parts of a structured test
                    // reminder. One at top level aborts the upgrade, leaving reminders handled
                    // earlier in the loop already stored.
                    throw new InfoForAnalyticException("reminderUpgradeFailure", "BgEventReminder encountered in incorrect location.");
                }
                else
                {
                    throw new InfoForAnalyticException("reminderUpgradeFailure", "Invalid Reminder encountered while converting reminders.");
                }
            }
            
            // If both a weekly and a structured reminder were deferred, both are saved, and
            // unsavedReminderLogs, holding whichever logs were deferred last, goes to that kind.
            if (unsavedWeeklyReminder != null)
            {
                reminderRepository.Save(unsavedWeeklyReminder);
                if (weeklyDeferredLast)
                {
                    // The id is read after Save, so the logs carry the id the reminder holds once
                    // stored rather than the 0 they were matched by.
                    SetReminderId(unsavedReminderLogs, unsavedWeeklyReminder.GetId());
                    SaveReminderLogs(unsavedReminderLogs, reminderHistoryRepository);
                }
                reminderScheduler.ScheduleNotificationFor(unsavedWeeklyReminder);
            }
            if (unsavedStructuredReminder != null)
            {
                structuredTestReminderRepository.SaveForTest(unsavedStructuredReminder);
                if (!weeklyDeferredLast)
                {
                    SetReminderId(unsavedReminderLogs, unsavedStructuredReminder.GetId());
                    SaveReminderLogs(unsavedReminderLogs, reminderHistoryRepository);
                }
                reminderScheduler.ScheduleNotificationForTest(unsavedStructuredReminder);
            }
        }

        /// <summary>
        /// Mutates the items in place; callers rely on this because the same objects are then
        /// passed to SaveReminderLogs.
        /// </summary>
        private static void SetReminderId(List<ReminderScheduleHistoryDbItem> reminderLogs, int id)
        {
            foreach (var reminderLog in reminderLogs)
            {
                reminderLog.ReminderId = id;
            }
        }

        /// <summary>
        /// Saves one item at a time; an exception from the repository stops the loop and leaves
        /// earlier items saved.
        /// </summary>
        private static void SaveReminderLogs(IEnumerable<ReminderScheduleHistoryDbItem> reminderLogs,
            IReminderHistoryRepository repository)
        {
            foreach (var log in reminderLogs)
            {
                repository.Save(log);
            }
        }
        
        /// <summary>
        /// Stores the enum name as a string, e.g. ReminderType.Weekly.ToString() gives "Weekly".
        /// </summary>
        private static void SetReminderType(List<ReminderScheduleHistoryDbItem> reminderLogs, string reminderType)
        {
            foreach (var log in reminderLogs)
            {
                log.ReminderType = reminderType;
            }
        }

        private static IEnumerable<ReminderScheduleHistoryDbItem> UpgradeReminderLogs(Deserializer deserializer,
            SQLiteDatabase database)
        {
            // Reads all columns and all rows with no filter or ordering, so logs come back in the
            // cursor's own row order.
            var cursor = database.Query(ReminderLogTable, null, null, null, null, null, null);
            return GetReminderLogEntry(deserializer, cursor);
        }

        /// <summary>
        /// As an iterator, this reads nothing until the result is enumerated, and the cursor must
        /// stay open until then. An empty table yields nothing because MoveToFirst returns false.
        /// </summary>
        private static IEnumerable<ReminderScheduleHistoryDbItem> GetReminderLogEntry(Deserializer deserializer,
            ICursor cursor)
            {
                if (!cursor.MoveToFirst()) yield break;
                do
                {
                    var expectedTimeLong = CursorUtil.GetLong(cursor, ExpectedTime);
                    var reminderIdInt = CursorUtil.GetInt(cursor, ReminderId);
                    var statusInt = CursorUtil.GetInt(cursor, Status);
                    // The stored expected time goes through a calendar round trip and ends up as
                    // milliseconds since the Unix epoch, the form the history item keeps. The
                    // calendar is built before the id and status checks run.
                    var gregorianCalendar = deserializer.DeserializeCalendar(JavaUtil.ToJavaLong(expectedTimeLong));
                    // A row missing reminderId or status throws and stops the whole upgrade, since
                    // Upgrade enumerates the logs before touching any reminder.
                    if (!reminderIdInt.HasValue || !statusInt.HasValue)
                    {
                        throw new InfoForAnalyticException("reminderUpgradeFailure",
                            "Reminder Log Entry with invalid records encountered.");
                    }

                    yield return new ReminderScheduleHistoryDbItem
                    {
                        Status = statusInt.Value,
                        ExpectedTime = JavaUtil.Convert(gregorianCalendar).TimeInMillisSinceJan1970,
                        ReminderId = reminderIdInt.Value
                    };
                } while (cursor.MoveToNext());
            }

        /// <summary>
        /// Copies every field of the old structured test reminder into a new one. Optional values
        /// are set only inside JavaUtil.IfObjectFromBlueNile or IfStringFromBlueNile callbacks;
        /// when a callback does not run, that field keeps the new reminder's default.
        /// </summary>
        private static STR ConvertStructuredTestReminder(
            SUPERSTR structuredTestReminder,
            Dictionary<int, int> structuredTestIdMapper)
        {
            var id = structuredTestReminder.Id;
            var incomingReminders = structuredTestReminder.Reminders;
            var subtype = structuredTestReminder.SubType;
            var endDate = structuredTestReminder.EndDate;
            var structuredTestId = structuredTestReminder.StructuredTestId;
            var isVibrating = structuredTestReminder.IsVibrating;
            var snoozeEnabled = structuredTestReminder.SnoozeEnabled;
            var toneUri = structuredTestReminder.ToneUriString;
            var activeReminder = structuredTestReminder.ActiveReminder;
            var snoozeCount = structuredTestReminder.SnoozeCount;
            var testableNow = structuredTestReminder.TestableNow;
            var bgTypeForWindow = structuredTestReminder.BgTypeForWindow;
            var nextSubType = structuredTestReminder.NextSubType;
            var previousSubtype = structuredTestReminder.PreviousSubtype;
            var previousBgTypeForWindow = structuredTestReminder.PreviousBgTypeForWindow;

            var reminder = new STR();

            // With a list but no active reminder, the converted bg reminders are added one by one.
            // Otherwise the list, if the helper passes it on, replaces the reminders as a whole,
            // and the active reminder is converted separately.
            if (incomingReminders != null && activeReminder == null)
            {
                foreach (var bgReminder in incomingReminders.Select(ConvertBgEventReminder))
                {
                    reminder.Add(bgReminder);
                }
            }
            else
            {
                JavaUtil.IfObjectFromBlueNile(incomingReminders, (reminderList) =>
                {
                    reminder.SetReminders(reminderList
                        .Select(ConvertBgEventReminder)
                        .ToList());
                });
                JavaUtil.IfObjectFromBlueNile(activeReminder, (incomingActiveReminder) =>
                {
                    reminder.SetActiveReminder(ConvertBgEventReminder(incomingActiveReminder));
                });
            }
            reminder.SetId(id);
            reminder.SetSubType(subtype);
            JavaUtil.IfObjectFromBlueNile(endDate, (incomingEndDate) =>
            {
                reminder.SetEndDate(JavaUtil.Convert(incomingEndDate));
            });
            JavaUtil.IfObjectFromBlueNile(structuredTestId, (testId) =>
            {
                // Old ids are translated through the mapper, e.g. with {3 → 17} an old id 3
                // becomes 17. An id missing from the mapper leaves the structured test id unset.
                int oldStructuredTestId = JavaUtil.Convert(testId);
                if (structuredTestIdMapper.ContainsKey(oldStructuredTestId))
                {
                    reminder.SetStructuredTestId(structuredTestIdMapper[oldStructuredTestId]);
                }
            });
            reminder.SetVibrationEnabled(isVibrating);
            reminder.SetSnoozeEnabled(snoozeEnabled);
            JavaUtil.IfStringFromBlueNile(toneUri, (uriString) =>
            {
                // The single-string System.Uri constructor throws UriFormatException for a
                // relative or malformed string, which would abort the upgrade.
                reminder.SetToneUri(new System.Uri(uriString));
            });
            reminder.SnoozeCount = snoozeCount;
            JavaUtil.IfObjectFromBlueNile(testableNow, (testableNowGreg) =>
            {
                reminder.SetTestableNow(JavaUtil.Convert(testableNowGreg));
            });
            JavaUtil.IfObjectFromBlueNile(bgTypeForWindow, (bgType) =>
            {
                reminder.SetBgEventTypeForWindow(JavaUtil.Convert(bgType));
            });
            reminder.SetNextSubType(nextSubType);
            reminder.SetPreviousSubType(previousSubtype);
            JavaUtil.IfObjectFromBlueNile(previousBgTypeForWindow, (bgType) =>
            {
                reminder.SetPreviousBgEventTypeForWindow(JavaUtil.Convert(bgType));
            });

            return reminder;
        }

        /// <summary>
        /// Builds one new bg event reminder from an old one. It serves both the reminder list and
        /// the active reminder of a structured test reminder.
        /// </summary>
        private static BEWM ConvertBgEventReminder(BRReminder bgEventReminder)
        {
            BgEventType preType = bgEventReminder.PreType;
            BgEventType postType = bgEventReminder.PostType;
            GregorianCalendar configuredTime = bgEventReminder.ConfiguredTime;
            GregorianCalendar postTime = bgEventReminder.PostTime;
            GregorianCalendar lastPreTime = bgEventReminder.LastPreTime;
            int duration = bgEventReminder.Duration;
            bool enablePost = bgEventReminder.EnablePost;
            bool enablePre = bgEventReminder.EnablePre;
            string preSubtype = bgEventReminder.PreSubType;
            string postSubtype = bgEventReminder.PostSubType;
            bool shouldUsePostIndex = bgEventReminder.UsePostIndex;
            GregorianCalendar expirePost = bgEventReminder.ExpirePost;

            var reminder = new BEWM();
            JavaUtil.IfObjectFromBlueNile(preType, (bgPreType) =>
            {
                reminder.SetPreType(JavaUtil.Convert(bgPreType));
            });
            JavaUtil.IfObjectFromBlueNile(postType, (bgPostType) =>
            {
                reminder.SetPostType(JavaUtil.Convert(bgPostType));
            });
            JavaUtil.IfObjectFromBlueNile(configuredTime, (configTime) =>
            {
                reminder.SetConfiguredTime(JavaUtil.Convert(configTime));
            });
            JavaUtil.IfObjectFromBlueNile(postTime, (incomingPostTime) =>
            {
                reminder.SetPostTime(JavaUtil.Convert(incomingPostTime));
            });
            JavaUtil.IfObjectFromBlueNile(lastPreTime, (preTime) =>
            {
                reminder.SetLastPreTime(JavaUtil.Convert(preTime));
            });
            // The old integer duration is read as minutes, e.g. 90 becomes a TimeSpan of 1 hour 30
            // minutes.
            reminder.SetDuration(System.TimeSpan.FromMinutes(duration));
            reminder.SetEnablePost(enablePost);
            reminder.SetEnablePre(enablePre);
            reminder.SetPreSubType(preSubtype);
            reminder.SetPostSubType(postSubtype);
            reminder.SetShouldUsePostIndex(shouldUsePostIndex);
            JavaUtil.IfObjectFromBlueNile(expirePost, (expTime) =>
            {
                reminder.SetExpirePost(JavaUtil.Convert(expTime));
            });
            return reminder;
        }

        /// <summary>
        /// ConfiguredTime is converted directly, not inside an IfObjectFromBlueNile callback as
        /// EndDate is.
        /// </summary>
        private static WM ConvertWeeklyReminder(Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder weeklyReminder)
        {
            var reminder = new WM();
            reminder.SetConfiguredTime(JavaUtil.Convert(weeklyReminder.ConfiguredTime));
            JavaUtil.IfObjectFromBlueNile(weeklyReminder.EndDate, (endDate) =>
            {
                reminder.SetEndDate(JavaUtil.Convert(endDate));
            });
            reminder.SetRecurrenceOnWeekdays(weeklyReminder.GetChosenDays());
            // The old id is kept as is; an id of 0 is what makes Upgrade defer this reminder.
            reminder.SetId(weeklyReminder.Id);
            reminder.SetName(weeklyReminder.Name);
            reminder.SetSnoozeEnabled(weeklyReminder.SnoozeEnabled);
            reminder.SetType(weeklyReminder.Type);
            reminder.SetSubType(weeklyReminder.SubType);
            reminder.SetEnabled(weeklyReminder.IsEnabled);
            reminder.SetVibrationEnabled(weeklyReminder.VibrationEnabled);
            JavaUtil.IfStringFromBlueNile(weeklyReminder.ToneUriString, (uriString) =>
            {
                reminder.SetToneUri(new System.Uri(uriString));
            });
            reminder.SetIsRepeating(weeklyReminder.IsRepeating);
            reminder.SnoozeCount = weeklyReminder.SnoozeCount;
            return reminder;
        }
    }
}
