/*
 * Models one calendar day of the log book: it holds the day's events, flags whether the date is
 * today or yesterday, and keeps carb and calorie totals converted into the user's display units.
 * AddEvents appends events, points every held event back at this day and then recomputes both
 * totals over all held entries, so the totals follow the whole collection rather than the last
 * batch. Dispose disposes the held events, which in turn dispose their entries.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions.Disposable;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Core.Utilities;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookDayViewModel : ViewModelBase
    {
        private readonly IDisplayUnits _displayUnits;
        private readonly DateTimeWrapper _date;
        /// <summary>
        /// Both flags are worked out once in the constructor and are not recomputed, so they
        /// describe the date relative to the moment the view model was built.
        /// </summary>
        private readonly bool _isToday;
        private readonly bool _isYesterday;
        private readonly ItemTrackingObservableCollection<DayEventViewModel> _events = new ItemTrackingObservableCollection<DayEventViewModel>();

        private decimal _totalCarbs;
        private decimal _totalCalories;

        public IReadOnlyItemTrackingCollection<DayEventViewModel> Events { get { return _events; } }
        public DateTimeWrapper Date { get { return _date; } }
        public bool IsToday { get { return _isToday; } }
        public bool IsYesterday { get { return _isYesterday; } }

        /// <summary>
        /// Total carbs as a display unit value, see <see cref="CarbsDisplayUnit"/>
        /// </summary>
        public decimal TotalCarbs
        {
            get { return _totalCarbs; }
            private set { RaiseAndSetIfChanged(ref _totalCarbs, value); }
        }

        public CarbUnit CarbsDisplayUnit { get { return _displayUnits.CarbUnit; } }

        /// <summary>
        /// False both when every entry's calorie amount is null, since nulls add zero, and when the
        /// converted amounts sum to zero.
        /// </summary>
        public bool HasCalories { get { return TotalCalories > decimal.Zero; } }

        /// <summary>
        /// Total calories as a display unit value, see <see cref="CaloriesDisplayUnit"/>
        /// </summary>
        public decimal TotalCalories
        {
            get { return _totalCalories; }
            private set { RaiseAndSetIfChanged(ref _totalCalories, value); }
        }

        public CalorieUnit CaloriesDisplayUnit { get { return _displayUnits.CalorieUnit; } }

        public LogBookDayViewModel(IDisplayUnits displayUnits, DateTimeWrapper date)
        {
            _displayUnits = displayUnits;
            _date = date;
            _isToday = DateTimeUtilities.IsToday(date);
            _isYesterday = DateTimeUtilities.IsYesterday(DateTimeWrapper.Now, date);
        }

        public void AddEvents(IEnumerable<DayEventViewModel> events)
        {
            _events.AddRange(events);
            // Walks all held events, not only the new batch, so earlier events are simply
            // reassigned to this same day.
            foreach (var evt in _events)
            {
                evt.Day = this;
            }

            UpdateCalculatedValues(_events);
        }

        public override void Dispose()
        {
            _events.DisposeAll();
            base.Dispose();
        }

        /// <summary>
        /// The totals are recomputed from zero while the sums run over all held events, so a
        /// second AddEvents call counts each event once.
        /// </summary>
        private void UpdateCalculatedValues(IEnumerable<DayEventViewModel> events)
        {
            TotalCarbs = CalculateTotalCarbs(events, decimal.Zero);
            TotalCalories = CalculateTotalCalories(events, decimal.Zero);
        }

        /// <summary>
        /// Flattens every event's entries, keeps only those whose meal is a carb entry, converts
        /// each carb amount into the display carb unit and adds it to the seed; for example two
        /// carb entries converting to 30 and 15 give 45, while non-carb entries add nothing.
        /// </summary>
        private decimal CalculateTotalCarbs(IEnumerable<DayEventViewModel> events, decimal seed)
        {
            return events
                .SelectMany(eventViewModel => eventViewModel.Entries)
                .Where(entryViewModel => entryViewModel.Data.Meal.IsCarb)
                .Aggregate(seed, (sum, entryViewModel) => sum + CarbConverter.ConvertToDecimal(entryViewModel.Data.Meal.CarbAmount, _displayUnits.CarbUnit));
        }

        /// <summary>
        /// Unlike the carb sum, no entries are filtered out: each entry's calorie amount is
        /// converted into the display calorie unit, and a null amount adds zero, so a day of three
        /// entries with amounts 200, null and 150 totals 350.
        /// </summary>
        private decimal CalculateTotalCalories(IEnumerable<DayEventViewModel> events, decimal seed)
        {
            return events
                .SelectMany(eventViewModel => eventViewModel.Entries)
                .Select(entryViewModel => entryViewModel.Data.Meal.CalorieAmount)
                .Aggregate(seed, (sum, calorieAmount) => sum + (calorieAmount != null ? CalorieConverter.ConvertToDecimal(calorieAmount, _displayUnits.CalorieUnit) : decimal.Zero));
        }
    }
}
