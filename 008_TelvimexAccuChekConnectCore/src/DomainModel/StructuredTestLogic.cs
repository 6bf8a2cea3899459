using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
	/// <summary>
	/// Base for structured-test validation. TestType, EventType and SubType are static and so are
	/// shared by every instance.
	/// </summary>
	public abstract class StructuredTestLogic
	{
		/// <summary>
		/// The structured test type.
		/// </summary>
		protected internal static StructuredTestType TestType;

		/// <summary>
		/// The structured test event type.
		/// </summary>
		protected internal static StructuredTestEventType EventType;

		/// <summary>
		/// Subtype
		/// </summary>
		protected internal static string SubType;

		/// <summary>
		/// The days per test.
		/// </summary>
		protected internal const int DaysPerTest = 3;

		/// <summary>
		/// The events per day.
		/// </summary>
		protected internal const int EventsPerDay = 7;

		/// <summary>
		/// The whether this entry is being edited vs created
		/// </summary>
		protected internal bool IsEditing;

		/// <summary>
		/// The current time (for validation)
		/// </summary>
		protected internal DateTimeWrapper CurrentTime;

		/// <summary>
		/// Valid event types for this test and existing entries
		/// </summary>
		protected internal List<BgEvent> ValidEventTypes;

		/// <summary>
		/// Validates the entry (implicitly for the live pair)
		/// </summary>
		/// <returns>The entry data.</returns>
		/// <param name="currentTime">Current time.</param>
		/// <param name="entry">Entry.</param>
		/// <param name="isEditing">If set to <c>true</c> is editing.</param>
		protected IEnumerable<string> ValidateEntry(DateTimeWrapper currentTime, LogBookEntry entry, bool isEditing)
		{
			// Set first because ValidateEditingWindow reads CurrentTime.
			CurrentTime = currentTime;
			IsEditing = isEditing;

			// The checks run in a fixed order, and only the first group that has errors is
			// returned.
			List<string> eventErrorList = ValidateEvent(entry).ToList();
			if (eventErrorList.Any())
			{
				return eventErrorList;
			}

			List<string> givenErrorList = ValidateEntryGivenOtherEntries(entry);
			if (givenErrorList.Any())
			{
				return givenErrorList;
			}

			List<string> rangeErrorList = ValidateTimeRange(entry);
			if (rangeErrorList.Any())
			{
				return rangeErrorList;
			}

			List<string> editingErrorList = ValidateEditingWindow(entry).ToList();
			if (editingErrorList.Any())
			{
				return editingErrorList;
			}

			List<string> validationDataErrorList = ValidateEntryData(entry).ToList();
			if (validationDataErrorList.Any())
			{
				return validationDataErrorList;
			}

			return Enumerable.Empty<string>();
		}

		/// <summary>
		/// Validates the entry as an entry.
		/// </summary>
		/// <returns>The entry data.</returns>
		/// <param name="entry">Entry.</param>
		public abstract IEnumerable<string> ValidateEntryData(LogBookEntry entry);

		/// <summary>
		/// Validates entry given other entries.
		/// </summary>
		/// <returns>The entry given other entries.</returns>
		/// <param name="entry">Entry.</param>
		public abstract List<string> ValidateEntryGivenOtherEntries(LogBookEntry entry);

		/// <summary>
		/// Validates the time range of the proposed entry (for editing window errors)
		/// </summary>
		/// <returns>The time range.</returns>
		/// <param name="entry">Entry.</param>
		public abstract List<string> ValidateTimeRange(LogBookEntry entry);

		/// <summary>
		/// Validates the event.
		/// </summary>
		/// <returns>The event.</returns>
		/// <param name="entry">Entry.</param>
		public abstract IEnumerable<string> ValidateEvent(LogBookEntry entry);

		public virtual IEnumerable<string> ValidateEditingWindow(LogBookEntry entry)
		{
			DateTimeWrapper[] validTimes = GetValidEditingTimeRange(entry);

			// Index 0 is the earliest and index 1 the latest allowed current time. A null bound
			// leaves that side open.
			if (validTimes[0] != null && CurrentTime.Before(validTimes[0]))
			{
				return new List<string> { ErrorResources.ErrorEntryInvalidEditTime };
			}

			if (validTimes[1] != null && CurrentTime.After(validTimes[1]))
			{
				return new List<string> { ErrorResources.ErrorEntryInvalidEditTime };
			}

			return Enumerable.Empty<string>();
		}

		/// <summary>
		/// Computes the valid editing time range.
		/// </summary>
		/// <returns>The valid editing time range (null where no valid range exists)</returns>
		/// <param name="entry">Entry.</param>
		protected internal abstract DateTimeWrapper[] GetValidEditingTimeRange(LogBookEntry entry);

		/// <summary>
		/// Sets the post meal test time in the time ranges array
		/// </summary>
		/// <param name="baseTimes">base times</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPostMealTimes(DateTimeWrapper[] baseTimes, DateTimeWrapper[] result)
		{
			SetTimeRanges(baseTimes, result, 60, 180);
		}

		/// <summary>
		/// Sets the pre meal test time in the ranges array
		/// </summary>
		/// <param name="baseTimes">base times</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPreMealTimes(DateTimeWrapper[] baseTimes, DateTimeWrapper[] result)
		{
			SetTimeRanges(baseTimes, result, -120, 120);
		}

		/// <summary>
		/// Sets the post meal test time in the time ranges array
		/// </summary>
		/// <param name="baseTime">base time</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPostMealTime(DateTimeWrapper baseTime, DateTimeWrapper[] result)
		{
			SetTimeRanges(new []{ baseTime }, result, 60, 180);
		}

		/// <summary>
		/// Sets the pre meal test time in the ranges array
		/// </summary>
		/// <param name="baseTime">base time</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPreMealTime(DateTimeWrapper baseTime, DateTimeWrapper[] result)
		{
			SetTimeRanges(new []{ baseTime }, result, -120, 120);
		}

		/// <summary>
		/// Sets the pre bedtime test time in the ranges array
		/// </summary>
		/// <param name="baseTime">base time</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPreBedtimeTime(DateTimeWrapper baseTime, DateTimeWrapper[] result)
		{
			SetTimeRanges(new []{ baseTime }, result, -120, 120);
		}

		/// <summary>
		/// Sets the post fast test time in the ranges array
		/// </summary>
		/// <param name="baseTime">base time</param>
		/// <param name="result">entire array of results</param>
		protected internal static void SetPostFastTime (DateTimeWrapper baseTime, DateTimeWrapper[] result)
		{
			// 120 to 1080 minutes matches the 2 to 18 hour post-fasting window.
			SetTimeRanges (new []{ baseTime }, result, 120, 1080);
		}

		/// <summary>
		/// Writes into result at slots 2i and 2i+1, so result needs at least 2×baseTimes.Length
		/// slots. Each base time has its time-of-day fields cleared through Mutate before the
		/// minute offsets are added, e.g. -120/120 gives minus 2 hours to plus 2 hours.
		/// </summary>
		protected internal static void SetTimeRanges(DateTimeWrapper[] baseTimes, DateTimeWrapper[] result, int preMinutes, int postMinutes)
		{
			//computation utility method
			for (int i = 0; i < baseTimes.Length; i++)
			{
				DateTimeWrapper day = baseTimes[i];
				DateTimeWrapper min, max;

				day = day.Mutate(null, null, null, null, null, 0, 0);
				min = day.Add(System.TimeSpan.FromMinutes(preMinutes));
				result[2 * i] = min;
				max = day.Add(System.TimeSpan.FromMinutes(postMinutes));
				result[2 * i + 1] = max;
			}
		}
	}
}
