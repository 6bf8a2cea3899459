/*
 * Contract a graph reads from: blood glucose targets and display limits, unit and conversion data,
 * localized labels, and the entries and date span to plot. It also gives the range of any single
 * entry. LoadData has no parameters and no result, so its effects can only show through these
 * getters.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public interface IGraphViewModel
    {
        Bg TargetHigh { get; }
        Bg TargetLow { get; }
        Bg TargetHypo { get; }
        Bg MaxDisplayBg { get; }
        int NumberOfDays { get; }
        int BgUnitScaleFactor { get; }
        decimal BgUnitOfMeasureConversionFactor { get; }
        IUserSettings UserSettings { get; }
        BloodGlucoseUnit BgUnit { get; }
        string BgUnitForDisplay { get; }
        int LocalizedDecimalPrecision { get; }
        IEnumerable<string> LocalizedShortMonthNames { get; }
        IReadOnlyList<LogBookEntry> Entries { get; }
        DateTimeWrapper StartDate { get; }
        DateTimeWrapper EndDate { get; }
        IEnumerable<DateTimeWrapper> Dates { get; }
        BgRange GetRange(LogBookEntry entry);
        bool HasDualRanges { get; }
        /// <summary>
        /// Both three-day target getters take a flag that chooses the pre-event target when true
        /// and the other target when false.
        /// </summary>
        Bg GetThreeDayBgTargetLow(bool isPreEvent);
        Bg GetThreeDayBgTargetHigh(bool isPreEvent);

        void LoadData();
    }
}
