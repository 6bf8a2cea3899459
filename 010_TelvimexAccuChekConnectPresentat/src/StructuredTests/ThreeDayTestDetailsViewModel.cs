/*
 * Drives the three-day test details screen. It holds the ThreeDayTest, exposes unit labels taken
 * from user settings, and turns row taps into navigation. A tap is checked with IsDayEditable. On
 * an editable day, an existing entry opens for editing, or a new one is added for the row's
 * BgEvent. When the day is not editable, the tap can only open the logbook at an existing entry.
 * ReloadTest replaces Test from the repository by id, and GetRange asks the range calculator for
 * each entry's target range.
 */
using System;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayTestDetailsViewModel : ScreenViewModel, IAcceptData<ThreeDayTest>
    {
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly IBgRangeCalculator _bgRangeCalculator;
        private readonly IUserSettings _userSettings;
        private readonly IStructuredTestRepository _structuredTestRepository;

        public ThreeDayTest Test { get; set; }
        public MenuViewModel MenuViewModel { get; private set; }

        public ICommand ShowThreeDayTestReportsCommand { get; private set; }
        public ICommand HandleEntryClickCommand { get; private set; }


        /// <summary>
        /// These unit properties read the settings on every get and raise no notifications. A
        /// change in settings shows only when a binding reads them again.
        /// </summary>
        public string BgDisplayUnits
        {
            get { return BloodGlucoseUnitToStringConverter.Convert(_userSettings.BgUnit); }
        }

        public CarbUnit CarbUnits
        {
            get { return _userSettings.CarbUnit; }
        }

        public string CarbDisplayUnits
        {
            get { return CarbDisplayUnitToStringConverter.Convert(CarbUnits); }
        }

        public CalorieUnit CalorieUnits
        {
            get { return _userSettings.CalorieUnit; }
        }

        public string CalorieDisplayUnits
        {
            get { return CalorieUnitToStringConverter.Convert(CalorieUnits); }
        }

        public ThreeDayTestDetailsViewModel(IStructuredTestingNavigator structuredTestingNavigator, IMenuViewModelFactory menuViewModelFactory, IBgRangeCalculator bgRangeCalculator, IUserSettings userSettings, IStructuredTestRepository structuredTestRepository)
        {
            _structuredTestingNavigator = structuredTestingNavigator;
            _bgRangeCalculator = bgRangeCalculator;
            _userSettings = userSettings;
            _structuredTestRepository = structuredTestRepository;
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);

            ShowThreeDayTestReportsCommand = new DelegateCommand(ShowThreeDayTestReports);
            HandleEntryClickCommand = new DelegateCommand<ThreeDayDetailsRowData>(HandleEntryClick);
        }

        /// <summary>
        /// A null day counts as editable. Otherwise the day must be unlocked and the test must be
        /// InProgress. For example, an unlocked day of a Completed test returns false.
        /// </summary>
        public bool IsDayEditable(Day day)
        {
            if (day == null)
            {
                return true;
            }

            return !day.IsLocked() && Test.GetStatus() == StructuredTestStatus.InProgress;
        }

        /// <summary>
        /// Explicit interface implementation. Test also has a public setter, and neither path
        /// raises change notification.
        /// </summary>
        void IAcceptData<ThreeDayTest>.SetData(ThreeDayTest test)
        {
            Test = test;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the id belongs to a test that is not a
        /// ThreeDayTest. Bindings are not notified of the new Test.
        /// </summary>
        public void ReloadTest(int testId)
        {
            Test = (ThreeDayTest)_structuredTestRepository.GetStructuredTest(testId);
        }

        /// <summary>
        /// Overridable. The base version passes the entry's glucose value, plus IsPreMealEvent
        /// called with false, to the three-day target range calculation.
        /// </summary>
        public virtual BgRange GetRange(LogBookEntry entry)
        {
            return _bgRangeCalculator.Calculate3DPTargetRange(entry.BgValue.DomainValue, entry.IsPreMealEvent(false));
        }

        private void ShowThreeDayTestReports()
        {
            _structuredTestingNavigator.ShowThreeDayTestReports(Test);
        }

        /// <summary>
        /// Outcomes: an editable day with an entry opens edit, and one without an entry opens add
        /// for the row's BgEvent. A non-editable day with an entry opens the logbook at the entry's
        /// id, and one without an entry does nothing. A row whose Day is null always takes the
        /// editable branch.
        /// </summary>
        private void HandleEntryClick(ThreeDayDetailsRowData rowData)
        {
            bool hasEntry = rowData.Entry != null;

            if (IsDayEditable(rowData.Day))
            {
                if (hasEntry)
                {
                    _structuredTestingNavigator.EditEntry(rowData.Entry);
                }
                else
                {
                    _structuredTestingNavigator.AddEntry(rowData.BgEvent);
                }
            }
            else
            {
                if (hasEntry)
                {
                    _structuredTestingNavigator.ShowLogBook(rowData.Entry.Id);
                }
            }
        }
    }

    /// <summary>
    /// Immutable data for one table cell, passed as the HandleEntryClickCommand parameter. A null
    /// Entry marks a slot with no logged entry yet.
    /// </summary>
    public class ThreeDayDetailsRowData
    {
        public LogBookEntry Entry { get; private set; }
        public BgEvent BgEvent { get; private set; }
        public Day Day { get; private set; }

        public ThreeDayDetailsRowData(LogBookEntry entry, BgEvent bgEvent, Day day)
        {
            Entry = entry;
            BgEvent = bgEvent;
            Day = day;
        }
    }
}
