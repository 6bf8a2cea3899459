/*
 * Turns the XML in which the earlier app kept its reminders into peer objects that Java can read.
 * ReadAll parses the whole string and walks the root's direct children in document order. It hands
 * each child to Read, which picks WeeklyReminder, StructuredTestReminder or BgEventReminder by
 * element name. Each constructor then pulls its own attributes through the shared Text, Int, Bool
 * and Calendar helpers. Every child becomes one ReminderResolver, which Java asks for its kind
 * before converting it. A structured test reminder parses its nested bgEventReminder children
 * itself, so those never appear as separate resolvers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GregorianCalendar = Java.Util.GregorianCalendar;

namespace Com.Telvimex.Peers
{
    /// <summary>
    /// Java side of com.telvimex.bluenileupgraderandroidcomponent.ReminderResolver: tells which
    /// kind of reminder one entry of the previous app's stored reminders is.
    /// <para>
    /// The previous app kept its reminders as XML in its preferences: a root element holding one
    /// element per reminder, weeklyReminder, structuredTestReminder or bgEventReminder, whose
    /// attributes are the reminder's properties (named after their getters). Calendars are
    /// milliseconds since 1970 (UTC), enums their constant names, chosenDays seven comma-separated
    /// booleans. A structuredTestReminder holds its bgEventReminder elements; the one marked
    /// active="true" is also its active reminder.
    /// </para>
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/bluenileupgraderandroidcomponent/ReminderResolver")]
    public sealed class ReminderResolver
    {
        /// <summary>
        /// The parsed reminder, or null when the element's name matched no known kind; in that case
        /// every Is method answers false and both To methods return null.
        /// </summary>
        private readonly object _reminder;

        /// <summary>
        /// Private, so resolvers come only from ReadAll, one per direct child of the root.
        /// </summary>
        private ReminderResolver(object reminder)
        {
            _reminder = reminder;
        }

        public bool IsWeeklyReminder()
        {
            return _reminder is WeeklyReminder;
        }

        public bool IsStructuredTestReminder()
        {
            return _reminder is StructuredTestReminder;
        }

        /// <summary>
        /// True only for a bgEventReminder that is a direct child of the root; those nested inside
        /// a structured test reminder never get a resolver.
        /// </summary>
        public bool IsBgEventReminder()
        {
            return _reminder is BgEventReminder;
        }

        /// <summary>
        /// Returns null rather than throwing when the wrapped reminder is another kind, so a caller
        /// that skips IsWeeklyReminder gets null.
        /// </summary>
        public WeeklyReminder ToWeeklyReminder()
        {
            return _reminder as WeeklyReminder;
        }

        public StructuredTestReminder ToStructuredTestReminder()
        {
            return _reminder as StructuredTestReminder;
        }

        /// <summary>One resolver per stored reminder; null for no XML or XML that does not parse.</summary>
        internal static List<ReminderResolver> ReadAll(string xml)
        {
            // Null and empty input both give null rather than an empty list; a root with no
            // children is what yields an empty list.
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            XElement root;
            // Only malformed XML is caught here; a bad number inside a well-formed attribute
            // throws later, from Int or Calendar, and passes out of ReadAll.
            try
            {
                // The root's name is not checked; it is only a container, and its children are the
                // reminders.
                root = XDocument.Parse(xml).Root;
            }
            catch (XmlException)
            {
                return null;
            }

            // Unknown elements still produce a resolver wrapping null, so the list has one entry
            // per direct child; three children with one unknown give three resolvers.
            return root.Elements().Select(e => new ReminderResolver(Read(e))).ToList();
        }

        /// <summary>The reminder an element stands for; null for an element of no known kind.</summary>
        private static object Read(XElement element)
        {
            // Matching uses the local name only and is case-sensitive, so a namespaced
            // weeklyReminder still matches but WeeklyReminder does not.
            switch (element.Name.LocalName)
            {
                case "weeklyReminder":
                    return new WeeklyReminder(element);
                case "structuredTestReminder":
                    return new StructuredTestReminder(element);
                case "bgEventReminder":
                    return new BgEventReminder(element);
                default:
                    return null;
            }
        }

        internal static string Text(XElement element, string name)
        {
            // The explicit string conversion of XAttribute yields null for an absent attribute,
            // which the other helpers treat as not set.
            return (string)element.Attribute(name);
        }

        internal static int Int(XElement element, string name)
        {
            var text = Text(element, name);
            // A missing attribute reads as 0; a present one must be an invariant-culture integer
            // like "-5", and text such as "" or "1.5" throws FormatException.
            return text == null ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static bool Bool(XElement element, string name)
        {
            // Only the text true, in any letter case, gives true; missing, "1", "yes" or padded
            // text such as " true" all give false.
            return string.Equals(Text(element, name), "true", StringComparison.OrdinalIgnoreCase);
        }

        internal static GregorianCalendar Calendar(XElement element, string name)
        {
            var text = Text(element, name);
            // The attribute holds epoch milliseconds, so "86400000" gives a calendar one day past
            // the epoch; a missing attribute gives null, not a calendar for the current time.
            return text == null ? null : new GregorianCalendar { TimeInMillis = long.Parse(text, CultureInfo.InvariantCulture) };
        }
    }

    /// <summary>Java side of com.telvimex.acconnect.application.reminders.WeeklyReminder.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/reminders/WeeklyReminder")]
    public sealed class WeeklyReminder
    {
        /// <summary>
        /// Always seven entries, fixed by the constructor, and kept private so only copies leave
        /// the object.
        /// </summary>
        private readonly bool[] _chosenDays;

        internal WeeklyReminder(XElement e)
        {
            Id = ReminderResolver.Int(e, "id");
            Name = ReminderResolver.Text(e, "name");
            Type = ReminderResolver.Text(e, "type");
            SubType = ReminderResolver.Text(e, "subType");
            ConfiguredTime = ReminderResolver.Calendar(e, "configuredTime");
            EndDate = ReminderResolver.Calendar(e, "endDate");
            IsEnabled = ReminderResolver.Bool(e, "isEnabled");
            IsRepeating = ReminderResolver.Bool(e, "isRepeating");
            SnoozeEnabled = ReminderResolver.Bool(e, "snoozeEnabled");
            SnoozeCount = ReminderResolver.Int(e, "snoozeCount");
            VibrationEnabled = ReminderResolver.Bool(e, "vibrationEnabled");
            ToneUriString = ReminderResolver.Text(e, "toneUriString");
            // A missing attribute becomes an empty string, whose Split gives one empty entry, so
            // every day ends up false.
            var days = (ReminderResolver.Text(e, "chosenDays") ?? "").Split(',');
            // Position i copies entry i of the stored list after trimming and a case-insensitive
            // compare. Absent positions are false and entries past the seventh are dropped, so
            // "true, false,TRUE" gives true, false, true and four falses.
            _chosenDays = Enumerable.Range(0, 7).Select(i => i < days.Length && days[i].Trim().Equals("true", StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        public int Id { get; }
        public string Name { get; }
        public string Type { get; }
        public string SubType { get; }
        public GregorianCalendar ConfiguredTime { get; }
        public GregorianCalendar EndDate { get; }
        public bool IsEnabled { get; }
        public bool IsRepeating { get; }
        public bool SnoozeEnabled { get; }
        public int SnoozeCount { get; }
        public bool VibrationEnabled { get; }
        public string ToneUriString { get; }

        public bool[] GetChosenDays()
        {
            // Returns a copy, so a caller editing the array cannot change this reminder.
            return (bool[])_chosenDays.Clone();
        }
    }

    /// <summary>Java side of com.telvimex.acconnect.application.reminders.StructuredTestReminder.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/reminders/StructuredTestReminder")]
    public sealed class StructuredTestReminder
    {
        private readonly string _subType;

        internal StructuredTestReminder(XElement e)
        {
            Id = ReminderResolver.Int(e, "id");
            // Held in a field rather than a property, so GetSubType is the only way to read it.
            _subType = ReminderResolver.Text(e, "subType");
            EndDate = ReminderResolver.Calendar(e, "endDate");
            var testId = ReminderResolver.Text(e, "structuredTestId");
            // Unlike Id, an absent test ID stays null instead of becoming 0, so no test and test 0
            // stay distinct.
            StructuredTestId = testId == null ? (int?)null : int.Parse(testId, CultureInfo.InvariantCulture);
            IsVibrating = ReminderResolver.Bool(e, "isVibrating");
            SnoozeEnabled = ReminderResolver.Bool(e, "snoozeEnabled");
            SnoozeCount = ReminderResolver.Int(e, "snoozeCount");
            ToneUriString = ReminderResolver.Text(e, "toneUriString");
            TestableNow = ReminderResolver.Calendar(e, "testableNow");
            BgTypeForWindow = JavaEnum.ValueOf<BgEventType>(ReminderResolver.Text(e, "bgTypeForWindow"));
            NextSubType = ReminderResolver.Text(e, "nextSubType");
            PreviousSubtype = ReminderResolver.Text(e, "previousSubtype");
            PreviousBgTypeForWindow = JavaEnum.ValueOf<BgEventType>(ReminderResolver.Text(e, "previousBgTypeForWindow"));
            Reminders = new List<BgEventReminder>();
            // Only direct bgEventReminder children are read, in document order; other child
            // elements are ignored.
            foreach (var child in e.Elements("bgEventReminder"))
            {
                var reminder = new BgEventReminder(child);
                Reminders.Add(reminder);
                // If several children are marked active the last one wins, and if none is,
                // ActiveReminder stays null. The active one is the same object that sits in
                // Reminders.
                if (ReminderResolver.Bool(child, "active"))
                {
                    ActiveReminder = reminder;
                }
            }
        }

        public int Id { get; }
        public List<BgEventReminder> Reminders { get; }
        public BgEventReminder ActiveReminder { get; }
        public GregorianCalendar EndDate { get; }
        public int? StructuredTestId { get; }
        public bool IsVibrating { get; }
        public bool SnoozeEnabled { get; }
        public int SnoozeCount { get; }
        public string ToneUriString { get; }
        public GregorianCalendar TestableNow { get; }
        public BgEventType BgTypeForWindow { get; }
        public string NextSubType { get; }
        public string PreviousSubtype { get; }
        public BgEventType PreviousBgTypeForWindow { get; }

        /// <summary>The Java getter is spelled with a capital G.</summary>
        public string GetSubType()
        {
            return _subType;
        }
    }

    /// <summary>Java side of com.telvimex.acconnect.application.reminders.BgEventReminder.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/reminders/BgEventReminder")]
    public sealed class BgEventReminder
    {
        /// <summary>
        /// Also builds the reminders nested in a structured test reminder; their active attribute
        /// is read by the parent, not here.
        /// </summary>
        internal BgEventReminder(XElement e)
        {
            PreType = JavaEnum.ValueOf<BgEventType>(ReminderResolver.Text(e, "preType"));
            PostType = JavaEnum.ValueOf<BgEventType>(ReminderResolver.Text(e, "postType"));
            ConfiguredTime = ReminderResolver.Calendar(e, "configuredTime");
            PostTime = ReminderResolver.Calendar(e, "postTime");
            LastPreTime = ReminderResolver.Calendar(e, "lastPreTime");
            ExpirePost = ReminderResolver.Calendar(e, "expirePost");
            Duration = ReminderResolver.Int(e, "duration");
            EnablePost = ReminderResolver.Bool(e, "enablePost");
            EnablePre = ReminderResolver.Bool(e, "enablePre");
            PreSubType = ReminderResolver.Text(e, "preSubType");
            PostSubType = ReminderResolver.Text(e, "postSubType");
            UsePostIndex = ReminderResolver.Bool(e, "usePostIndex");
        }

        public BgEventType PreType { get; }
        public BgEventType PostType { get; }
        public GregorianCalendar ConfiguredTime { get; }
        public GregorianCalendar PostTime { get; }
        public GregorianCalendar LastPreTime { get; }
        public GregorianCalendar ExpirePost { get; }
        public int Duration { get; }
        public bool EnablePost { get; }
        public bool EnablePre { get; }
        public string PreSubType { get; }
        public string PostSubType { get; }
        public bool UsePostIndex { get; }
    }
}
