/*
 * Stores the state that the three-day profile and testing in pairs share, as plain fields reached
 * through virtual Get/Set pairs and a few read-only properties. Json.NET is told to serialize
 * fields, private and protected ones included, and not properties. Field names therefore fix the
 * stored shape, and renaming a field changes what is written and read back. Subclasses use the
 * protected constructor and fields, while the public constructor leaves every field at its
 * default.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// What the three-day profile and testing in pairs share: identity, schedule, status and
    /// reminder choice. The meal times belong to the three-day profile, the event, its subtype and
    /// the three answers to testing in pairs. Only fields are serialized.
    /// </summary>
    [JsonObject(MemberSerialization.Fields)]
    public class StructuredTest
    {
        /// <summary>
        /// Id exposes no setter, so SetId is the only way to change this value after construction.
        /// </summary>
        private int _id;
        private string _uuid;
        /// <summary>
        /// This is kept apart from _startDate. SetStartDate does not touch this text and
        /// SetStartDateText does not touch the date, so callers must keep the two in step.
        /// </summary>
        private string _startDateText;
        private StructuredTestStatus _status;
        private StructuredTestReminderType _reminderType;
        private Core.Time _lunchTime;
        private Core.Time _dinnerTime;
        private Core.Time _bedTime;
        /// <summary>
        /// Null means no event has been chosen, which is the state after either constructor.
        /// </summary>
        private StructuredTestEventType? _eventType;
        private string _eventSubtype;
        private string _response1;
        private string _response2;
        private string _response3;

        /// <summary>
        /// This is read and written through the StartDate property, whose setter is protected, so
        /// outside code changes it through SetStartDate.
        /// </summary>
        private DateTimeWrapper _startDate;
        /// <summary>
        /// This is protected rather than private so subclasses can reach it directly; under field
        /// serialization it is still written out.
        /// </summary>
        protected Core.Time BreakfastTime;
        /// <summary>
        /// The Type property reads this field directly, so an override of SetType that skips
        /// assigning it leaves Type unchanged.
        /// </summary>
        protected StructuredTestType TestType;

        public StructuredTest()
        {
        }

        /// <summary>
        /// Fills in the schedule, reminder choice, type and status. The id, UUID, event, subtype
        /// and three responses stay at their defaults of 0 or null.
        /// </summary>
        protected StructuredTest(DateTimeWrapper startDate, string startDateText, Core.Time breakfastTime, Core.Time lunchTime,
            Core.Time dinnerTime, Core.Time bedTime, StructuredTestReminderType reminderType, StructuredTestType type,
            StructuredTestStatus status)
        {
            StartDate = startDate;
            _startDateText = startDateText;
            BreakfastTime = breakfastTime;
            _lunchTime = lunchTime;
            _dinnerTime = dinnerTime;
            _bedTime = bedTime;
            _reminderType = reminderType;
            TestType = type;
            _status = status;
        }

        public DateTimeWrapper StartDate
        {
            get { return _startDate; }
            protected set { _startDate = value; }
        }

        public int Id
        {
            get { return _id; }
        }

        public StructuredTestEventType? EventType
        {
            get { return _eventType; }
        }

        public StructuredTestType Type
        {
            get { return TestType; }
        }

        public virtual void SetType(StructuredTestType type)
        {
            TestType = type;
        }

        public virtual int GetId()
        {
            return _id;
        }

        public virtual void SetId(int id)
        {
            _id = id;
        }

        public virtual string GetUUID()
        {
            return _uuid;
        }

        public virtual void SetUUID(string uuid)
        {
            _uuid = uuid;
        }

        public virtual DateTimeWrapper GetStartDate()
        {
            return StartDate;
        }

        public virtual void SetStartDate(DateTimeWrapper startDate)
        {
            StartDate = startDate;
        }

        public virtual string GetStartDateText()
        {
            return _startDateText;
        }

        public virtual void SetStartDateText(string startDateText)
        {
            _startDateText = startDateText;
        }

        public virtual StructuredTestStatus GetStatus()
        {
            return _status;
        }

        public virtual void SetStatus(StructuredTestStatus status)
        {
            _status = status;
        }

        public virtual StructuredTestReminderType GetReminderType()
        {
            return _reminderType;
        }

        public virtual void SetReminderType(StructuredTestReminderType reminderType)
        {
            _reminderType = reminderType;
        }

        public virtual Core.Time GetBreakfastTime()
        {
            return BreakfastTime;
        }

        public virtual void SetBreakfastTime(Core.Time time)
        {
            BreakfastTime = time;
        }

        public virtual Core.Time GetLunchTime()
        {
            return _lunchTime;
        }

        public virtual void SetLunchTime(Core.Time time)
        {
            _lunchTime = time;
        }

        public virtual Core.Time GetDinnerTime()
        {
            return _dinnerTime;
        }

        public virtual void SetDinnerTime(Core.Time time)
        {
            _dinnerTime = time;
        }

        public virtual Core.Time GetBedTime()
        {
            return _bedTime;
        }

        public virtual void SetBedTime(Core.Time time)
        {
            _bedTime = time;
        }

        /// <summary>
        /// EventType returns the same field, but GetEventType is virtual and can be overridden,
        /// while the property cannot.
        /// </summary>
        public virtual StructuredTestEventType? GetEventType()
        {
            return _eventType;
        }

        public virtual void SetEventType(StructuredTestEventType? eventType)
        {
            _eventType = eventType;
        }

        public virtual string GetEventSubtype()
        {
            return _eventSubtype;
        }

        public virtual void SetEventSubtype(string eventSubtype)
        {
            _eventSubtype = eventSubtype;
        }

        /// <summary>
        /// The response is free text with no check on its content, and it is null until set.
        /// </summary>
        public virtual string GetResponse1()
        {
            return _response1;
        }

        public virtual void SetResponse1(string response)
        {
            _response1 = response;
        }

        public virtual string GetResponse2()
        {
            return _response2;
        }

        public virtual void SetResponse2(string response)
        {
            _response2 = response;
        }

        public virtual string GetResponse3()
        {
            return _response3;
        }

        public virtual void SetResponse3(string response)
        {
            _response3 = response;
        }
    }
}
