/*
 * Serves as the abstract base for structured test web data. The constructor stores the uuid
 * through SetExtension, and the start date, reminder type, test type, status and event type go
 * into readonly fields exposed by getters. It also nests the reminder-type value class and the
 * enums for test type, status and event type.
 */
using Telvimex.AccuChekConnect.Core.Web.Model;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	using Extensions;
	using System;
	using System.Runtime.Serialization;

    public abstract class StructuredTest : IWebData
	{
		/// <summary>
		/// Works as a string-valued enum: the constructor is internal, and the shared static
		/// instances All, Post and None each carry a text value. The private field is a DataMember,
		/// so that text is what gets serialized.
		/// </summary>
		[DataContract]
		public sealed class EStructuredTestReminderType
		{
			[DataMember]
			private readonly string value;

			public string Value()
			{
				return value;
			}

            internal EStructuredTestReminderType(string v)
			{
				value = v;
			}

            public static readonly EStructuredTestReminderType All = new EStructuredTestReminderType("All");

            public static readonly EStructuredTestReminderType Post = new EStructuredTestReminderType("Post-Only");

            public static readonly EStructuredTestReminderType None = new EStructuredTestReminderType("None");

		}

		public enum EStructuredTestType
		{
			NONE,
			THREEDAY,
			PAIR
		}

		public enum EStructuredTestStatus
		{
			Stopped,
			Scheduled,
			Running,
			Completed
		}

		public enum EStructuredTestEventType
		{
			Lunch,
			Exercise,
			High_bG,
			Low_bG,
			Insulin,
			Bedtime,
			Breakfast,
			Dinner
		}

		private readonly DateTimeWrapper mStartDate;

		private readonly e_ReminderType mReminderType;
		private readonly EStructuredTestType? mType;
		private readonly e_TestStatus mStatus;
		private readonly e_EventType1? mEventType;

		private string _mExtension;

		public StructuredTest (
			string uuid,
			DateTimeWrapper startDate,
			e_ReminderType reminderType,
			EStructuredTestType? type,
			e_TestStatus status,
			e_EventType1? eventType)
		{
			// The uuid is held as the extension value. SetExtension is public, so this is the only
			// base-class state that can be replaced after construction.
			SetExtension(uuid);
			this.mStartDate = startDate;
			this.mReminderType = reminderType;
			this.mType = type;
			this.mStatus = status;
			this.mEventType = eventType;
		}

		public virtual DateTimeWrapper GetStartDate ()
		{
			return mStartDate;
		}

		public virtual e_ReminderType GetReminderType ()
		{
			return mReminderType;
		}

		public virtual EStructuredTestType? Type {
			get {
				return mType;
			}
		}

		public virtual e_EventType1? GetEventType ()
		{
			return mEventType;
		}

		public virtual e_TestStatus GetStatus ()
		{
			return mStatus;
		}

		public virtual String GetExtension ()
		{
			return _mExtension;
		}

		public void SetExtension (String mExtension)
		{
			this._mExtension = mExtension;
		}
	}
}
