// Stand-in for android.app.AlarmManager: keeps the alarms the app schedules; the host asks it to fire the
// alarms that are due at a given time, which sends their pending intents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.App
{
    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }

    public class AlarmManager : Java.Lang.Object
    {
        /// <summary>One scheduled alarm. Trigger time in milliseconds since 1970 (UTC) for RTC alarms.</summary>
        public sealed class ScheduledAlarm
        {
            internal ScheduledAlarm(AlarmType type, long triggerAtMillis, PendingIntent operation)
            {
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                Operation = operation;
            }

            public AlarmType Type { get; }

            public long TriggerAtMillis { get; }

            public PendingIntent Operation { get; }
        }

        readonly List<ScheduledAlarm> alarms = new List<ScheduledAlarm>();

        internal AlarmManager()
        {
        }

        void Schedule(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (alarms)
            {
                // As on Android, an alarm for the same pending intent replaces the earlier one.
                alarms.RemoveAll(a => a.Operation == operation);
                alarms.Add(new ScheduledAlarm(type, triggerAtMillis, operation));
            }
        }

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Schedule(type, triggerAtMillis, operation);
        }

        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Schedule(type, triggerAtMillis, operation);
        }

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                alarms.RemoveAll(a => a.Operation == operation);
            }
        }

        /// <summary>Host hook: the alarms now scheduled, soonest first.</summary>
        public IList<ScheduledAlarm> ScheduledAlarms
        {
            get { lock (alarms) { return alarms.OrderBy(a => a.TriggerAtMillis).ToList(); } }
        }

        /// <summary>
        /// Host hook: fires, soonest first, every alarm due at <paramref name="nowMillis"/> (milliseconds since
        /// 1970 UTC for RTC alarms, <see cref="Android.OS.SystemClock.ElapsedRealtime"/> for elapsed ones): the
        /// alarm is removed and its pending intent sent (a broadcast reaches its receiver when the host next
        /// pumps the UI thread). Returns those fired.
        /// </summary>
        public IList<ScheduledAlarm> FireDueAlarms(long nowMillis)
        {
            List<ScheduledAlarm> fired;
            lock (alarms)
            {
                fired = alarms
                    .Where(a => a.TriggerAtMillis <= (a.Type == AlarmType.ElapsedRealtime || a.Type == AlarmType.ElapsedRealtimeWakeup
                        ? Android.OS.SystemClock.ElapsedRealtime()
                        : nowMillis))
                    .OrderBy(a => a.TriggerAtMillis)
                    .ToList();
                alarms.RemoveAll(fired.Contains);
            }
            foreach (var alarm in fired.Where(a => !a.Operation.IsCancelled))
            {
                alarm.Operation.Send();
            }
            return fired;
        }

        /// <summary>Host hook: fires the alarms due now, by the machine's clock.</summary>
        public IList<ScheduledAlarm> FireDueAlarms()
        {
            return FireDueAlarms(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }
    }
}
