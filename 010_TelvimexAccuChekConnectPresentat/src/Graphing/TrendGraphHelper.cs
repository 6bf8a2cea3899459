using System;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public static class TrendGraphHelper
    {
        /// <summary>
        /// Slot order within a day for dual-range graphs; an event missing here makes the lookup
        /// throw.
        /// </summary>
        private static readonly IDictionary<BgEvent, int> EventIndexDict = new Dictionary<BgEvent, int>
        {
            {BgEvent.BeforeBreakfast, 0},
            {BgEvent.AfterBreakfast, 1},
            {BgEvent.BeforeLunch, 2},
            {BgEvent.AfterLunch, 3},
            {BgEvent.BeforeDinner, 4},
            {BgEvent.AfterDinner, 5},
            {BgEvent.Bedtime, 6}
        };

        public static readonly long MillisecondsPerDay = (long)TimeSpan.FromDays(1).TotalMilliseconds;

        /// <summary>
        /// Computes the horizontal screen location of an entry dot when using the settings associated with the given
        /// viewModel.
        /// </summary>
        /// <param name="viewModel">The viewmodel that stores most of the settings required for the calculation</param>
        /// <param name="entry">The entry/dot to render</param>
        /// <param name="frameWidth">The width in pixels of the area available to be rendered inside. Padding has been handled already</param>
        /// <param name="dotRadius">The radius of the individual BG dot of the trend graph</param>
        public static float CalculateXPosition(this IGraphViewModel viewModel, LogBookEntry entry, float frameWidth, float dotRadius)
        {
            if (!viewModel.HasDualRanges)
            {
                return CalculateXPositionForDateTime(viewModel, entry.Timestamp, frameWidth, dotRadius);
            }
            else
            {
                return CalculateXPositionForBgEvent(viewModel, entry, frameWidth);
            }
        }

        /// <summary>
        /// Maps day index plus time of day onto the width, keeping a dot radius clear at each edge.
        /// E.g. 3 days, width 310, radius 5: noon on day 1 is 1.5 days of 3, so x = 5 + 300 * 0.5 =
        /// 155.
        /// </summary>
        private static float CalculateXPositionForDateTime(IGraphViewModel viewModel, DateTimeWrapper dateTime, float frameWidth, float dotRadius)
        {
            int indexSlot = GetDayIndex(viewModel, dateTime);
            long chartMillis = viewModel.NumberOfDays*MillisecondsPerDay;
            long msSinceStartOfDay = dateTime.TimeInMillisSinceJan1970 - dateTime.Date.TimeInMillisSinceJan1970;
            long x = indexSlot * MillisecondsPerDay + msSinceStartOfDay;
            float temp = (frameWidth - dotRadius * 2) / chartMillis;
            return dotRadius + temp * x;
        }

        /// <summary>
        /// Each day gets 7 equal slots and the dot sits at the slot centre. E.g. 2 days on width
        /// 140 gives slot width 10; AfterLunch on day 1 is slot 10, x = 105.
        /// </summary>
        private static float CalculateXPositionForBgEvent(IGraphViewModel viewModel, LogBookEntry entry, float frameWidth)
        {
            int dayIndex = GetDayIndex(viewModel, entry.Timestamp);
            int eventIndex = EventIndexDict[entry.BgEventValue];
            int indexSlot = dayIndex * 7 + eventIndex;
            // Zero days makes this divide by zero and gives a non-finite result.
            float slotWidth = frameWidth / (viewModel.NumberOfDays * 7);
            return (slotWidth * indexSlot) + (slotWidth / 2);
        }

        private static int GetDayIndex(IGraphViewModel viewModel, DateTimeWrapper dateTime)
        {
            var dateList = viewModel.Dates.ToList();
            int index = dateList.FindIndex(d => d.Date.IsSameDate(dateTime));
            // A date not in the graph's dates is placed one slot past the last day, beyond the
            // drawn range.
            if (index < 0)
            {
                index = viewModel.Dates.Count();
            }
            return index;
        }

        /// <summary>
        /// Multiple ranges are applied per BgEvent and the low range(minimum allowable bg value) line is only shown if at least
        /// one of those low values is above the absolute hypoglycemia range. Otherwise the low range line is shown superimposed on top of 
        /// the hypoglycemia range (and appearing below it)
        /// </summary>
        public static bool ShouldShowLowRangeLine(this IGraphViewModel viewModel)
        {
            // In dual-range mode both low targets are checked; the line shows if either differs
            // from the hypo target.
            if (viewModel.HasDualRanges)
            {
                return viewModel.GetThreeDayBgTargetLow(true) != viewModel.TargetHypo ||
                       viewModel.GetThreeDayBgTargetLow(false) != viewModel.TargetHypo;
            }
            else
            {
                return viewModel.TargetLow != viewModel.TargetHypo;
            }
            
        }
    }
}
