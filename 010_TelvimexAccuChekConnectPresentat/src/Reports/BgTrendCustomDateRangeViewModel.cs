/*
 * Lets the user pick a start and end day for a trend report, checks the pair against the span of
 * logbook dates and a 31-day limit, and on success writes the range into user settings. The
 * allowed span runs from the oldest logbook entry's day to today. It is fixed when the view model
 * is built. ValidateAndSaveCustomDateRange shows all failed checks together in one error dialog
 * and saves nothing in that case. The cancel and accept commands only navigate back, passing false
 * or true.
 */
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Presentation.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Core;
    using Core.Persistence;
    using Localization.Errors;

    public class BgTrendCustomDateRangeViewModel : ScreenViewModel
    {
        private readonly IUserSettings _userSettings;
        private readonly IDialogBuilder _dialogBuilder;

        public ICommand CancelCommand
        {
            get;
            private set;
        }

        public ICommand AcceptCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads and writes straight through to user settings, so a saved range outlives this view
        /// model; only the validation method sets it.
        /// </summary>
        public DateTimeWrapper CustomStartDate
        {
            get { return _userSettings.CustomBgTrendStart; }
            private set { _userSettings.CustomBgTrendStart = value; }
        }

        public DateTimeWrapper CustomEndDate
        {
            get { return _userSettings.CustomBgTrendEnd; }
            private set { _userSettings.CustomBgTrendEnd = value; }
        }

        public DateTimeWrapper MinimumDate { get; private set; }
        public DateTimeWrapper MaximumDate { get; private set; }

        public BgTrendCustomDateRangeViewModel(IUserSettings userSettings, ILogBookEntryRepository logBookEntryRepository, IDialogBuilder dialogBuilder, IReportsNavigator reportsNavigator)
        {
            _userSettings = userSettings;
            _dialogBuilder = dialogBuilder;

            // With an empty logbook the minimum falls back to today, so today is the only day that
            // passes both bounds.
            MinimumDate = logBookEntryRepository.GetOldestEntry()?.Timestamp.Date ?? DateTimeWrapper.Now.Date;
            // An oldest entry dated after today would put the minimum above the maximum, so it is
            // clamped to today.
            if (MinimumDate.CompareTo(DateTimeWrapper.Now.Date) > 0)
            {
                MinimumDate = DateTimeWrapper.Now.Date;
            }
            MaximumDate = DateTimeWrapper.Now.Date;

            CancelCommand = new DelegateCommand(() => reportsNavigator.GoBack(false));
            AcceptCommand = new DelegateCommand(() => reportsNavigator.GoBack(true));
        }

        /// <summary>
        /// Validate and save custom start and end date
        /// </summary>
        /// <param name="startTime">start time.</param>
        /// /// <param name="endTime">end time.</param>
        /// <returns>true if data is validated and saved successfully</returns>
        public bool ValidateAndSaveCustomDateRange(DateTimeWrapper startTime, DateTimeWrapper endTime)
        {
            var errors = new List<string>();

            var startDate = startTime.Date;
            var endDate = endTime.Date;

            // When the end precedes the start, the length and future checks are skipped because
            // the span is negative. The start-before-minimum check below still runs, so up to
            // three errors can be collected in total.
            if (endDate.Before(startDate))
            {
                errors.Add(ErrorResources.ErrorBgTrendEndBeforeStart);
            }
            else
            {
                if (IsDateRangeTooLarge(startDate, endDate))
                {
                    errors.Add(ErrorResources.ErrorBgTrend31Day);
                }

                if (endDate.After(MaximumDate))
                {
                    errors.Add(ErrorResources.ErrorBgTrendEndDateInFuture);
                }
            }

            if (startDate.Before(MinimumDate))
            {
                errors.Add(ErrorResources.ErrorBgTrendOldestRecord);
            }

            if (errors.Any())
            {
                _dialogBuilder.ShowErrors(errors);

                return false;
            }

            // The stored range is widened to whole days, from 00:00:00.000 on the start day to
            // 23:59:59.999 on the end day, so it covers the full end day.
            CustomStartDate = startDate.Mutate(hour: 0, minute: 0, second: 0, millisecond: 0);
            CustomEndDate = endDate.Mutate(hour: 23, minute: 59, second: 59, millisecond: 999);
            return true;
        }

        /// <summary>
        /// Compares calendar dates only. A difference of 31 days or more fails, so at most 31 days
        /// inclusive pass: 1 Jan to 31 Jan gives 30 and passes, while 1 Jan to 1 Feb gives 31 and
        /// fails.
        /// </summary>
        private bool IsDateRangeTooLarge(DateTimeWrapper startDate, DateTimeWrapper endDate)
        {
            return (endDate.ZonedDateTime.Date - startDate.ZonedDateTime.Date).TotalDays >= 31.0;
        }
    }
}
