/*
 * Declares the contract for one user reminder: when it next fires, its id, name, type and subtype,
 * alert sound, vibration, snooze state, enabled flag and weekday recurrence. The time a firing is
 * worked out against comes from the caller.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// A reminder the user set up: fires at its time of day, once or on chosen weekdays, until an
    /// optional end date.
    /// </summary>
    public interface IReminder
    {
        /// <summary>
        /// The current time is an argument rather than read from a clock, so the next firing can be
        /// worked out for any moment, not only the present.
        /// </summary>
        DateTimeWrapper NextReminder(DateTimeWrapper now);
        void SetEndDate(DateTimeWrapper stop);
        DateTimeWrapper GetTimestamp();
        void SetTimestamp(DateTimeWrapper timestamp);
        int GetId();
        void SetId(int id);
        string GetName();
        void SetName(string name);
        string Type { get; }
        void SetType(string type);
        string GetSubType();
        void SetSubType(string subType);
        Uri GetToneUri();
        void SetToneUri(Uri ringtoneUri);
        bool GetVibrationEnabled();
        void SetVibrationEnabled(bool isChecked);
        bool GetSnoozeEnabled();
        void SetSnoozeEnabled(bool isChecked);
        bool CanSnooze();
        void Snooze();
        /// <summary>
        /// The count has a public setter as well as ResetSnoozeCount, so a stored count can be put
        /// back as it was.
        /// </summary>
        int SnoozeCount { get; set; }
        void ResetSnoozeCount();
        void SetEnabled(bool isEnabled);
        bool IsEnabled();
        bool[] GetRecurrenceOnWeekdays();
        bool[] GetWrappedRecurrenceDays();
        void SetRecurrenceOnWeekdays(bool[] chosenDays);
        bool GetIsRepeating();
        void SetIsRepeating(bool isRepeating);
        string GetDisplayTitle();
    }
}
