/*
 * Holds the three-day report state and the row model for paired readings. TipEntryPair merges a
 * pre-event and a post-event log book entry into one set of display fields, preferring post data
 * and falling back to pre. ThreeDayTestReportsViewModel holds the ThreeDayTest that the graph,
 * sharing and statistics view models read through their ThreeDayViewModel property. That test
 * arrives through SetData or LoadTest, and two commands open the details screen or show the
 * orientation toast.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    /// <summary>
    /// Either entry may be null. The constructor picks one of three ways to fill the merged fields,
    /// while the date and BG values are read straight from the entries.
    /// </summary>
    public class TipEntryPair
    {
        public LogBookEntry PreEntry { get; private set; }
        public LogBookEntry PostEntry { get; private set; }

        public string DateString
        {
            // The date comes from the pre entry only, so a pair holding just a post entry shows
            // the empty-field text.
            get { return PreEntry == null ? AppResources.EmptyField : UIDateTimeFormatter.DateTimeWrapperToShortDateString(PreEntry.Timestamp); }
        }

        public BgValue BgBeforeValue
        {
            // Null when that side of the pair is missing. BgAfterValue follows the same rule for
            // the post entry.
            get { return PreEntry == null ? null : PreEntry.BgValue; }
        }

        public BgValue BgAfterValue
        {
            get { return PostEntry == null ? null : PostEntry.BgValue; }
        }

        public Meal Meal { get; private set; }
        public EnergyLevelType EnergyLevel { get; private set; }
        public Exercise Exercise { get; private set; }
        public InsulinDose Insulin { get; private set; }
        public IEnumerable<Medication> Medications { get; private set; }
        public IEnumerable<HealthEvent> HealthEvents { get; private set; }
        public BloodPressure BloodPressure { get; private set; }
        public Weight Weight { get; private set; }
        public IEnumerable<Note> Notes { get; private set; }

        public TipEntryPair(LogBookEntry preEntry, LogBookEntry postEntry)
        {
            PreEntry = preEntry;
            PostEntry = postEntry;

            // When both entries are missing, the fields get neutral defaults instead of null so
            // display code can read them. Weight is the exception and stays null.
            if (PreEntry == null && PostEntry == null)
            {
                SetAllFieldsToDefault();
                return;
            }

            // When only the pre entry exists, all of its fields are copied as they are.
            if (PreEntry != null && PostEntry == null)
            {
                SetFieldsToPreEntryFields();
                return;
            }

            // A post entry is present here. With no pre entry, the merge below keeps the post
            // entry's own fields.
            SetFieldsToPreFieldIfNoPostField();
        }

        private void SetAllFieldsToDefault()
        {
            Meal = Meal.Default;
            EnergyLevel = EnergyLevelType.NotSet;
            // Uses an Exercise of type None rather than null.
            Exercise = new Exercise { Type = ExerciseType.None };
            Insulin = InsulinDose.Empty;
            Medications = Enumerable.Empty<Medication>();
            HealthEvents = Enumerable.Empty<HealthEvent>();
            BloodPressure = new BloodPressure();
            Weight = null;
            Notes = Enumerable.Empty<Note>();
        }

        private void SetFieldsToPreEntryFields()
        {
            Meal = PreEntry.Meal;
            EnergyLevel = PreEntry.EnergyLevelType;
            Exercise = PreEntry.Exercise;
            Insulin = PreEntry.Insulin;
            Medications = PreEntry.Medications;
            HealthEvents = PreEntry.HealthEvents;
            BloodPressure = PreEntry.BloodPressure;
            Weight = PreEntry.Weight;
            Notes = PreEntry.Notes;
        }

        private void SetFieldsToPreFieldIfNoPostField()
        {
            // pre falls back to PostEntry, so with no pre entry each choice below yields the post
            // field either way.
            var pre = PreEntry ?? PostEntry;
            // Each field takes the post value when it holds data, otherwise the pre value. For
            // example, an empty post meal with a set pre meal gives the pre meal. A non-empty post
            // medication list replaces the pre list entirely, because lists are never combined.
            Meal = PostEntry.Meal.HasValue() ? PostEntry.Meal : pre.Meal;
            EnergyLevel = PostEntry.EnergyLevelType != EnergyLevelType.NotSet ? PostEntry.EnergyLevelType : pre.EnergyLevelType;
            Exercise = PostEntry.Exercise.HasValue ? PostEntry.Exercise : pre.Exercise;
            // Insulin counts as present only when its SlotId has a value.
            Insulin = PostEntry.Insulin.SlotId.HasValue ? PostEntry.Insulin : pre.Insulin;
            Medications = PostEntry.Medications.Any() ? PostEntry.Medications : pre.Medications;
            HealthEvents = PostEntry.HealthEvents.Any() ? PostEntry.HealthEvents : pre.HealthEvents;
            BloodPressure = PostEntry.BloodPressure.HasValue ? PostEntry.BloodPressure : pre.BloodPressure;
            // Weight is nullable, so a missing post weight falls back directly to the pre weight.
            Weight = PostEntry.Weight ?? pre.Weight;
            Notes = PostEntry.Notes.Any() ? PostEntry.Notes : pre.Notes;
        }
    }

    /// <summary>
    /// Holds one ThreeDayTest for the report screens and exposes commands for details and the
    /// orientation toast.
    /// </summary>
    public class ThreeDayTestReportsViewModel : ScreenViewModel, IAcceptData<ThreeDayTest>
    {
        private readonly IStructuredTestingNavigator _structuredTestingNavigator;
        private readonly IStructuredTestRepository _structuredTestRepository;

        public MenuViewModel MenuViewModel { get; private set; }

        public ThreeDayTest Test { get; set; }

        public ICommand ShowThreeDayDetailsCommand { get; private set; }

        public ICommand ShowRotationToastCommand { get; private set; }

        /// <summary>
        /// Entry point for data passed in by navigation. It replaces Test without raising change
        /// notification.
        /// </summary>
        void IAcceptData<ThreeDayTest>.SetData(ThreeDayTest test)
        {
            Test = test;
        }

        public ThreeDayTestReportsViewModel(IStructuredTestingNavigator structuredTestingNavigator, IMenuViewModelFactory menuViewModelFactory, IDialogBuilder dialogBuilder,
            IStructuredTestRepository structuredTestRepository)
        {
            _structuredTestingNavigator = structuredTestingNavigator;
            _structuredTestRepository = structuredTestRepository;
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);
            ShowThreeDayDetailsCommand = new DelegateCommand(ShowThreeDayDetails);
            // Only shows a localized toast and changes no state.
            ShowRotationToastCommand = new DelegateCommand(() => { dialogBuilder.ShowToast(AppResources.ThreeDayOrientationToast); });
        }

        public void LoadTest(int structuredTestId)
        {
            // The as cast leaves Test null when the stored test is not a ThreeDayTest, and the
            // graph's LoadData then falls back to today.
            Test = _structuredTestRepository.GetStructuredTest(structuredTestId) as ThreeDayTest;
        }

        private void ShowThreeDayDetails()
        {
            // Passes the current Test, which may be null if none was loaded.
            _structuredTestingNavigator.ShowThreeDayTestDetails(Test);
        }
    }
}
