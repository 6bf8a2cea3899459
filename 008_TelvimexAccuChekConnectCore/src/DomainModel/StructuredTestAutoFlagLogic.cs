/*
 * Works out which BgEvent context flag to give a logbook reading taken during a structured test.
 * GetTipTestFlag handles a TipTest and GetThreeDayTestFlag handles a ThreeDayTest. Both return
 * BgEvent.None early when the flag is disallowed or there is no current pair or day. Otherwise
 * they compare the reading's time with windows built from the test's scheduled times or from an
 * earlier pre-event entry, using range helpers that all end in the inclusive IsInTimeRange check.
 * The three-day path also skips flags the day already holds and lets FindValidFlag choose among
 * several matches, while CanExplicitFlagChangeTo separately limits which BgEvent an existing meter
 * context flag may become.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Presentation;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.Logging;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
	public class StructuredTestAutoFlagLogic
	{
		/// <summary>
		/// Source type passed to every Logger.Log call in this class; it is the only static state,
		/// so all methods can be called in any order.
		/// </summary>
		private static readonly Type Tag = typeof(StructuredTestAutoFlagLogic);

		/// <summary>
		/// The boolean parameters describe the reading's own meter flags. The result is None when
		/// the flag is disallowed, when the tip has no current pair or event type, or when no case
		/// below matches. Every other branch returns from inside the switch.
		/// </summary>
		public static BgEvent GetTipTestFlag (TipTest tip, LogBookEntry logbookEntry, bool isExplicitFlagPresent, bool isPreMealFlag, bool isPostMealFlag, bool isOtherCasual, bool isFasting, bool isBedtime, bool isNone, bool isDisallowed)
		{
			Logger.Log (Tag, "GetTipTestFlag -> ");
			Logger.Log (Tag, "isExplicitFlagPresent = " + isExplicitFlagPresent);
			Logger.Log (Tag, "isPreMealFlag = " + isPreMealFlag);
			Logger.Log (Tag, "isPostMealFlag = " + isPostMealFlag);
			Logger.Log (Tag, "isOtherCasual = " + isOtherCasual);
			Logger.Log (Tag, "isFasting = " + isFasting);
			Logger.Log (Tag, "isNone = " + isNone);

			if (isDisallowed)
			{
				return BgEvent.None;
			}

			EventPair eventPair = tip.GetCurrentPair ();
			if (eventPair == null)
			{
				return BgEvent.None;
			}

			//determine pre/post test
			bool isPreEvent = true;
			// A pair that already holds a pre-event entry makes this reading the second (post)
			// test of the pair. An empty pair makes it the pre test.
			if (eventPair.GetPreEventEntry () != null)
			{
				isPreEvent = false;
				Logger.Log (Tag, "STRUCTURED TEST: POST EVENT");
			}
			else
			{
				Logger.Log (Tag, "STRUCTURED TEST: PRE EVENT");
			}

			// A null event type skips the switch and reaches the final None.
			StructuredTestEventType? eventType = tip.GetEventType ();
			if (eventType.HasValue)
			{
				switch (eventType.GetValueOrDefault())
				{
				case StructuredTestEventType.EXERCISE:
					// For exercise tests, an explicit meter flag blocks auto-flagging for both the
					// pre and the post reading.
					if (isExplicitFlagPresent)
						return BgEvent.None;

					if (isPreEvent)
					{
						return BgEvent.ExerciseBefore;
					}

					//determine valid range
					long delta = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - eventPair.GetPreEventEntry ().Timestamp.TimeInMillisSinceJan1970;
					// Deltas are absolute epoch milliseconds, so a window that crosses midnight
					// needs no adjustment. Example: a post reading 30 minutes after the pre entry
					// gives 1,800,000 ms, which lies inside 900,000–21,600,000, so ExerciseAfter
					// is returned.
					TimeSpan lowerRange = TimeSpan.FromMinutes (15);
					TimeSpan upperRange = TimeSpan.FromMinutes (6 * 60);
					if (IsInTimeRange (lowerRange.TotalMilliseconds, upperRange.TotalMilliseconds, delta))
					{
						return BgEvent.ExerciseAfter;
					}
					// An out-of-window post reading breaks out of the switch and ends at the final
					// None.
					break;
				case StructuredTestEventType.HIGH_BG:
					// For the high and low bG cases, isNone blocks auto-flagging. In the meal case
					// below, isNone instead allows it.
					if (isNone)
					{
						Logger.Log (Tag, "STRUCTURED TEST: A none meter record flag cannot be auto associated with a high bG test - returning BgEvent.None");
						return BgEvent.None;
					}

					if (isPreEvent)
					{
						if (logbookEntry.BgValue.HasBgValue)
						{
							// The pre reading must be at or above the tip threshold, compared in
							// mg/dL. Example: threshold 250 and reading 240 gives CompareTo < 0,
							// so None is returned. A reading with no bG value skips the check and
							// is still flagged HighBg.
							if (logbookEntry.BgValue.DomainValue.ValueInMgdl ().CompareTo (tip.GetBgThreshold ().ValueInMgdl ()) < 0)
							{
								Logger.Log (Tag, "STRUCTURED TEST: NOT ABOVE OR EQUAL TO HIGH BG - RETURNING");
								return BgEvent.None;
							}
						}
						return BgEvent.HighBg;
					}

					//determine valid range
					long i = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - eventPair.GetPreEventEntry ().Timestamp.TimeInMillisSinceJan1970;
					// The post high-bG reading must come 15 minutes to 4 hours after the pre
					// entry, bounds included.
					TimeSpan lower = TimeSpan.FromMinutes (15);
					TimeSpan upper = TimeSpan.FromMinutes (4 * 60);
					if (IsInTimeRange (lower.TotalMilliseconds, upper.TotalMilliseconds, i))
					{
						return BgEvent.HighBgAfter;
					}
					break;
				case StructuredTestEventType.INSULIN:
					if (isExplicitFlagPresent)
						return BgEvent.None;

					if (isPreEvent)
					{
						return BgEvent.InsulinBefore;
					}

					//determine valid range
					long i2 = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - eventPair.GetPreEventEntry ().Timestamp.TimeInMillisSinceJan1970;
					// The post insulin reading has a wider window: 30 minutes to 23 hours after
					// the pre entry.
					TimeSpan lower2 = TimeSpan.FromMinutes (30);
					TimeSpan upper2 = TimeSpan.FromMinutes (23 * 60);
					if (IsInTimeRange (lower2.TotalMilliseconds, upper2.TotalMilliseconds, i2))
					{
						return BgEvent.InsulinAfter;
					}
					break;
				case StructuredTestEventType.LOW_BG:
					if (isNone)
					{
						Logger.Log (Tag, "STRUCTURED TEST: A none meter record flag cannot be auto associated with a low bG test - returning BgEvent.None");
						return BgEvent.None;
					}

					if (isPreEvent)
					{
						if (logbookEntry.BgValue.HasBgValue)
						{
							// This mirrors the high case: a pre reading above the threshold
							// returns None, and a reading equal to the threshold still counts as
							// LowBg.
							if (logbookEntry.BgValue.DomainValue.ValueInMgdl ().CompareTo (tip.GetBgThreshold ().ValueInMgdl ()) > 0)
							{
								Logger.Log (Tag, "STRUCTURED TEST: NOT BELOW OR EQUAL TO LOW BG - RETURNING");
								return BgEvent.None;
							}
						}
						return BgEvent.LowBg;
					}

					//determine valid range
					long i3 = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - eventPair.GetPreEventEntry ().Timestamp.TimeInMillisSinceJan1970;
					// The post low-bG window is the narrowest: 15 to 60 minutes after the pre
					// entry.
					TimeSpan lower3 = TimeSpan.FromMinutes (15);
					TimeSpan upper3 = TimeSpan.FromMinutes (60);
					if (IsInTimeRange (lower3.TotalMilliseconds, upper3.TotalMilliseconds, i3))
					{
						return BgEvent.LowBgAfter;
					}
					break;
				case StructuredTestEventType.MEAL:
					Logger.Log (Tag, "STRUCTURED TEST: MEAL");
					string meal = tip.GetEventSubtype ();
					// The index is the subtype's position in the ordered display strings, which
					// the cases below log as breakfast, lunch, dinner and bedtime for 0 to 3. An
					// index of -1, or any other value, matches no case and ends at None.
					int index = FindMealInMealList (meal);

					switch (index)
					{
					case 0:
						Logger.Log (Tag, "ST: BREAKFAST");
						if (isPreEvent)
						{
							// Only the breakfast pre case also accepts a fasting flag; lunch and
							// dinner accept none or pre-meal only.
							if ((isNone || isPreMealFlag || isFasting) && IsValidTipPreMealRange (tip, logbookEntry))
								return BgEvent.BreakfastBefore;
						}
						else
						{
							if ((isNone || isPostMealFlag) && IsValidTipPostMealRange (eventPair.GetPreEventEntry (), logbookEntry))
								return BgEvent.BreakfastAfter;
						}
						break;
					case 1:
						Logger.Log (Tag, "STRUCTURED TEST: LUNCH");
						if (isPreEvent)
						{
							if ((isNone || isPreMealFlag) && IsValidTipPreMealRange (tip, logbookEntry))
								return BgEvent.LunchBefore;
						}
						else
						{
							if ((isNone || isPostMealFlag) && IsValidTipPostMealRange (eventPair.GetPreEventEntry (), logbookEntry))
								return BgEvent.LunchAfter;
						}
						break;
					case 2:
						Logger.Log (Tag, "STRUCTURED TEST: DINNER");
						if (isPreEvent)
						{
							if ((isNone || isPreMealFlag) && IsValidTipPreMealRange (tip, logbookEntry))
								return BgEvent.DinnerBefore;
						}
						else
						{
							if ((isNone || isPostMealFlag) && IsValidTipPostMealRange (eventPair.GetPreEventEntry (), logbookEntry))
								return BgEvent.DinnerAfter;
						}
						break;
					case 3:
						Logger.Log (Tag, "STRUCTURED TEST: BEDTIME");
						if (isPreEvent)
						{
							// A pre reading in this case becomes Bedtime. A post reading becomes
							// Fasting when it falls 2 to 18 hours after the pre entry.
							if ((isNone || isFasting || isBedtime) && IsValidTipPreMealRange (tip, logbookEntry))
								return BgEvent.Bedtime;
						}
						else
						{
							if ((isNone || isFasting) && IsValidTipPostFastingRange (eventPair.GetPreEventEntry (), logbookEntry))
								return BgEvent.Fasting;
						}

						break;
					}
					break;
				case StructuredTestEventType.NONE:
					Logger.Log (Tag, "STRUCTURED TEST: RETURN BASE CASE SWITCH");
					return BgEvent.None;
				}
			}

			Logger.Log (Tag, "STRUCTURED TEST: RETURN BASE CASE END");
			return BgEvent.None;
		}

		/// <summary>
		/// Returns false if either argument is null. Only the reading's hour and minute are used,
		/// rebuilt through DateTimeUtilities.GetTime, and the result is checked against the tip
		/// event time ± 2 hours with bounds included. Example: event 12:00 gives a 10:00–14:00
		/// window, so a reading at 13:30 passes.
		/// </summary>
		public static bool IsValidTipPreMealRange (TipTest tip, LogBookEntry logbookEntry)
		{
			if (tip == null || logbookEntry == null)
			{
				return false;
			}

			//Restrict to valid range -- 2 hours before to 2 hours after
			long entryTimeMillis = DateTimeUtilities.GetTime(logbookEntry.Timestamp.HourOfDay, logbookEntry.Timestamp.Minute).TimeInMillisSinceJan1970;
			double lowerLimitMillis = new DateTimeWrapper(tip.GetEventTime()).TimeInMillisSinceJan1970 - TimeSpan.FromHours(2).TotalMilliseconds;
			double upperLimitMillis = new DateTimeWrapper(tip.GetEventTime()).TimeInMillisSinceJan1970 + TimeSpan.FromHours(2).TotalMilliseconds;

			Logger.Log(Tag, " STRUCTURED TEST: CURRENT - " + (entryTimeMillis / 1000 / 60) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: LOWER   - " + (lowerLimitMillis / 1000.0 / 60.0) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: UPPER   - " + (upperLimitMillis / 1000.0 / 60.0) + " minutes");

			return IsInTimeRange(lowerLimitMillis, upperLimitMillis, entryTimeMillis);
		}

		/// <summary>
		/// Uses the full epoch difference from the pre entry, so it works across midnight. A
		/// reading earlier than the pre entry gives a negative delta and fails. Example: 90 minutes
		/// later lies within 60–180 minutes, so it passes.
		/// </summary>
		public static bool IsValidTipPostMealRange (LogBookEntry preEntry, LogBookEntry logbookEntry)
		{
			if (preEntry == null || logbookEntry == null)
			{
				return false;
			}

			//Restrict to valid range -- prototype 1 to 3 hours after
			long deltaMillis = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - preEntry.Timestamp.TimeInMillisSinceJan1970;
			double lowerLimitMillis = TimeSpan.FromHours(1).TotalMilliseconds;
			double upperLimitMillis = TimeSpan.FromHours(3).TotalMilliseconds;

			Logger.Log(Tag, " STRUCTURED TEST: DELTA - "  + (deltaMillis / 1000 / 60) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: LOWER   - " + (lowerLimitMillis / 1000.0 / 60.0) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: UPPER   - " + (upperLimitMillis / 1000.0 / 60.0) + " minutes");

			return IsInTimeRange(lowerLimitMillis, upperLimitMillis, deltaMillis);
		}

		/// <summary>
		/// Same delta check with a 2 to 18 hour window, used for the Fasting result of the bedtime
		/// case.
		/// </summary>
		public static bool IsValidTipPostFastingRange (LogBookEntry preEntry, LogBookEntry logbookEntry)
		{
			if (preEntry == null || logbookEntry == null)
			{
				return false;
			}

			//Restrict to valid range -- 2 to 18 hours after
			long deltaMillis = logbookEntry.Timestamp.TimeInMillisSinceJan1970 - preEntry.Timestamp.TimeInMillisSinceJan1970;
			double lowerLimitMillis = TimeSpan.FromHours(2).TotalMilliseconds;
			double upperLimitMillis = TimeSpan.FromHours(18).TotalMilliseconds;

			return IsInTimeRange(lowerLimitMillis, upperLimitMillis, deltaMillis);
		}

		/// <summary>
		/// Given a meal, find it in the ordered list of TIP meal display strings
		/// </summary>
		/// <returns>the index of the meal in the ordered meal string list</returns>
		/// <param name="meal">a meal</param>
		protected internal static int FindMealInMealList (string meal)
		{
			// Linear search using string.Equals, which is case-sensitive. A null or unknown meal
			// returns -1, which GetTipTestFlag treats as no match.
			string[] displayMeals = TipEventMealSubtypeDisplayChoices.GetOrderedDisplayStrings().ToArray();
			for (int i = 0; i < displayMeals.Length; i++)
			{
				if (displayMeals[i].Equals(meal))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Whether the entry is within a valid time range for pre meal logic relative to a 3DP meal time
		/// </summary>
		/// <returns><c>true</c> if the entry is valid, <c>false</c> otherwise.</returns>
		/// <param name="mealTime">meal time</param>
		/// <param name="logbookEntry">the entry</param>
		public static bool IsValid3DPPreMealRange (DateTimeWrapper mealTime, LogBookEntry logbookEntry)
		{
			if (mealTime == null || logbookEntry == null)
			{
				return false;
			}

			// The timestamp is converted to local time before its hour and minute are taken, so
			// the date part is dropped.
			DateTimeWrapper local = logbookEntry.Timestamp.ToTimeZone(TimeZoneId.Local);

			//Restrict to valid range -- 2 hours before to 2 hours after
			long entryTimeMillis = DateTimeUtilities.GetTime(local.HourOfDay, local.Minute).TimeInMillisSinceJan1970;

			// if before meal is midnight
			if (local.HourOfDay == 0)
			{
				// Readings in hour 0 are moved 24 hours later so they can meet a window that runs
				// past midnight. Example: meal time 23:00 gives a window of 21:00 to 25:00 (01:00
				// next day). A reading at 00:30 becomes 24:30 and passes.
				entryTimeMillis += Convert.ToInt64(TimeSpan.FromHours(24).TotalMilliseconds);
			}

			double lowerLimitMillis = mealTime.TimeInMillisSinceJan1970 - TimeSpan.FromHours(2).TotalMilliseconds;
			double upperLimitMillis = mealTime.TimeInMillisSinceJan1970 + TimeSpan.FromHours(2).TotalMilliseconds;

			Logger.Log(Tag, " STRUCTURED TEST: ENTRY - "  + (entryTimeMillis / 1000 / 60) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: LOWER   - " + (lowerLimitMillis / 1000.0 / 60.0) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: UPPER   - " + (upperLimitMillis / 1000.0 / 60.0) + " minutes");

			return IsInTimeRange(lowerLimitMillis, upperLimitMillis, entryTimeMillis);
		}

		/// <summary>
		/// Whether the entry is within a valid time range for post meal logic given the proper pre meal time
		/// </summary>
		/// <returns><c>true</c> if the entry is valid, <c>false</c> otherwise.</returns>
		/// <param name="preTime">proper pre meal time</param> 
		/// <param name="logbookEntry">the entry</param>
		public static bool IsValid3DPPostMealRange (DateTimeWrapper preTime, LogBookEntry logbookEntry)
		{
			if (preTime == null || logbookEntry == null)
			{
				return false;
			}

			// Only the reading is converted to local time here. preTime's hour and minute are used
			// as given, whether it is a scheduled meal time or an earlier entry's timestamp.
			DateTimeWrapper local = logbookEntry.Timestamp.ToTimeZone(TimeZoneId.Local);

			//Restrict to valid range -- prototype 1 to 3 hours after
			long currentTime = DateTimeUtilities.GetTime(local.HourOfDay, local.Minute).TimeInMillisSinceJan1970;
			long preTimeMillis = DateTimeUtilities.GetTime(preTime.HourOfDay, preTime.Minute).TimeInMillisSinceJan1970;

			long deltaMillis = currentTime - preTimeMillis;

			//day cut
			if (deltaMillis <= 0)
			{
				// A zero or negative delta is treated as crossing midnight. Example: pre time
				// 23:00 and reading 00:30 give -22.5 h, which becomes 1.5 h and passes the 1–3 h
				// window. A zero delta becomes 24 h and fails.
				deltaMillis += Convert.ToInt64(TimeSpan.FromHours(24).TotalMilliseconds);
			}

			double lowerLimitMillis = TimeSpan.FromHours(1).TotalMilliseconds;
			double upperLimitMillis = TimeSpan.FromHours(3).TotalMilliseconds;

			Logger.Log(Tag, " STRUCTURED TEST: DELTA - "  + (deltaMillis / 1000 / 60) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: LOWER   - " + (lowerLimitMillis / 1000.0 / 60.0) + " minutes");
			Logger.Log(Tag, " STRUCTURED TEST: UPPER   - " + (upperLimitMillis / 1000.0 / 60.0) + " minutes");

			return IsInTimeRange(lowerLimitMillis, upperLimitMillis, deltaMillis);
		}

		/// <summary>
		/// True when any entry of the day already carries the flag; the three-day logic uses this
		/// so each flag is given at most once per day.
		/// </summary>
		private static bool ListContainsBgFlag(List<LogBookEntry> entries, BgEvent flag)
		{
			return GetLogbookEntryWithBgFlag(entries, flag) != null;
		}

		/// <summary>
		/// Returns the first entry whose BgEventValue equals the flag, or null if there is none.
		/// The list itself must not be null.
		/// </summary>
		private static LogBookEntry GetLogbookEntryWithBgFlag(List<LogBookEntry> entries, BgEvent flag)
		{
			foreach (LogBookEntry entry in entries)
			{
				if (entry.BgEventValue.Equals(flag))
				{
					return entry;
				}
			}

			return null;
		}

		/// <summary>
		/// Return the expected context flag when given a 3DP test and logbook entry
		/// </summary>
		/// <returns>the flag</returns>
		/// <param name="tdp">the three day pattern</param>
		/// <param name="logbookEntry">the entry</param>
		/// <param name="isExplicitFlagPresent">whether the 'context' flag is set</param>
		/// <param name="isPreMealFlag">whether pre meal flag is set</param>
		/// <param name="isPostMealFlag">whether post meal flag is set</param>
		/// <param name="isOtherCasual">whether other casual flag is set</param>
		/// <param name="isFasting">whether fasting flag is set</param>
		/// <param name="isBedtime">whether bedtime flag is set</param>
		/// <param name="isNone">whether no flag is set</param>
		/// <param name="isDisallowed">whether to disallow this flag (non DGH)</param>
		public static BgEvent GetThreeDayTestFlag (ThreeDayTest tdp, LogBookEntry logbookEntry, bool isExplicitFlagPresent, bool isPreMealFlag, bool isPostMealFlag, bool isOtherCasual, bool isFasting, bool isBedtime, bool isNone, bool isDisallowed)
		{
			// Checked first, so a disallowed reading never looks at the test's day.
			if (isDisallowed)
			{
				return BgEvent.None;
			}

			// Without a current day there is no list of entries to check for flags already used,
			// so nothing is assigned.
			Day currentDay = tdp.GetCurrentDay();
			if (currentDay == null)
			{
				return BgEvent.None;
			}

			List<LogBookEntry> entries = currentDay.GetEntries();

			//compute test times
			DateTimeWrapper breakfastTime = new DateTimeWrapper(DateTimeUtilities.GetTime (tdp.GetBreakfastTime ()).TimeInMillisSinceJan1970);
			DateTimeWrapper lunchTime = new DateTimeWrapper(DateTimeUtilities.GetTime (tdp.GetLunchTime ()).TimeInMillisSinceJan1970);
			DateTimeWrapper dinnerTime = new DateTimeWrapper(DateTimeUtilities.GetTime (tdp.GetDinnerTime ()).TimeInMillisSinceJan1970);
			DateTimeWrapper bedTime = new DateTimeWrapper(DateTimeUtilities.GetTime (tdp.GetBedTime ()).TimeInMillisSinceJan1970);

			DateTimeWrapper preTime;
			LogBookEntry preEntry;

			// With an explicit meter flag, only the matching family of events is tried. The first
			// free, in-window flag is returned in breakfast, lunch, dinner order, and
			// FindValidFlag is not used. OtherCasual always gives None.
			if (isExplicitFlagPresent)
			{
				if (isOtherCasual)
				{
					return BgEvent.None;
				}
				else if (isFasting)
				{
					// A fasting meter flag maps to BreakfastBefore, not to BgEvent.Fasting, and
					// only when the day has no BreakfastBefore yet.
					if (!ListContainsBgFlag(entries, BgEvent.BreakfastBefore) && IsValid3DPPreMealRange(breakfastTime, logbookEntry))
					{
						return BgEvent.BreakfastBefore;
					}
				}
				else if (isBedtime)
				{
					if (!ListContainsBgFlag(entries, BgEvent.Bedtime) && IsValid3DPPreMealRange(bedTime, logbookEntry))
					{
						return BgEvent.Bedtime;
					}
				}
				else if (isPreMealFlag)
				{
					if (!ListContainsBgFlag (entries, BgEvent.BreakfastBefore) && IsValid3DPPreMealRange (breakfastTime, logbookEntry))
					{
						return BgEvent.BreakfastBefore;
					}
					if (!ListContainsBgFlag (entries, BgEvent.LunchBefore) && IsValid3DPPreMealRange (lunchTime, logbookEntry))
					{
						return BgEvent.LunchBefore;
					}
					if (!ListContainsBgFlag (entries, BgEvent.DinnerBefore) && IsValid3DPPreMealRange (dinnerTime, logbookEntry))
					{
						return BgEvent.DinnerBefore;
					}
				}
				else if (isPostMealFlag)
				{
					// The post-meal window is measured from the actual pre-meal entry's timestamp
					// when the day has one, and from the scheduled meal time otherwise.
					if (!ListContainsBgFlag(entries, BgEvent.BreakfastAfter))
					{
						preTime = breakfastTime;
						preEntry = GetLogbookEntryWithBgFlag(entries, BgEvent.BreakfastBefore);
						if (preEntry != null)
						{
							preTime = preEntry.Timestamp;
						}
						if (IsValid3DPPostMealRange(preTime, logbookEntry))
						{
							return BgEvent.BreakfastAfter;
						}
					}
					if (!ListContainsBgFlag(entries, BgEvent.LunchAfter))
					{
						preTime = lunchTime;
						preEntry = GetLogbookEntryWithBgFlag(entries, BgEvent.LunchBefore);
						if (preEntry != null)
						{
							preTime = preEntry.Timestamp;
						}
						if (IsValid3DPPostMealRange(preTime, logbookEntry))
						{
							return BgEvent.LunchAfter;
						}
					}
					if (!ListContainsBgFlag(entries, BgEvent.DinnerAfter))
					{
						preTime = dinnerTime;
						preEntry = GetLogbookEntryWithBgFlag(entries, BgEvent.DinnerBefore);
						if (preEntry != null)
						{
							preTime = preEntry.Timestamp;
						}
						if (IsValid3DPPostMealRange(preTime, logbookEntry))
						{
							return BgEvent.DinnerAfter;
						}
					}
				}
				// Reached when the explicit flag matches none of the families or no window fits.
				return BgEvent.None;
			}

			// Without an explicit flag, every unused flag whose window fits is collected in day
			// order: breakfast before and after, lunch before and after, dinner before and after,
			// then bedtime. FindValidFlag depends on this order.
			IList<BgEvent> validRanges = new List<BgEvent> ();
			if (!ListContainsBgFlag (entries, BgEvent.BreakfastBefore) && IsValid3DPPreMealRange (breakfastTime, logbookEntry))
			{
				validRanges.Add (BgEvent.BreakfastBefore);
			}

			preTime = breakfastTime;
			preEntry = GetLogbookEntryWithBgFlag (entries, BgEvent.BreakfastBefore);
			if (preEntry != null)
			{
				preTime = preEntry.Timestamp;
			}

			if (!ListContainsBgFlag (entries, BgEvent.BreakfastAfter) && IsValid3DPPostMealRange (preTime, logbookEntry))
			{
				validRanges.Add (BgEvent.BreakfastAfter);
			}

			if (!ListContainsBgFlag (entries, BgEvent.LunchBefore) && IsValid3DPPreMealRange (lunchTime, logbookEntry))
			{
				validRanges.Add (BgEvent.LunchBefore);
			}

			preTime = lunchTime;
			preEntry = GetLogbookEntryWithBgFlag (entries, BgEvent.LunchBefore);
			if (preEntry != null)
			{
				preTime = preEntry.Timestamp;
			}

			if (!ListContainsBgFlag (entries, BgEvent.LunchAfter) && IsValid3DPPostMealRange (preTime, logbookEntry))
			{
				validRanges.Add (BgEvent.LunchAfter);
			}

			if (!ListContainsBgFlag (entries, BgEvent.DinnerBefore) && IsValid3DPPreMealRange (dinnerTime, logbookEntry))
			{
				validRanges.Add (BgEvent.DinnerBefore);
			}

			preTime = dinnerTime;
			preEntry = GetLogbookEntryWithBgFlag (entries, BgEvent.DinnerBefore);
			if (preEntry != null)
			{
				preTime = preEntry.Timestamp;
			}

			if (!ListContainsBgFlag (entries, BgEvent.DinnerAfter) && IsValid3DPPostMealRange (preTime, logbookEntry))
			{
				validRanges.Add (BgEvent.DinnerAfter);
			}

			if (!ListContainsBgFlag (entries, BgEvent.Bedtime) && IsValid3DPPreMealRange (bedTime, logbookEntry))
			{
				validRanges.Add (BgEvent.Bedtime);
			}

			// The candidates go to FindValidFlag, which compares against the reading's full
			// timestamp.
			return FindValidFlag (validRanges, tdp, logbookEntry.Timestamp);
		}

		/// <summary>
		/// Given the entry's time, search through the set of valid BG events.
		/// When two or more are found, return the one whose expected test time is closer among the first two
		/// </summary>
		/// <returns>The closest valid expected test event, None when there is none.</returns>
		/// <param name="validRanges">list of BG events that match within a time range</param>
		/// <param name="tdp">the three day pattern</param>
		/// <param name="time">the time of the entry being considered</param>
		protected internal static BgEvent FindValidFlag (IList<BgEvent> validRanges, ThreeDayTest tdp, DateTimeWrapper time)
		{
			// An empty list gives None and a single candidate is returned as is. With more
			// candidates, only the first two are compared; any later ones are never chosen.
			int count = validRanges.Count;
			if (count <= 0)
			{
				return BgEvent.None;
			}
			if (count == 1)
			{
				return validRanges[0];
			}

			DateTimeWrapper first = tdp.GetTimeForType (validRanges [0]);
			DateTimeWrapper second = tdp.GetTimeForType (validRanges [1]);

			//compare to find closer date
			if (!DateTimeUtilities.TimeCloserToComparable (time, first, second).Equals (first))
			{
				// The second candidate wins whenever TimeCloserToComparable returns something
				// other than the first candidate's expected time.
				return validRanges [1];
			}

			return validRanges [0];

		}

		/// <summary>
		/// Decides whether a reading that already has a meter context flag may take the given
		/// BgEvent. A null flag allows any type, and a flag value not tested below also allows any
		/// type.
		/// </summary>
		public static bool CanExplicitFlagChangeTo (MeterReading.ContextFlag? explicitFlag, BgEvent type)
		{
			if (explicitFlag == null)
			{
				return true; 
			}
			else if (explicitFlag.Equals (MeterReading.ContextFlag.BeforeMeal))
			{
				// A before-meal flag rules out only the three after-meal events.
				return !(BgEvent.BreakfastAfter.Equals (type) || BgEvent.LunchAfter.Equals (type) || BgEvent.DinnerAfter.Equals (type));
			}
			else if (explicitFlag.Equals (MeterReading.ContextFlag.AfterMeal))
			{
				// An after-meal flag rules out the three before-meal events and Bedtime.
				return !(BgEvent.BreakfastBefore.Equals (type) || BgEvent.LunchBefore.Equals (type) || BgEvent.DinnerBefore.Equals (type) || BgEvent.Bedtime.Equals (type));
			}
			else if (explicitFlag.Equals (MeterReading.ContextFlag.Fasting))
			{
				// A fasting flag allows, among the meal events, only BreakfastBefore. Non-meal
				// events such as HighBg are not listed, so they remain allowed.
				return !(BgEvent.Fasting.Equals (type) || BgEvent.BreakfastAfter.Equals (type) || BgEvent.LunchBefore.Equals (type) || BgEvent.LunchAfter.Equals (type) || BgEvent.DinnerBefore.Equals (type) || BgEvent.DinnerAfter.Equals (type) || BgEvent.Bedtime.Equals (type));
			}
			else if (explicitFlag.Equals (MeterReading.ContextFlag.Bedtime))
			{
				// A bedtime flag rules out all six meal events but still allows Bedtime and
				// Fasting.
				return !(BgEvent.BreakfastBefore.Equals (type) || BgEvent.BreakfastAfter.Equals (type) || BgEvent.LunchBefore.Equals (type) || BgEvent.LunchAfter.Equals (type) || BgEvent.DinnerBefore.Equals (type) || BgEvent.DinnerAfter.Equals (type)); //or 3dp fasting case
			}
			else if (explicitFlag.Equals (MeterReading.ContextFlag.NoMealRelatedContext))
			{
				// No meal-related context forbids every type, including None.
				return false;
			}
			return true;
		}

		private static bool IsInTimeRange (double lower, double upper, long entry)
		{
			// Limits arrive as doubles from TimeSpan.TotalMilliseconds and are whole numbers here.
			// Both bounds are inclusive, so a delta of exactly 900,000 ms passes a 15-minute lower
			// limit.
			long nLower = Convert.ToInt64(lower);
			long nUpper = Convert.ToInt64(upper);

			return entry >= nLower && entry <= nUpper;
		}

	}
}
