/*
 * Drives the bG event picker for a logbook entry: which events may be chosen, whether the entry
 * may join the active structured test, and whether it can be edited. SetLogBookEntry must run
 * first, since the selection is read from and written to the entry itself. Setting
 * StructuredTestTypeWhenIncluded swaps AllowedBgEventValues for the full list, the three-day list
 * or a pair built from the tip test's event. ResetOptions then moves the entry's event into the
 * new list when it no longer fits.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.LogBook;
using Telvimex.AccuChekConnect.Core.Utilities;
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    public class BgEventViewModel : ViewModelBase
    {
        private readonly IStructuredTestRepository _structuredTestRepository;
        /// <summary>
        /// True only while SetLogBookEntry runs. During that time ResetOptions ignores its override
        /// and keeps the entry's stored event if the new list allows it, so loading an entry does
        /// not overwrite its event with None.
        /// </summary>
        private bool _isInitializing;
        /// <summary>
        /// The full list used when no test applies. Its first item, None, is the fallback when the
        /// entry's event is not in it.
        /// </summary>
        private readonly List<PickerItem<BgEvent>> _allBgEvents = new List<PickerItem<BgEvent>>
        {
            new PickerItem<BgEvent>(BgEvent.None, AppResources.BgEventNone),
            new PickerItem<BgEvent>(BgEvent.BeforeBreakfast, BgEventToStringConverter.Convert(BgEvent.BeforeBreakfast)),
            new PickerItem<BgEvent>(BgEvent.AfterBreakfast, BgEventToStringConverter.Convert(BgEvent.AfterBreakfast)),
            new PickerItem<BgEvent>(BgEvent.BeforeLunch, BgEventToStringConverter.Convert(BgEvent.BeforeLunch)),
            new PickerItem<BgEvent>(BgEvent.AfterLunch, BgEventToStringConverter.Convert(BgEvent.AfterLunch)),
            new PickerItem<BgEvent>(BgEvent.BeforeDinner, BgEventToStringConverter.Convert(BgEvent.BeforeDinner)),
            new PickerItem<BgEvent>(BgEvent.AfterDinner, BgEventToStringConverter.Convert(BgEvent.AfterDinner)),
            new PickerItem<BgEvent>(BgEvent.Other, BgEventToStringConverter.Convert(BgEvent.Other)),
            new PickerItem<BgEvent>(BgEvent.SnackBefore,BgEventToStringConverter.Convert(BgEvent.SnackBefore)),
            new PickerItem<BgEvent>(BgEvent.Bedtime, BgEventToStringConverter.Convert(BgEvent.Bedtime)),
            new PickerItem<BgEvent>(BgEvent.Fasting, BgEventToStringConverter.Convert(BgEvent.Fasting)),
            new PickerItem<BgEvent>(BgEvent.SnackAfter,BgEventToStringConverter.Convert(BgEvent.SnackAfter)),
        };

        /// <summary>
        /// Events offered for a three-day test. BeforeBreakfast, the first, becomes the event when
        /// the entry's current one is missing from this list.
        /// </summary>
        private readonly List<PickerItem<BgEvent>> _threeDayEventValues = new List<PickerItem<BgEvent>>
        {
            new PickerItem<BgEvent>(BgEvent.BeforeBreakfast, BgEventToStringConverter.Convert(BgEvent.BeforeBreakfast)),
            new PickerItem<BgEvent>(BgEvent.AfterBreakfast, BgEventToStringConverter.Convert(BgEvent.AfterBreakfast)),
            new PickerItem<BgEvent>(BgEvent.BeforeLunch, BgEventToStringConverter.Convert(BgEvent.BeforeLunch)),
            new PickerItem<BgEvent>(BgEvent.AfterLunch, BgEventToStringConverter.Convert(BgEvent.AfterLunch)),
            new PickerItem<BgEvent>(BgEvent.BeforeDinner, BgEventToStringConverter.Convert(BgEvent.BeforeDinner)),
            new PickerItem<BgEvent>(BgEvent.AfterDinner, BgEventToStringConverter.Convert(BgEvent.AfterDinner)),
            new PickerItem<BgEvent>(BgEvent.Bedtime, BgEventToStringConverter.Convert(BgEvent.Bedtime)),
        };

        public IReadOnlyList<PickerItem<BgEvent>> AllBgEventValues => _allBgEvents;

        private List<PickerItem<BgEvent>> _allowedBgEventValues;
        /// <summary>
        /// Starts as the full list and is only ever replaced as a whole, never changed in place.
        /// </summary>
        public List<PickerItem<BgEvent>> AllowedBgEventValues
        {
            get { return _allowedBgEventValues; }
            private set { RaiseAndSetIfChanged(ref _allowedBgEventValues, value); }
        }

        /// <summary>
        /// Reads and writes the entry's own event, so it needs an entry to be set. The setter
        /// raises a change even when the value is the same.
        /// </summary>
        public BgEvent SelectedValue
        {
            get { return _logBookEntry.BgEventValue; }

            set
            {
                _logBookEntry.BgEventValue = value;
                RaisePropertyChanged(nameof(SelectedValue));
            }
        }

        private StructuredTestType _structuredTestTypeWhenIncluded;
        public StructuredTestType StructuredTestTypeWhenIncluded
        {
            get { return _structuredTestTypeWhenIncluded; }
            // The handler runs before the field is updated, so inside OnStructuredTestTypeChanged
            // this property still returns the old type. The handler works only from its argument.
            set
            {
                if (_structuredTestTypeWhenIncluded != value)
                {
                    OnStructuredTestTypeChanged(value);
                }
                RaiseAndSetIfChanged(ref _structuredTestTypeWhenIncluded, value);
            }
        }

        private bool _canIncludeInStructuredTest;
        public bool CanIncludeInStructuredTest
        {
            get { return _canIncludeInStructuredTest; }
            private set { RaiseAndSetIfChanged(ref _canIncludeInStructuredTest, value); }
        }

        private LogBookEntry _logBookEntry;
        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
            // Setting the entry here only swaps the reference. CanEdit, the test type and the
            // allowed list are recomputed only by SetLogBookEntry.
            set { RaiseAndSetIfChanged(ref _logBookEntry, value); }
        }

        private bool _canEdit;
        public bool CanEdit
        {
            get { return _canEdit; }
            private set { RaiseAndSetIfChanged(ref _canEdit, value); }
        }

        /// <summary>
        /// Fetched on each SetLogBookEntry call and null when no test is active. The helper checks
        /// below read its Type, so they rely on ActiveTestExists being checked first.
        /// </summary>
        private StructuredTest _activeTest;

        public BgEventViewModel(IStructuredTestRepository structuredTestRepository)
        {
            _structuredTestRepository = structuredTestRepository;
            _allowedBgEventValues = _allBgEvents;
        }

        public void SetLogBookEntry(LogBookEntry logBookEntry, DataEntryMode mode)
        {
            _isInitializing = true;
            _activeTest = _structuredTestRepository.GetActiveStructuredTest();

            LogBookEntry = logBookEntry;

            // Assigning the entry's own value back changes nothing but raises a change for
            // SelectedValue.
            SelectedValue = logBookEntry.BgEventValue;
            // Only a three-day test or a tip test not yet completed can take readings, and an
            // edited entry qualifies only if it already belongs to a test of the active type.
            CanIncludeInStructuredTest = ActiveTestExists() &&
                (IsActiveTestThreeDay() || IsActiveTestIncompleteTipTest()) &&
                (IsAdding(mode) || IsEditingAndPartOfTest(mode));

            // An entry started from a reminder can still qualify, but it starts with no test type,
            // while other qualifying entries take the active test's type.
            if (CanIncludeInStructuredTest && mode!=DataEntryMode.FromReminder)
            {
                // If the previous call left the same type, the setter skips
                // OnStructuredTestTypeChanged, and the allowed list and selection stay as they
                // were. A fresh instance starts at None, so setting None there changes no list.
                StructuredTestTypeWhenIncluded = _activeTest.Type;
            }
            else
            {
                StructuredTestTypeWhenIncluded = StructuredTestType.None;
            }

            // Modes not listed leave CanEdit unchanged, which is false on a fresh instance.
            switch (mode)
            {
                case DataEntryMode.Add:
                case DataEntryMode.FromReminder:
                    CanEdit = true;
                    break;
                case DataEntryMode.RecommendationAdditionalDetails:
                    // Adding details to a recommendation is possible only when the entry holds a
                    // bG value.
                    CanEdit = logBookEntry.BgValue.HasBgValue;
                    break;
                case DataEntryMode.Edit:
                    // Editing stays possible unless the entry has a recommendation of a real kind
                    // (type set and not DO_NOTHING) and also lacks a bG value.
                    CanEdit = !logBookEntry.HasRecommendation
                        || logBookEntry.RecommendationAction.RecType == null
                        || logBookEntry.RecommendationAction.RecType.Value == RecommendationAction.RecommendationType.DO_NOTHING
                        || logBookEntry.BgValue.HasBgValue;
                    break;
            }

            _isInitializing = false;
        }
        /// <summary>
        /// Restores the full list and, outside initialization, forces the entry's event to None. It
        /// leaves StructuredTestTypeWhenIncluded as it is.
        /// </summary>
        public void SetBgEventValuesForReminder()
        {
             AllowedBgEventValues = _allBgEvents;
            ResetOptions(BgEvent.None);
        }
        private bool ActiveTestExists()
        {
            return _activeTest != null;
        }

        private bool IsActiveTestThreeDay()
        {
            return _activeTest.Type == StructuredTestType.ThreeDay;
        }

        private bool IsActiveTestIncompleteTipTest()
        {
            // The cast assumes any test of TipTest type is a TipTest object, otherwise it throws
            // InvalidCastException.
            return _activeTest.Type == StructuredTestType.TipTest && !((TipTest)_activeTest).IsCompleted();
        }

        private bool IsAdding(DataEntryMode mode)
        {
            return mode == DataEntryMode.Add || mode == DataEntryMode.FromReminder;
        }

        private bool IsEditingAndPartOfTest(DataEntryMode mode)
        {
            // Only the test type is compared, not which test the entry belongs to.
            return (mode == DataEntryMode.Edit || mode == DataEntryMode.RecommendationAdditionalDetails) && 
            LogBookEntry.StructuredTestType==_activeTest.Type;
        }

        /// <summary>
        /// The None type restores the full list and forces None outside initialization. The two
        /// test types keep the current event when their list allows it and otherwise take the
        /// list's first item. Any other type changes nothing.
        /// </summary>
        private void OnStructuredTestTypeChanged(StructuredTestType structuredTestType)
        {
            switch (structuredTestType)
            {
                case StructuredTestType.None:
                    AllowedBgEventValues = _allBgEvents;
                    ResetOptions(BgEvent.None);
                    break;
                case StructuredTestType.TipTest:
                    AllowedBgEventValues = GetItemsBasedOnTipTest();
                    ResetOptions();
                    break;
                case StructuredTestType.ThreeDay:
                    AllowedBgEventValues = _threeDayEventValues;
                    ResetOptions();
                    break;
            }
        }

        private List<PickerItem<BgEvent>> GetItemsBasedOnTipTest()
        {
            var result = new List<PickerItem<BgEvent>>();
            var type = _activeTest.GetEventType().Value;
            switch (type)
            {
                case StructuredTestEventType.MealOrBedtime:
                    var eventSubtype = _activeTest.GetEventSubtype();
                    // The subtype is compared with localized resource strings, so it matches only
                    // text in the current resource language. An unmatched subtype leaves the list
                    // empty.
                    if (eventSubtype.Equals(AppResources.LogbookEntryMealAddEvent_Breakfast))
                    {
                        result.Add(new PickerItem<BgEvent>(BgEvent.BeforeBreakfast,BgEventToStringConverter.Convert(BgEvent.BeforeBreakfast)));
                        result.Add(new PickerItem<BgEvent>(BgEvent.AfterBreakfast,BgEventToStringConverter.Convert(BgEvent.AfterBreakfast)));
                    }
                    else if (eventSubtype.Equals(AppResources.LogbookEntryMealAddEvent_Lunch))
                    {
                        result.Add(new PickerItem<BgEvent>(BgEvent.BeforeLunch, BgEventToStringConverter.Convert(BgEvent.BeforeLunch)));
                        result.Add(new PickerItem<BgEvent>(BgEvent.AfterLunch, BgEventToStringConverter.Convert(BgEvent.AfterLunch)));
                    }
                    else if (eventSubtype.Equals(AppResources.LogbookEntryMealAddEvent_Dinner))
                    {
                        result.Add(new PickerItem<BgEvent>(BgEvent.BeforeDinner, BgEventToStringConverter.Convert(BgEvent.BeforeDinner)));
                        result.Add(new PickerItem<BgEvent>(BgEvent.AfterDinner, BgEventToStringConverter.Convert(BgEvent.AfterDinner)));
                    }
                    else if (eventSubtype.Equals(AppResources.LogbookEntryMealAddEvent_Bedtime))
                    {
                        result.Add(new PickerItem<BgEvent>(BgEvent.Bedtime, BgEventToStringConverter.Convert(BgEvent.Bedtime)));
                        result.Add(new PickerItem<BgEvent>(BgEvent.Fasting, BgEventToStringConverter.Convert(BgEvent.Fasting)));
                    }
                    return result;
                case StructuredTestEventType.Insulin:
                    result.Add(new PickerItem<BgEvent>(BgEvent.InsulinBefore, BgEventToStringConverter.Convert(BgEvent.InsulinBefore)));
                    result.Add(new PickerItem<BgEvent>(BgEvent.InsulinAfter, BgEventToStringConverter.Convert(BgEvent.InsulinAfter)));
                    return result;
                case StructuredTestEventType.LowBloodGlucose:
                    result.Add(new PickerItem<BgEvent>(BgEvent.LowBg, BgEventToStringConverter.Convert(BgEvent.LowBg)));
                    result.Add(new PickerItem<BgEvent>(BgEvent.LowBgAfter, BgEventToStringConverter.Convert(BgEvent.LowBgAfter)));
                    return result;
                case StructuredTestEventType.HighBloodGlucose:
                    result.Add(new PickerItem<BgEvent>(BgEvent.HighBg, BgEventToStringConverter.Convert(BgEvent.HighBg)));
                    result.Add(new PickerItem<BgEvent>(BgEvent.HighBgAfter, BgEventToStringConverter.Convert(BgEvent.HighBgAfter)));
                    return result;
                case StructuredTestEventType.Exercise:
                    result.Add(new PickerItem<BgEvent>(BgEvent.ExerciseBefore, BgEventToStringConverter.Convert(BgEvent.ExerciseBefore)));
                    result.Add(new PickerItem<BgEvent>(BgEvent.ExerciseAfter, BgEventToStringConverter.Convert(BgEvent.ExerciseAfter)));
                    return result;
                default:
                    return new List<PickerItem<BgEvent>>();
            }
        }

        /// <summary>
        /// Worked case with a three-day test: an entry at Fasting is not in the list, so its event
        /// becomes BeforeBreakfast, while one at AfterLunch keeps it. During initialization the
        /// override is skipped and this fallback rule runs instead.
        /// </summary>
        private void ResetOptions(BgEvent? selectedOverride = null)
        {
            if (!_isInitializing && selectedOverride != null)
            {
                LogBookEntry.BgEventValue = selectedOverride.Value;
            }
            else if (AllowedBgEventValues.All(item => item.Value != SelectedValue))
            {
                // The list must hold at least one item here, because First() throws on an empty
                // list.
                LogBookEntry.BgEventValue = AllowedBgEventValues.First().Value;
            }
            // The entry was written directly rather than through SelectedValue, so this one
            // notification covers both branches and the case where nothing changed.
            RaisePropertyChanged(ExpressionHelper.GetPropertyName(this, p => p.SelectedValue));
        }
    }
}
