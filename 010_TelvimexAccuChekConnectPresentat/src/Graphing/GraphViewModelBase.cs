/*
 * Holds the state and unit-dependent settings shared by graph screens. A subclass fills Dates,
 * StartDate, EndDate and Entries in LoadData, and each setter raises a change notification so
 * bound views can redraw. Range classification and target values are read from the user settings
 * on every access rather than cached, so a settings change takes effect at the next read.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;

namespace Telvimex.AccuChekConnect.Presentation.Graphing
{
    public abstract class GraphViewModelBase : ScreenViewModel, IGraphViewModel
    {
        protected readonly IBgRangeCalculator _bgRangeCalculator;

        /// <summary>
        /// Starts as an empty list so the graph has an empty set before LoadData runs; the date
        /// fields stay null until then.
        /// </summary>
        private IReadOnlyList<LogBookEntry> _entries = new List<LogBookEntry>();
        private IEnumerable<DateTimeWrapper> _dates;
        private DateTimeWrapper _startDate;
        private DateTimeWrapper _endDate;

        protected GraphViewModelBase(IBgRangeCalculator bgRangeCalculator, IUserSettings userSettings)
        {
            this._bgRangeCalculator = bgRangeCalculator;
            this.UserSettings = userSettings;
        }

        public abstract int NumberOfDays { get; }

        public abstract bool HasDualRanges { get; }

        public abstract void LoadData();

        /// <summary>
        /// The three-day setting chooses the calculator: with it off, the BG value alone is passed;
        /// with it on, whether the entry is pre-event is passed as well.
        /// </summary>
        public virtual BgRange GetRange(LogBookEntry entry)
        {
            if (!this.UserSettings.ThreeDayRangesEnabled)
            {
                return this._bgRangeCalculator.CalculateTargetRange(entry.BgValue.DomainValue);
            }
            else
            {
                return this._bgRangeCalculator.Calculate3DPTargetRange(entry.BgValue.DomainValue, entry.IsPreEvent());
            }         
        }

        public IUserSettings UserSettings { get; }

        public Bg TargetHigh => this.UserSettings.BgTargetHigh;

        public Bg TargetLow => this.UserSettings.BgTargetLow;

        public Bg TargetHypo => this.UserSettings.BgTargetHypo;

        public Bg GetThreeDayBgTargetLow(bool isPreEvent) => this.UserSettings.GetThreeDayBgTargetLow(isPreEvent);

        public Bg GetThreeDayBgTargetHigh(bool isPreEvent) => this.UserSettings.GetThreeDayBgTargetHigh(isPreEvent);

        public BloodGlucoseUnit BgUnit => this.UserSettings.BgUnit;

        /// <summary>
        /// Always 300 in mg/dL, whatever unit the user displays.
        /// </summary>
        public Bg MaxDisplayBg => new Bg(JavascriptGraphHelper.GraphingConstants.MaxBgValue, BloodGlucoseUnit.Mgdl);

        /// <summary>
        /// Mg/dL gives 0 and any other unit gives 1; LocalizedDecimalPrecision below follows the
        /// same rule.
        /// </summary>
        public int BgUnitScaleFactor => this.UserSettings.BgUnit == BloodGlucoseUnit.Mgdl ? 0 : 1;

        /// <summary>
        /// Like the two integer properties, this depends only on whether the unit is mg/dL, so any
        /// unit other than mg/dL gets the same 18.02.
        /// </summary>
        public decimal BgUnitOfMeasureConversionFactor => this.UserSettings.BgUnit == BloodGlucoseUnit.Mgdl
            ? 1.0m
            : 18.02m;

        public string BgUnitForDisplay => BloodGlucoseUnitToStringConverter.Convert(this.UserSettings.BgUnit);

        public int LocalizedDecimalPrecision => this.UserSettings.BgUnit == BloodGlucoseUnit.Mgdl ? 0 : 1;

        /// <summary>
        /// Month abbreviations come from the UI date formatter, not from the user settings.
        /// </summary>
        public IEnumerable<string> LocalizedShortMonthNames => UIDateTimeFormatter.AbbreviatedMonthNames;

        /// <summary>
        /// The set of log book entries to be graphed.
        /// </summary>
        public IReadOnlyList<LogBookEntry> Entries
        {
            [UsedImplicitly]
            get { return this._entries; }

            protected set
            {
                this.RaiseAndSetIfChanged(ref this._entries, value);
            }
        }

        /// <summary>
        /// Array of dates that will be displayed on the graph.
        /// </summary>
        public IEnumerable<DateTimeWrapper> Dates
        {
            [UsedImplicitly] 
            get { return this._dates; }
            
            protected set
            {
                this.RaiseAndSetIfChanged(ref this._dates, value);
            }
        }

        /// <summary>
        /// The first date in the Dates collection.
        /// </summary>
        public DateTimeWrapper StartDate
        {
            [UsedImplicitly]
            get { return this._startDate; }

            protected set
            {
                this.RaiseAndSetIfChanged(ref this._startDate, value);
            }
        }

        /// <summary>
        /// The last date in the Dates collection.
        /// </summary>
        public DateTimeWrapper EndDate
        {
            [UsedImplicitly]
            get { return this._endDate; }

            protected set
            {
                this.RaiseAndSetIfChanged(ref this._endDate, value);
            }
        }
    }
}
