/*
 * Three Android screens for structured-test settings, each a thin view over a lazily created view
 * model that it hands to ActivityBase through GetViewModel and GetMenuItems. The three-day profile
 * screen fills in static texts, binds the target-range summary and reset button to commands, keeps
 * a range-enabled checkbox in step with the view model's validation, binds the snooze checkbox,
 * and turns a ringtone-picker result into a ToneViewModel. The event-type screen builds one radio
 * row per event type and re-checks the row for the view model's event type whenever the view model
 * reports a change. The event-settings screen shows or hides time, duration, subtype and threshold
 * fields by event type once the view model raises DataSet, and writes edits back through
 * converters. Both testing-in-pairs screens send the back key to the view model's BackCommand.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;
using Android.Content;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.AddEntry.BindingConverters.Bg;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core;
using System.ComponentModel;
using System.Collections.Generic;
using Uri = System.Uri;

namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests
{
    [Activity]
    public class ScheduleThreeDayProfileAdvancedSettingsActivity : ActivityBase
    {
        /// <summary>
        /// Request code that OnActivityResult checks for; a result counts as a tone pick only when
        /// it comes back with this code.
        /// </summary>
        private const int RequestToneSelect = 1;

		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_item)]
		private LinearLayout _bgRangesItem;
		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_title)]
		private TextView _bgRangesTitle;
		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_subtitle)]
		private TextView _bgRangesSubtitle;
		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_enabled)]
		private CheckBox _bgRangesEnabledCheckBox;
		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_disclaimer)]
		private TextView _bgRangesDisclaimer;
		[InjectView(Resource.Id.schedile_three_day_target_bg_ranges_reset)]
		private Button _bgRangesResetButton;

		[InjectView(Resource.Id.schedile_three_day_reminder_snooze_title)]
		private TextView _reminderSnoozeTitle;
		[InjectView(Resource.Id.schedile_three_day_reminder_snooze_enabled)]
		private CheckBox _reminderSnoozeCheckBox;

		private ScheduleThreeDayProfileAdvancedSettingsViewModel _viewModel;

        /// <summary>
        /// Created on first read through CreateViewModel and cached in _viewModel, so every later
        /// caller, including the base class through GetViewModel and GetMenuItems, shares one
        /// instance.
        /// </summary>
        public ScheduleThreeDayProfileAdvancedSettingsViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<ScheduleThreeDayProfileAdvancedSettingsViewModel>()); }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.SettingsThreeDayTitle; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ScheduleThreeDayProfileAdvancedSettings);

			// Both setup methods write to this layout's view fields, so they run after
			// SetContentView.
			SetUpBgRangesItem();
			SetUpReminderSnoozeItem();
        }

        protected override MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

		/// <summary>
		/// Button and other text
		/// </summary>
		private void SetUpBgRangesItem()
		{
			_bgRangesTitle.Text = AppResources.SettingsTargetThreeDayRangeLabel;
			_bgRangesDisclaimer.Text = AppResources.ForUseInThreeDayProfileOnly;
			_bgRangesResetButton.Text = AppResources.SettingsTargetReset;

			Bindings.BindText(ViewModel, vm => vm.TargetBgRangesText, _bgRangesSubtitle);
			Bindings.BindCommand(ViewModel.ShowBgRangesDialogCommand, _bgRangesItem);
			Bindings.BindCommand(ViewModel.ResetDefaultsCommand, _bgRangesResetButton);

			// The checkbox is not bound: its state is written only here and in the click handler
			// below, always from BgRangesEnabled.
			_bgRangesEnabledCheckBox.Checked = ViewModel.BgRangesEnabled;
			_bgRangesEnabledCheckBox.Click += delegate {
				// The new value is computed from the view model's flag, not from the box the click
				// just flipped. Reading BgRangesEnabled back afterwards makes the box snap back to
				// the stored value when validation refuses the change.
				ViewModel.ValidateAndSetBgRangesEnabled(!ViewModel.BgRangesEnabled);
				_bgRangesEnabledCheckBox.Checked = ViewModel.BgRangesEnabled;
			};
		}

		private void SetUpReminderSnoozeItem()
		{
			_reminderSnoozeTitle.Text = AppResources.SettingsRemindersSnooze;

			// Unlike the range checkbox, snooze uses BindChecked, so the box and SnoozeEnabled
			// follow each other with no validation step.
			Bindings.BindChecked(ViewModel, vm => vm.SnoozeEnabled, _reminderSnoozeCheckBox);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			if (IsOkResult(RequestToneSelect, requestCode, resultCode, data, false))
			{
				// The picked tone arrives under the ringtone manager's picked-URI extra. It is
				// converted to a System.Uri through Maybe and ToSystem before use.
				Uri toneUri = ((global::Android.Net.Uri)data.GetParcelableExtra("android.intent.extra.ringtone.PICKED_URI"))
					.Maybe(u => u.ToSystem());

				// Assigning a new ToneViewModel replaces the whole tone. It is marked selected,
				// and its name is looked up from the same URI that becomes its ToneUrl.
				ViewModel.Tone = new ToneViewModel
				{
					Selected = true,
					Name = ViewModel.GetRingtoneNameByUri(toneUri),
					ToneUrl = toneUri
				};
			}
		}
    }

	/// <summary>
	/// The activity handles rotation and screen-size changes itself, so it is not recreated and the
	/// rows built in OnCreate remain. NoHistory keeps it off the back stack once the user leaves
	/// it.
	/// </summary>
	[Activity(ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize,
			  Exported = false,
			  NoHistory = true)]
	public class TestingInPairsEventTypeActivity : ActivityBase
	{
		[InjectView(Resource.Id.testing_in_pairs_event_type_options)]
		private LinearLayout _eventTypeOptions;
		private TestingInPairsEventTypeViewModel _viewModel;

		public TestingInPairsEventTypeViewModel ViewModel
		{
			get { return _viewModel ?? (_viewModel = CreateViewModel<TestingInPairsEventTypeViewModel>()); }
		}

		protected override INotifyPropertyChanged GetViewModel()
		{
			return ViewModel;
		}

		protected override string LabelTitle
		{
			get { return AppResources.TipNewCategoryEvent; }
		}

		protected override MenuViewModel GetMenuItems()
		{
			return ViewModel.MenuViewModel;
		}

		protected override bool HasActionBarBackButton
		{
			get { return true; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.TestingInPairsEventType);

			// One row for each event type a testing-in-pairs schedule offers.
			var rows = new[] {
				StructuredTestEventType.MealOrBedtime, StructuredTestEventType.Exercise, StructuredTestEventType.HighBloodGlucose,
				StructuredTestEventType.LowBloodGlucose, StructuredTestEventType.Insulin
			}.Select(t => CreateTypeView(ScheduleTestingInPairsViewModel.EventTypeToString(t), t)).ToList();
			// Rows are added in array order, so the on-screen order follows the array above.
			rows.ForEach(r => _eventTypeOptions.AddView(r.View));

			// The test in progress reaches the view model on resume; from then on the rows follow its
			// event type.
			ViewModel.PropertyChanged += delegate { UpdateRows(rows); };
		}

		/// <summary>
		/// Back runs the view model's BackCommand instead of the base handler, so leaving the
		/// screen is up to that command.
		/// </summary>
		public override void OnBackPressed()
		{
			ViewModel.BackCommand.Execute(null);
		}

		/// <summary>
		/// Wraps one inflated option row: its text, its radio button and the event type the row
		/// stands for.
		/// </summary>
		private class TypeView
		{
			private readonly TextView _typeView;
			private readonly RadioButton _radioButton;

			public View View { get; private set; }

			public string Title
			{
				get { return _typeView.Text; }
				set { _typeView.Text = value; }
			}

			public StructuredTestEventType EventType { get; private set; }

			public bool IsChecked
			{
				get { return _radioButton.Checked; }
				set { _radioButton.Checked = value; }
			}

			public TypeView(View child, StructuredTestEventType eventType, System.Action onSelected)
			{
				View = child;
				EventType = eventType;
				_typeView = (TextView)child.FindViewById(Resource.Id.option_text);
				_radioButton = (RadioButton)child.FindViewById(Resource.Id.option_radio_button);

				// Both the row and its radio button report a tap, so a touch anywhere on the row
				// selects the type.
				child.Click += delegate { onSelected(); };
				_radioButton.Click += delegate { onSelected(); };
			}
		}

		private void UpdateRows(List<TypeView> rows)
		{
			// The dictionary is keyed by event type. The five listed types are distinct, so no
			// duplicate key arises.
			var pairs = rows.ToDictionary(c => c.EventType, c => c);
			rows.ForEach(r => r.IsChecked = false);
			// Every row is cleared first, so only the row for the current type stays checked. If
			// the view model's type has no row, this lookup throws KeyNotFoundException.
			pairs[ViewModel.EventType].IsChecked = true;
		}

		private TypeView CreateTypeView(string title, StructuredTestEventType eventType)
		{
			// Each row's action captures its own eventType. Tapping the Exercise row, for example,
			// executes EventSelectedCommand with Exercise.
			var view = new TypeView(
				LayoutInflater.Inflate(Resource.Layout.TestingInPairsEventTypeItem, null),
				eventType,
				() => ViewModel.EventSelectedCommand.Execute(eventType))
			{
				Title = title
			};

			return view;
		}
	}

	/// <summary>
	/// Rotation is handled in place, so the DataSet-driven field layout is not lost when the device
	/// turns.
	/// </summary>
	[Activity(Exported = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize)]
	public class TestingInPairsEventTypeSettingsActivity : ActivityBase
	{
		[InjectView(Resource.Id.testing_in_pairs_event_settings_title)]
		private TextView _titleText;
		[InjectView(Resource.Id.elapsed_time_title)]
		private TextView _elapsedTimeTitle;
		[InjectView(Resource.Id.elapsed_time_picker)]
		private TextSpinner _elapsedTimePicker;
		[InjectView(Resource.Id.sub_type_list)]
		private TextSpinner _subTypePicker;
		[InjectView(Resource.Id.event_time_title)]
		private TextView _eventTimeTitle;
		[InjectView(Resource.Id.event_time_text)]
		private TextView _eventTimeText;
		[InjectView(Resource.Id.bg_threshold_title)]
		private TextView _bgThresholdTitle;
		[InjectView(Resource.Id.bg_threshold_field)]
		private EditText _bgThresholdField;
		[InjectView(Resource.Id.bg_threshold_units)]
		private TextView _bgThresholdUnitsField;
		[InjectView(Resource.Id.sub_type_list_container)]
		private LinearLayout _subTypeListContainer;
		[InjectView(Resource.Id.event_time_container)]
		private LinearLayout _eventTimeContainer;
		[InjectView(Resource.Id.elapsed_time_container)]
		private LinearLayout _elapsedTimeContainer;
		[InjectView(Resource.Id.bg_threshold_container)]
		private LinearLayout _bgThresholdContainer;
		[InjectView(Resource.Id.testing_in_pairs_event_type_set_button)]
		private Button _setButton;

		private TestingInPairsEventTypeSettingsViewModel _viewModel;

		public TestingInPairsEventTypeSettingsViewModel ViewModel
		{
			get { return _viewModel ?? (_viewModel = CreateViewModel<TestingInPairsEventTypeSettingsViewModel>()); }
		}

		protected override INotifyPropertyChanged GetViewModel()
		{
			return ViewModel;
		}

		protected override string LabelTitle
		{
			get { return AppResources.TipNewCategoryEventSettings; }
		}

		protected override MenuViewModel GetMenuItems()
		{
			return ViewModel.MenuViewModel;
		}

		protected override bool HasActionBarBackButton
		{
			get { return true; }
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.TestingInPairsEventTypeSettings);

			// Static text is set before the bindings are made. As a result, the first threshold
			// text written in SetUpStaticText does not pass through AfterTextChanged back into
			// BgThreshold.
			SetUpStaticText();
			SetUpBindings();
		}

		public override void OnBackPressed()
		{
			ViewModel.BackCommand.Execute(null);
		}

		private void SetUpStaticText()
		{
			_elapsedTimeTitle.Text = AppResources.TipElapsedTime;
			_eventTimeTitle.Text = AppResources.TipEventTime;
			_bgThresholdTitle.Text = AppResources.TipBgThreshold;

			_bgThresholdUnitsField.Text = BloodGlucoseUnitToStringConverter.Convert(ViewModel.BgUnits);

			_bgThresholdField.Text = BgToStringConverter.ConvertToDisplay(ViewModel.BgThreshold, ViewModel.BgUnits);
			// The keyboard filters use the same units as the display conversion above and the
			// parse in SetUpBindings.
			_bgThresholdField.ConfigureKeyboardFiltersForBg(ViewModel.BgUnits);
			_setButton.Text = AppResources.Set;
		}

		private void SetUpBindings()
		{
			// Each edit is parsed with the current units and written to BgThreshold at once. This
			// also runs when SetUpFieldsBasedOnEventType rewrites the field, so the displayed
			// value is parsed back into the view model.
			_bgThresholdField.AfterTextChanged += delegate {
				ViewModel.BgThreshold = StringToBgConverter.Convert(_bgThresholdField.Text, ViewModel.BgUnits);
			};

			_eventTimeText.Click += (a, __) =>
			{
				// The dialog opens on the current EventTime and reports the chosen time to
				// OnEventTimeSelected.
				new AndroidTimePickerDialog(this, ViewModel.EventTime, ViewModel.OnEventTimeSelected, null)
					.Show();
			};

			Bindings.BindCommand(ViewModel.SubmitCommand, _setButton);

			// Field layout waits for DataSet rather than running in OnCreate. Until the view model
			// raises it, the containers keep the layout's own visibility, and each later DataSet
			// redoes the layout.
			ViewModel.DataSet += delegate {
				SetUpFieldsBasedOnEventType();
			};

			Bindings.OneWayBind(
				ViewModel,
				vm => vm.EventType,
				() =>
				{
					// The title follows EventType, but its text is read from TipEventTitle.
					_titleText.Text = ViewModel.TipEventTitle;
				});

			Bindings.OneWayBind(
				ViewModel,
				vm => vm.EventTime,
				eventTime =>
				{
					// A null time leaves the previous text in place rather than blanking it.
					if (eventTime != null)
					{
						_eventTimeText.Text = UIDateTimeFormatter.TimeToTimeString(eventTime);
					}
				});
		}

		private void SetUpFieldsBasedOnEventType()
		{
			var eventType = ViewModel.EventType;
			// Each case chooses which of the four containers show. Meal shows time and subtype;
			// Exercise and Insulin also show elapsed time; High and Low glucose hide time and
			// subtype and show elapsed time and threshold. A type with no case, such as
			// MealOrBedtime, leaves visibility as it was.
			switch(eventType)
			{
				case StructuredTestEventType.Meal:
					_eventTimeContainer.Visibility = ViewStates.Visible;
					_elapsedTimeContainer.Visibility = ViewStates.Gone;
					_bgThresholdContainer.Visibility = ViewStates.Gone;

					_subTypeListContainer.Visibility = ViewStates.Visible;

					_subTypePicker.Initialize(
						this,
						ViewModel.MealTypes,
						ViewModel.OnMealSelected,
						ViewModel.MealSubType);
					break;
				case StructuredTestEventType.Exercise:
					_eventTimeContainer.Visibility = ViewStates.Visible;
					_elapsedTimeContainer.Visibility = ViewStates.Visible;
					_bgThresholdContainer.Visibility = ViewStates.Gone;

					_subTypeListContainer.Visibility = ViewStates.Visible;

					// The exercise subtype is held as display text. The picker item whose Display
					// equals EventSubtype is looked up and its Value passed as the selection; with
					// no match, null is passed.
					var selectedExerciseType =
						ViewModel.ExerciseTypes.Find(pickerItem => pickerItem.Display == ViewModel.EventSubtype);

					_subTypePicker.Initialize(
						this,
						ViewModel.ExerciseTypes,
						ViewModel.OnExerciseSelected,
						selectedExerciseType == null ? (ExerciseType?)null : selectedExerciseType.Value);

					_elapsedTimePicker.Initialize(
						this,
						ViewModel.ExerciseElapsedTimeTypes,
						ViewModel.OnExerciseTimeSelected,
						ViewModel.EventDuration);

					break;
				case StructuredTestEventType.Insulin:
					_eventTimeContainer.Visibility = ViewStates.Visible;
					_elapsedTimeContainer.Visibility = ViewStates.Visible;
					_bgThresholdContainer.Visibility = ViewStates.Gone;

					_subTypeListContainer.Visibility = ViewStates.Visible;

					// This is the same display-text lookup as for exercise, run over InsulinTypes.
					var selectedInsulinType =
						ViewModel.InsulinTypes.Find(pickerItem => pickerItem.Display == ViewModel.EventSubtype);

					_subTypePicker.Initialize(
						this,
						ViewModel.InsulinTypes,
						ViewModel.OnInsulinSelected,
						selectedInsulinType == null ? (InsulinType?)null : selectedInsulinType.Value);

					_elapsedTimePicker.Initialize(
						this,
						ViewModel.InsulinElapsedTimeTypes,
						ViewModel.OnInsulinTimeSelected,
						ViewModel.EventDuration);

					break;
				case StructuredTestEventType.HighBloodGlucose:
					_eventTimeContainer.Visibility = ViewStates.Gone;
					_elapsedTimeContainer.Visibility = ViewStates.Visible;
					_bgThresholdContainer.Visibility = ViewStates.Visible;

					// The field is refilled with the threshold that came with the data set.
					// Writing it also fires AfterTextChanged, which parses the text back into
					// BgThreshold.
					_bgThresholdField.Text = BgToStringConverter.ConvertToDisplay(ViewModel.BgThreshold, ViewModel.BgUnits);

					_subTypeListContainer.Visibility = ViewStates.Gone;

					// High and low glucose share the OnBgTimeSelected callback but offer different
					// duration lists.
					_elapsedTimePicker.Initialize(
						this,
						ViewModel.HighBgElapsedTimeTypes,
						ViewModel.OnBgTimeSelected,
						ViewModel.EventDuration);
					break;
				case StructuredTestEventType.LowBloodGlucose:
					_eventTimeContainer.Visibility = ViewStates.Gone;
					_elapsedTimeContainer.Visibility = ViewStates.Visible;
					_bgThresholdContainer.Visibility = ViewStates.Visible;

					_bgThresholdField.Text = BgToStringConverter.ConvertToDisplay(ViewModel.BgThreshold, ViewModel.BgUnits);

					_subTypeListContainer.Visibility = ViewStates.Gone;

					_elapsedTimePicker.Initialize(
						this,
						ViewModel.LowBgElapsedTimeTypes,
						ViewModel.OnBgTimeSelected,
						ViewModel.EventDuration);
					break;
			}
		}
	}
}
