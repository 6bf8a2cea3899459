/*
 * Looks up the bolus settings that apply at a given moment. Timing values become whole minutes as
 * ushort, with defaults when unset. Meal rise and snack size are clamped to zero when missing or
 * out of range. Carb ratio, insulin sensitivity and target range come from the daily time block
 * that contains the time, falling back to the global BolusSettings when no block matches.
 * GetTimeBlock does the matching by handing consecutive block pairs to IsClockBetweenRange, which
 * uses the three clock comparison helpers.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.Logging;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.BolusCalculator
{
    public static class BolusSettingsHelper
    {
        public static ushort GetActingTime(BolusSettings bolusSettings)
        {
            // Default of 240 minutes when the settings are null or ActingTime is unset.
            const ushort defaultActingTime = 4 * 60; // hours * minutes per hour
            if (bolusSettings != null && bolusSettings.ActingTime.HasValue)
            {
                // Going through int drops any fractional minutes, so 90.7 minutes gives 90.
                int time = (int) (bolusSettings.ActingTime.Value.TotalMinutes);
                return (ushort) time;   
            }
            return defaultActingTime;
        }

        public static ushort GetOffsetTime(BolusSettings bolusSettings)
        {
            // Default of 60 minutes; unlike acting time, this casts the double straight to ushort.
            const ushort defaultOffsetTime = 1 * 60; // hours * minutes per hour
            if (bolusSettings != null && bolusSettings.OffsetTime.HasValue)
            {
                return (ushort)bolusSettings.OffsetTime.Value.TotalMinutes; 
            }
            return defaultOffsetTime;
        }

        public static float GetMealRise(BolusSettings bs)
        {
            // Zero or negative rises fall through to 0, as does a null settings object.
            if (bs != null && bs.MealRise.HasValue && bs.MealRise > 0)
            {
                return (float) bs.MealRise;
            }
            return 0;
        }

        public static float GetSnackLimit(BolusSettings bolusSettings)
        {
            // A snack size of exactly 0 is kept, but a negative one falls through to 0.
            if (bolusSettings != null && bolusSettings.SnackSize.HasValue && bolusSettings.SnackSize >= 0)
            {
                return (float) bolusSettings.SnackSize;
            }
            return 0;
        }

        /// <summary>
        /// Gives the insulin side of the carb ratio. A matched block wins even if its own value is
        /// unset, because only the block itself is null-checked here.
        /// </summary>
        public static float GetCarbRatioUnit(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            if (foundTime != null)
            {
                return (float) foundTime.CarbRatioInsulin;
            }
            return (float) bolusSettings.CarbRatio.Insulin;
        }

        public static float GetCarbRatioValue(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            // Unlike the insulin side, the block is used only when its carb part is present;
            // otherwise the global ratio's grams apply.
            if (foundTime != null && foundTime.CarbRatioCarb != null)
            {
                return (float) foundTime.CarbRatioCarb.ValueInGram();
            }
            return (float) bolusSettings.CarbRatio.Carb.ValueInGram();
        }

        public static float GetInsulinSensitivityUnit(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            if (foundTime != null)
            {
                return (float) foundTime.InsulinSensitivityInsulin;
            }
            return (float) bolusSettings.InsulinSensitivity.Insulin;
        }

        public static float GetInsulinSensitivityValue(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            // Falls back to the global sensitivity when no block matches or the block has no blood
            // glucose part; the value is always given in mg/dL.
            if (foundTime != null && foundTime.InsulinSensitivityBg != null)
            {
                return (float) foundTime.InsulinSensitivityBg.ValueInMgdl();
            }
            return (float)bolusSettings.InsulinSensitivity.BloodGlucose.ValueInMgdl();
        }

        public static float GetLowerTargetRange(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            if (foundTime?.TargetRange != null)
            {
                return (float) foundTime.TargetRange.Lower.ValueInMgdl();
            }
            return (float)bolusSettings.TargetRange.Lower.ValueInMgdl();
        }

        public static float GetUpperTargetRange(DateTimeWrapper time, BolusSettings bolusSettings, IList<TimeBlock> timeBlocks)
        {
            TimeBlock foundTime = GetTimeBlock(time, timeBlocks);
            if (foundTime?.TargetRange != null)
            {
                return (float) foundTime.TargetRange.Upper.ValueInMgdl();
            }
            return (float)bolusSettings.TargetRange.Upper.ValueInMgdl();
        }

        /// <summary>
        /// Returns the first block whose span contains the time. Block i spans from its DesiredTime
        /// to block i+1's, and the last block wraps to block 0's. Returns null when there is no
        /// match, including for an empty list.
        /// </summary>
        public static TimeBlock GetTimeBlock(DateTimeWrapper time, IList<TimeBlock> timeBlocks)
        {
            if (timeBlocks == null || time == null)
            {
                return null;
            }

            // Years below 2000 get 2000 added, so a year of 24 becomes 2024, before the time is
            // rebuilt from milliseconds.
            if (time.Year < 2000)
            {
                time = new DateTimeWrapper(2000 + time.Year, time.Month, time.DayOfMonth, time.HourOfDay, time.Minute,
                    time.Millisecond);
            }

            // IsClockBetweenRange splits this value into hour (/60) and minute (%60), so it is
            // used as minutes into the day.
            int timeInMinutes = new DateTimeWrapper(time.TimeInMillisSinceJan1970).AsMinutes();

            for (int i = 0; i < timeBlocks.Count; i++)
            {
                if (i != timeBlocks.Count - 1)
                {
                    if (IsClockBetweenRange(timeInMinutes, timeBlocks[i], timeBlocks[i+1]))
                    {
                        return timeBlocks[i];
                    }
                }
                else
                {
                    // Example: blocks at 06:00, 12:00 and 22:00 with a time of 23:30 (1410). The
                    // first two spans fail, and this last pair (22:00 to 06:00) matches through
                    // the wrap handling.
                    if (IsClockBetweenRange(timeInMinutes, timeBlocks[i], timeBlocks[0]))
                    {
                        return timeBlocks[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false when either block is null. Otherwise it compares hour and minute pairs,
        /// which may go negative after the midnight shift below.
        /// </summary>
        public static bool IsClockBetweenRange(int time, TimeBlock lowerRange, TimeBlock upperRange)
        {
            if (lowerRange == null || upperRange == null)
            {
                return false;
            }

            // Convert input time in minutes to hours and minutes
            int inputTimeHr = time/60;
            // Example: 1410 gives 23 hours and 30 minutes.
            int inputTimeMin = time%60;

            // Routine to take into account for wrap-around of clock (Ex. 13:00 --> 12:00 is actually longer than 14:00 --> 13:00)
            int lowerRangeHr = lowerRange.DesiredTime.Hours;
            int lowerRangeMin = lowerRange.DesiredTime.Minutes;
            int upperRangeHr = upperRange.DesiredTime.Hours;
            int upperRangeMin = upperRange.DesiredTime.Minutes;

            /*
             * When the upperRange time equals or is behind the lowerRange time, the range wraps past midnight,
             *      so the lowerRange time is moved 24 hours back.
             */
            if (DoesClockEqualClock(lowerRangeHr, lowerRangeMin, upperRangeHr, upperRangeMin) ||
                IsClockGreaterThanClock(lowerRangeHr, lowerRangeMin, upperRangeHr, upperRangeMin))
            {
                /*
                    If the input time is greater than or equal to the lowerRange time, 
                     the input time is moved 24 hours back as well
                 */
                if (inputTimeHr >= lowerRangeHr)
                {
                    // An input at or after the lower hour lies on the same evening as the start,
                    // so it is moved back a day too. Earlier inputs stay as they are, being after
                    // midnight.
                    inputTimeHr -= 24;
                }
                // Shifting the start back a day lets one linear comparison cover the span. For
                // 22:00 to 06:00, the start becomes -2:00 and 23:30 becomes -1:30.
                lowerRangeHr -= 24;
            }
            // The span includes the lower end and excludes the upper: -2:00 <= -1:30 and 06:00 >
            // -1:30, so the result is true.
            return (IsClockLessThanClock(lowerRangeHr, lowerRangeMin, inputTimeHr, inputTimeMin) ||
                    DoesClockEqualClock(lowerRangeHr, lowerRangeMin, inputTimeHr, inputTimeMin)) &&
                   IsClockGreaterThanClock(upperRangeHr, upperRangeMin, inputTimeHr, inputTimeMin);
        }

        public static bool IsClockLessThanClock(int hr1, int min1, int hr2, int min2)
        {
            // Orders by hour first; minutes decide only when the hours are equal.
            return hr1 < hr2 || (hr1 == hr2 && min1 < min2);
        }

        public static bool IsClockGreaterThanClock(int hr1, int min1, int hr2, int min2)
        {
            return hr1 > hr2 || (hr1 == hr2 && min1 > min2);
        }

        public static bool DoesClockEqualClock(int hr1, int min1, int hr2, int min2)
        {
            return (hr1 == hr2) && (min1 == min2);
        }

        /// <summary>
        /// For fixed meals, returns a copy with a carb ratio of 10 g per 1 unit and a snack size of
        /// 0, leaving the caller's object unchanged. Otherwise it returns the same instance.
        /// </summary>
        public static BolusSettings GetEffectiveSettings(this BolusSettings bolusSettings, bool isUsingFixedMeal)
        {
            if (isUsingFixedMeal)
            {
                return new BolusSettings(bolusSettings)
                {
					CarbRatio = new CarbRatio(new Carb(10m, CarbUnit.Grams), 1d),
                    SnackSize = 0
                };
            }
            return bolusSettings;
        }


    }
}
