/*
 * Lets the user configure the event of a testing-in-pairs test (TipTest): its type, subtype, time,
 * duration and blood-glucose threshold. SetData must run first. It stores the passed test, reads
 * its event type, picks a subtype, and fills the time, duration and threshold from the values last
 * saved in user settings. The On...Selected methods are picker callbacks that overwrite these
 * fields. SubmitCommand validates the fields, shows any errors, and otherwise saves the values
 * back to settings as defaults before navigating to the schedule screen with a TipTest built from
 * this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
	public class TestingInPairsEventTypeSettingsViewModel : ScreenViewModel, IAcceptData<TipTest>, IHasTipTestViewModel
	{
		private readonly IDialogBuilder _dialogBuilder;
		private TipTest _currentTipTest;
		private StructuredTestEventType _eventType;
		/// <summary>
		/// Starts at the construction time; SetData replaces it with the time derived from the
		/// event type and subtype.
		/// </summary>
		private Time _eventTime = Time.FromDateTimeWrapper(DateTimeWrapper.Now);
		private Bg _bgThreshold;
		private TimeSpan _eventDuration = TimeSpan.Zero;
		private string _eventSubtype;
		/// <summary>
		/// Stays BeforeMeal until OnMealSelected runs; SetData does not change it.
		/// </summary>
		private BgEventGroup _mealSubType = BgEventGroup.BeforeMeal;
		/// <summary>
		/// Starts true so the submit command is enabled; Save clears it while validating.
		/// </summary>
		private bool _canSave = true;
		private readonly MenuViewModel _menuViewModel;
		private IStructuredTestingNavigator _structuredTestingNavigator;
		private readonly IUserSettings _userSettings;

		public event EventHandler DataSet;

		public string TipEventTitle
		{
			get { return ScheduleTestingInPairsViewModel.EventTypeToString(EventType); }
		}

		/// <summary>
		/// Each pair from TipTestViewModelHelper.MealTypes becomes a picker item with the key as
		/// value and the value as display text.
		/// </summary>
		public readonly List<PickerItem<BgEventGroup>> MealTypes =
			TipTestViewModelHelper.MealTypes.Select(pair => new {pair.Key, pair.Value})
				.Select(pair => new PickerItem<BgEventGroup>(pair.Key, pair.Value))
				.ToList();

		public List<PickerItem<ExerciseType>> ExerciseTypes { get; private set; }

		/// <summary>
		/// Matched by display text, because EventSubtype holds the display string rather than the
		/// value; null when no exercise title equals EventSubtype.
		/// </summary>
		public PickerItem<ExerciseType> SelectedExercisePickerItem
		{
			get { return ExerciseTypes.Find(p => p.Display == EventSubtype); }
		}

		/// <summary>
		/// Exercise durations offered: 15 and 30 minutes, then whole hours from 1 to 5.
		/// </summary>
		public readonly List<PickerItem<TimeSpan>> ExerciseElapsedTimeTypes = new List<PickerItem<TimeSpan>>
		{
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(15), AppResources.FifteenMinutes),
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(30), AppResources.ThirtyMinutes),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(1), AppResources.OneHour),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(2), AppResources.TwoHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(3), AppResources.ThreeHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(4), AppResources.FourHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(5), AppResources.FiveHours)
		};

		public List<PickerItem<InsulinType>> InsulinTypes { get; private set; }

		public PickerItem<InsulinType> SelectedInsulinPickerItem
		{
			get { return InsulinTypes.Find(p => p.Display == EventSubtype); }
		}

		/// <summary>
		/// Insulin durations offered: whole hours from 1 to 22.
		/// </summary>
		public readonly List<PickerItem<TimeSpan>> InsulinElapsedTimeTypes = new List<PickerItem<TimeSpan>>
		{
			new PickerItem<TimeSpan>(TimeSpan.FromHours(1), AppResources.OneHour),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(2), AppResources.TwoHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(3), AppResources.ThreeHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(4), AppResources.FourHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(5), AppResources.FiveHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(6), AppResources.SixHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(7), AppResources.SevenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(8), AppResources.EightHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(9), AppResources.NineHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(10), AppResources.TenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(11), AppResources.ElevenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(12), AppResources.TwelveHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(13), AppResources.ThirteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(14), AppResources.FourteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(15), AppResources.FifteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(16), AppResources.SixteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(17), AppResources.SeventeenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(18), AppResources.EighteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(19), AppResources.NineteenHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(20), AppResources.TwentyHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(21), AppResources.TwentyOneHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(22), AppResources.TwentyTwoHours),
		};

		/// <summary>
		/// High blood-glucose durations run from 15 minutes to 3 hours; the low list has only 15
		/// and 30 minutes.
		/// </summary>
		public readonly List<PickerItem<TimeSpan>> HighBgElapsedTimeTypes = new List<PickerItem<TimeSpan>>
		{
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(15), AppResources.FifteenMinutes),
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(30), AppResources.ThirtyMinutes),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(1), AppResources.OneHour),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(2), AppResources.TwoHours),
			new PickerItem<TimeSpan>(TimeSpan.FromHours(3), AppResources.ThreeHours),
		};
		public readonly List<PickerItem<TimeSpan>> LowBgElapsedTimeTypes = new List<PickerItem<TimeSpan>>
		{
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(15), AppResources.FifteenMinutes),
			new PickerItem<TimeSpan>(TimeSpan.FromMinutes(30), AppResources.ThirtyMinutes),
		};


		public StructuredTestEventType EventType
		{
			get { return _eventType; }
			set { RaiseAndSetIfChanged(ref _eventType, value); }
		}

		public Time EventTime
		{
			get { return _eventTime; }
			set { RaiseAndSetIfChanged(ref _eventTime, value); }
		}

		public Bg BgThreshold
		{
			get { return _bgThreshold; }
			set { RaiseAndSetIfChanged(ref _bgThreshold, value); }
		}

		/// <summary>
		/// Unlike the neighbouring properties, its setter raises no change notification.
		/// </summary>
		public StructuredTestReminderType TestReminderFrequency { get; set; }

		public TimeSpan EventDuration
		{
			get { return _eventDuration; }
			set { RaiseAndSetIfChanged(ref _eventDuration, value); }
		}

		public BgEventGroup MealSubType
		{
			get { return _mealSubType; }
			private set { RaiseAndSetIfChanged(ref _mealSubType, value); }
		}

		public string EventSubtype
		{
			get { return _eventSubtype; }
			set { RaiseAndSetIfChanged(ref _eventSubtype, value); }
		}

		public MenuViewModel MenuViewModel
		{
			get { return _menuViewModel; }
		}

		/// <summary>
		/// The setter also calls RaiseCanExecuteChanged, so SubmitCommand re-reads its () =&gt;
		/// CanSave predicate whenever this flag flips.
		/// </summary>
		public bool CanSave
		{
			get { return _canSave; }
			private set
			{
				RaiseAndSetIfChanged(ref _canSave, value);
				SubmitCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Read from settings on every access; Validate passes it to the range check so limits
		/// match the user's unit.
		/// </summary>
		public BloodGlucoseUnit BgUnits { get { return _userSettings.BgUnit; } }

		public DelegateCommand SubmitCommand { get; private set; }
		public ICommand BackCommand { get; private set; }


		public TestingInPairsEventTypeSettingsViewModel(
			IMenuViewModelFactory menuViewModelFactory,
			IDialogBuilder dialogBuilder, IStructuredTestingNavigator structuredTestingNavigator,
			IHealthStateRepository healthStateRepository, IUserSettings userSettings)
		{
			_structuredTestingNavigator = structuredTestingNavigator;
			_userSettings = userSettings;
			_dialogBuilder = dialogBuilder;
			_menuViewModel = menuViewModelFactory.Create(DefaultMenuItems);

			// Each item shows the exercise type's Title, which is also the text stored in
			// EventSubtype when it is chosen.
			ExerciseTypes = healthStateRepository.GetExerciseTypes(9)
				.Select(t => new PickerItem<ExerciseType>(t, t.Title)).ToList();
			// The Select index is zero-based, so i + 1 gives slot numbers: the second insulin
			// yielded is labelled with slot 2.
			InsulinTypes = GetInsulins()
				.Select((insulin, i) => new PickerItem<InsulinType>(insulin, GetInsulinName(insulin, i + 1))).ToList();

			SubmitCommand = new DelegateCommand(Save, () => CanSave);
			// Returns the unchanged TipTest received in SetData; before SetData this passes null.
			BackCommand = new DelegateCommand(() => _structuredTestingNavigator.GoBack(_currentTipTest));
		}

		/// <summary>
		/// The argument must be the value of one of the InsulinTypes items; only that item's
		/// display text is kept.
		/// </summary>
		public void OnInsulinSelected(InsulinType selectedInsulin)
		{
			EventSubtype = InsulinTypes.Find(p => p.Value == selectedInsulin).Display;
		}

		public void OnInsulinTimeSelected(TimeSpan selectedTime)
		{
			EventDuration = selectedTime;
		}

		public void OnExerciseSelected(ExerciseType selectedExercise)
		{
			EventSubtype = ExerciseTypes.Find(p => p.Value == selectedExercise).Display;
		}

		public void OnExerciseTimeSelected(TimeSpan selectedTime)
		{
			EventDuration = selectedTime;
		}

		/// <summary>
		/// Besides the subtype, it records the meal group and moves EventTime to the user's
		/// configured time for that meal, replacing any time chosen earlier.
		/// </summary>
		public void OnMealSelected(BgEventGroup selectedMeal)
		{
			EventSubtype = MealTypes.Find(p => p.Value == selectedMeal).Display;
			MealSubType = selectedMeal;
			EventTime = _userSettings.GetMealEventTime(selectedMeal);
		}

		public void OnEventTimeSelected(Time selectedTime)
		{
			EventTime = selectedTime;
		}

		public void OnBgTimeSelected(TimeSpan selectedDuration)
		{
			EventDuration = selectedDuration;
		}

		/// <summary>
		/// The order matters. EventType must be set before SetSubtypeBasedOnEventType, which
		/// switches on it. The subtype must be set before the time lookup, which takes it. Duration
		/// and threshold are loaded only for event types that use them; otherwise they keep their
		/// earlier values. DataSet is raised last, so listeners see every field filled.
		/// </summary>
		void IAcceptData<TipTest>.SetData(TipTest currentTipTest)
		{
			_currentTipTest = currentTipTest;
			EventType = _currentTipTest.GetEventType().Value;
			SetSubtypeBasedOnEventType();
			EventTime = TipTestViewModelHelper.GetEventTimeForEventTypeAndSubtype(EventType, EventSubtype, _userSettings);
			if (TipTestViewModelHelper.TipHasDuration(EventType))
			{
				EventDuration = _userSettings.GetLastTipEventDuration(EventType);
			}
			if (TipTestViewModelHelper.TipHasThreshold(EventType))
			{
				BgThreshold = _userSettings.GetLastTipEventThreshold(EventType);
			}
			DataSet.Raise(this);
		}

		private string GetInsulinName(InsulinType insulin, int slotNumber)
		{
			// For slot 2 this gives the prefix resource, then "2", then the insulin's name,
			// separated by spaces.
			return string.Format("{0} {1} {2}", AppResources.EntryInsulinPrefix, slotNumber, insulin.Name);
		}

		/// <summary>
		/// Slots 1 and 2 are always yielded; slot 3 only when the advisor setting is off. The
		/// constructor enumerates this once, so later settings changes do not alter InsulinTypes.
		/// </summary>
		private IEnumerable<InsulinType> GetInsulins()
		{
			yield return _userSettings.InsulinSlot1;
			yield return _userSettings.InsulinSlot2;
			if (!_userSettings.AdvisorEnabled)
			{
				yield return _userSettings.InsulinSlot3;
			}
		}

		/// <summary>
		/// Event types other than Meal, Exercise and Insulin leave EventSubtype as it is.
		/// </summary>
		private void SetSubtypeBasedOnEventType()
		{
			switch (_eventType)
			{
				case StructuredTestEventType.Meal:
					SetSubtypeForPickerItemList(MealTypes);
					break;
				case StructuredTestEventType.Exercise:
					SetSubtypeForPickerItemList(ExerciseTypes);
					break;
				case StructuredTestEventType.Insulin:
					SetSubtypeForPickerItemList(InsulinTypes);
					break;
			}
		}

		/// <summary>
		/// Keeps the remembered subtype only if it is a display text in this list; otherwise it
		/// takes the first item. For example, a remembered exercise title with a Meal event falls
		/// back to the first meal type. First() throws InvalidOperationException if the list is
		/// empty.
		/// </summary>
		private void SetSubtypeForPickerItemList<T>(List<PickerItem<T>> subtypeList)
		{
			if (subtypeList.Find(p => p.Display == _userSettings.TipEventSubtype) != null)
			{
				EventSubtype = _userSettings.TipEventSubtype;
			}
			else
			{
				EventSubtype = subtypeList.First().Display;
			}
		}

		/// <summary>
		/// CanSave goes false before validation, so the command cannot run again meanwhile. It
		/// becomes true again only when errors are shown; on success it stays false while
		/// navigation proceeds.
		/// </summary>
		private void Save()
		{
			CanSave = false;
			var validationErrors = Validate();

			if (validationErrors.Any())
			{
				_dialogBuilder.ShowErrors(validationErrors);
				CanSave = true;
			}
			else
			{
				UpdateUserSettingDefaults();
				_structuredTestingNavigator.ShowScheduleTestingInPairsWithTipTest(
					TipTestViewModelConverter.FromViewModel(this));
			}
		}

		/// <summary>
		/// These become the defaults that SetData and SetSubtypeForPickerItemList read the next
		/// time the screen opens. Duration and threshold are written only for event types that use
		/// them.
		/// </summary>
		private void UpdateUserSettingDefaults()
		{
			_userSettings.TipEventType = EventType;
			_userSettings.TipEventSubtype = EventSubtype;
			_userSettings.SetLastTipEventTime(EventType, EventTime);

			if (TipTestViewModelHelper.TipHasDuration(_eventType))
			{
				_userSettings.SetLastTipEventDuration(EventType, EventDuration);
			}

			if (TipTestViewModelHelper.TipHasThreshold(_eventType))
			{
				_userSettings.SetLastTipEventThreshold(EventType, BgThreshold);
			}
		}

		/// <summary>
		/// Required-field errors are returned alone. Range checks run only once every required
		/// field is present, so the user sees one kind of error at a time.
		/// </summary>
		private List<string> Validate()
		{
			var tipTestViewModelRequiredFields = TipTestViewModelHelper.ValidateRequiredFields(this);
			if (tipTestViewModelRequiredFields.Any())
			{
				return tipTestViewModelRequiredFields;
			}

			var tipTestViewModelFieldRanges = TipTestViewModelHelper.ValidateFieldRanges(this, BgUnits);
			if (tipTestViewModelFieldRanges.Any())
			{
				return tipTestViewModelFieldRanges;
			}

			// input data is fine, no validation errors
			return new List<string>();
		}
	}
}
