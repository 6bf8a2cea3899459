/*
 * Implements IReminder with almost no behaviour. GetSubType and Type return null and SnoozeCount
 * is a plain stored property. Every other member throws NotImplementedException. Code holding an
 * instance can read the type, subtype and snooze count, but any other call ends in an exception.
 */
namespace Telvimex.AccuChekConnect.Presentation.Settings.Reminders
{
    using System;
    using Core;
    using Core.DomainModel;

    /// <summary>
    /// Internal, so it can be created only within this assembly.
    /// </summary>
    internal class NullReminder : IReminder
    {
        /// <summary>
        /// Throws rather than returning a date, so no next occurrence can be computed from this
        /// object.
        /// </summary>
        public DateTimeWrapper NextReminder(DateTimeWrapper now)
        {
            throw new NotImplementedException();
        }

        public void SetEndDate(DateTimeWrapper stop)
        {
            throw new NotImplementedException();
        }

        public DateTimeWrapper GetTimestamp()
        {
            throw new NotImplementedException();
        }

        public void SetTimestamp(DateTimeWrapper timestamp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null instead of throwing, so a caller comparing it with a string gets false
        /// rather than an exception.
        /// </summary>
        public string GetSubType()
        {
            return null;
        }

        /// <summary>
        /// Reading the id throws, so this object cannot be used where a reminder's id is checked.
        /// </summary>
        public int GetId()
        {
            throw new NotImplementedException();
        }

        public void SetId(int nextId)
        {
            throw new NotImplementedException();
        }

        public string GetName()
        {
            throw new NotImplementedException();
        }

        public Uri GetToneUri()
        {
            throw new NotImplementedException();
        }

        public bool GetVibrationEnabled()
        {
            throw new NotImplementedException();
        }

        public bool CanSnooze()
        {
            throw new NotImplementedException();
        }

        public void Snooze()
        {
            throw new NotImplementedException();
        }

        public void ResetSnoozeCount()
        {
            throw new NotImplementedException();
        }

        public void SetEnabled(bool @checked)
        {
            throw new NotImplementedException();
        }

        public bool IsEnabled()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No weekday array exists; a caller that indexes recurrence days gets the exception before
        /// any indexing happens.
        /// </summary>
        public bool[] GetRecurrenceOnWeekdays()
        {
            throw new NotImplementedException();
        }

        public bool[] GetWrappedRecurrenceDays()
        {
            throw new NotImplementedException();
        }

        public void SetRecurrenceOnWeekdays(bool[] recurrenceOnWeekdays)
        {
            throw new NotImplementedException();
        }

        public void SetToneUri(Uri ringtoneUri)
        {
            throw new NotImplementedException();
        }

        public void SetType(string @string)
        {
            throw new NotImplementedException();
        }

        public void SetSubType(string @string)
        {
            throw new NotImplementedException();
        }

        public void SetName(string @string)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Null type, paired with the null subtype above. These two and SnoozeCount are the only
        /// members that answer without throwing.
        /// </summary>
        public string Type { get { return null; } }
        /// <summary>
        /// Auto-property, so a snooze count set here is kept and read back, unlike the snooze
        /// methods, which throw.
        /// </summary>
        public int SnoozeCount { get; set; }

        public bool GetSnoozeEnabled()
        {
            throw new NotImplementedException();
        }

        public bool GetIsRepeating()
        {
            throw new NotImplementedException();
        }

        public void SetSnoozeEnabled(bool isChecked)
        {
            throw new NotImplementedException();
        }

        public void SetVibrationEnabled(bool isChecked)
        {
            throw new NotImplementedException();
        }

        public void SetIsRepeating(bool b)
        {
            throw new NotImplementedException();
        }

        public string GetDisplayTitle()
        {
            throw new NotImplementedException();
        }

        public void ExtendEndDate()
        {
            throw new NotImplementedException();
        }
    }
}
