/*
 * Declares one structured test's reminders as a group. It holds a list of BgEventReminder that can
 * be read by index, marks one of them as active, and keeps the current, next and previous subtype
 * and event type for the reminder window. The next firing is worked out against a time the caller
 * passes in. The end date can be set, extended or pushed back a day.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// The reminders of one structured test: one BgEventReminder per test event, fired in turn
    /// until the test's end date.
    /// </summary>
    public interface IStructuredTestReminder
    {
        /// <summary>
        /// Like BgEventReminder.NextTime, this takes the current time as an argument rather than
        /// reading a clock.
        /// </summary>
        DateTimeWrapper NextReminder(DateTimeWrapper now);
        void SetEndDate(DateTimeWrapper stop);
        DateTimeWrapper GetEndDate();
        void ExtendEndDate();
        void DeferOneDay();
        int GetId();
        void SetId(int id);
        int GetStructuredTestId();
        void SetStructuredTestId(int structuredTestId);
        bool IsReminderForTest(StructuredTest test);
        int Size();
        void Add(BgEventReminder reminder);
        BgEventReminder GetBgEvent(int i);
        List<BgEventReminder> GetBgEvents();
        void SetReminders(List<BgEventReminder> reminders);
        void SetActiveReminder(BgEventReminder reminder);
        /// <summary>
        /// Takes the same arguments as BgEventReminder.RecordEvent. There, a pre event schedules
        /// the post firing Duration later, and a post event clears it.
        /// </summary>
        void RecordEvent(BgEvent eventType, DateTimeWrapper eventTime);
        void ClearStateOfPostReminders(DateTimeWrapper now);
        string GetSubType();
        void SetSubType(string subType);
        string GetNextSubType();
        void SetNextSubType(string value);
        string GetPreviousSubType();
        void SetPreviousSubType(string value);
        BgEvent GetBgEventTypeForWindow();
        void SetBgEventTypeForWindow(BgEvent value);
        BgEvent GetPreviousBgEventTypeForWindow();
        void SetPreviousBgEventTypeForWindow(BgEvent value);
        Uri GetToneUri();
        void SetToneUri(Uri ringtoneUri);
        bool GetVibrationEnabled();
        void SetVibrationEnabled(bool isChecked);
        bool GetSnoozeEnabled();
        void SetSnoozeEnabled(bool isChecked);
        bool CanSnooze();
        void Snooze();
        int SnoozeCount { get; set; }
        void ResetSnoozeCount();
        string GetDisplayTitle();
    }
}
