/*
 * Edits a three-day profile test schedule: breakfast, lunch, dinner and bedtime times, a start
 * date and the reminder frequency. Tapping a row opens a time or date picker whose callback writes
 * the new value into the view model. The labels are not written by the pickers but by
 * vm_PropertyChanged, which reformats all five values on any property change. The radio buttons
 * are first set from the stored frequency, and only then get handlers that write user choices
 * back. The Back, Next and more-settings controls are bound to view model commands.
 */
using System.ComponentModel;

using Android.App;
using Android.Content.PM;
using Android.Widget;

using Autofac;

using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests
{
    /// <summary>
    /// Listing Orientation and ScreenSize makes Android deliver rotation to the running activity
    /// instead of recreating it, so the cached view model, the picker handlers and the
    /// PropertyChanged subscription survive. Exported = false keeps other apps from starting this
    /// activity.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Exported = false)]
    public class ScheduleThreeDayProfileActivity : ActivityBase
    {
        [InjectView(Resource.Id.schedule_test_breakfast_item)]
        private LinearLayout _breakfastItem;

        [InjectView(Resource.Id.schedule_test_breakfast_label)]
        private TextView _breakfastLabel;

        [InjectView(Resource.Id.schedule_test_breakfast_value)]
        private TextView _breakfastValue;

        [InjectView(Resource.Id.schedule_test_lunch_item)]
        private LinearLayout _lunchItem;

        [InjectView(Resource.Id.schedule_test_lunch_label)]
        private TextView _lunchLabel;

        [InjectView(Resource.Id.schedule_test_lunch_value)]
        private TextView _lunchValue;

        [InjectView(Resource.Id.schedule_test_dinner_item)]
        private LinearLayout _dinnerItem;

        [InjectView(Resource.Id.schedule_test_dinner_label)]
        private TextView _dinnerLabel;

        [InjectView(Resource.Id.schedule_test_dinner_value)]
        private TextView _dinnerValue;

        [InjectView(Resource.Id.schedule_test_bedtime_item)]
        private LinearLayout _bedtimeItem;

        [InjectView(Resource.Id.schedule_test_bedtime_label)]
        private TextView _bedtimeLabel;

        [InjectView(Resource.Id.schedule_test_bedtime_value)]
        private TextView _bedtimeValue;

        [InjectView(Resource.Id.schedule_test_startdate_group)]
        private LinearLayout _startDateTitleContainer;

        [InjectView(Resource.Id.schedule_test_startdate_item)]
        private LinearLayout _startDateItem;

        [InjectView(Resource.Id.schedule_test_startdate_label)]
        private TextView _startDateLabel;

        [InjectView(Resource.Id.schedule_test_startdate_value)]
        private TextView _startDateValue;

        [InjectView(Resource.Id.schedule_test_settings_title_container)]
        private LinearLayout _settingsTitleContainer;

        [InjectView(Resource.Id.schedule_test_tip_reminder_group)]
        private TextView _reminderGroupLabel;

        [InjectView(Resource.Id.schedule_test_tip_reminder_all)]
        private RadioButton _reminderAllRadioButton;

        [InjectView(Resource.Id.schedule_test_tip_reminder_post_only)]
        private RadioButton _reminderAfterOnlyRadioButton;

        [InjectView(Resource.Id.schedule_test_tip_reminder_none)]
        private RadioButton _reminderNoneRadioButton;

        [InjectView(Resource.Id.schedule_test_settingsbutton_item)]
        private LinearLayout _moreSettingsItem;

        [InjectView(Resource.Id.schedule_test_settings_label)]
        private TextView _moreSettingsLabel;

        [InjectView(Resource.Id.buttonBack)]
        private Button _backButton;

        [InjectView(Resource.Id.done_button)]
        private Button _doneButton;

        private ScheduleThreeDayProfileViewModel _viewModel;

        /// <summary>
        /// Created on first access and cached, so every handler below reads and writes the same
        /// view model.
        /// </summary>
        public ScheduleThreeDayProfileViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ScheduleThreeDayProfileViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.schedule_three_day_profile);

            SetUpStaticText();
            SetUpBoundText();
            SetUpPickers();
            SetUpRadioButtonBindings();
            SetUpButtons();
            // Subscribed after the first SetUpBoundText. From here on, every change raised by the
            // view model redraws the labels, including values set by the picker callbacks.
            ViewModel.PropertyChanged += vm_PropertyChanged;
        }

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => Localization.App.AppResources.ScheduledTests;

        private void SetUpStaticText()
        {
            // Mealtime / Bedtime
            _breakfastLabel.Text = Localization.App.AppResources.Breakfast;
            _lunchLabel.Text = Localization.App.AppResources.Lunch;
            _dinnerLabel.Text = Localization.App.AppResources.Dinner;
            _bedtimeLabel.Text = Localization.App.AppResources.Bedtime;

            // Start Day
            _startDateTitleContainer.FindViewById<TextView>(Resource.Id.sectionTitleLabel).Text = Localization.App.AppResources.StartDate;
            _startDateLabel.Text = Localization.App.AppResources.StartDateTitle;

            // Settings
            _settingsTitleContainer.FindViewById<TextView>(Resource.Id.sectionTitleLabel).Text = Localization.App.AppResources.Settings;
            _reminderGroupLabel.Text = Localization.App.AppResources.TipNewCategoryReminder;
            _reminderAllRadioButton.Text = Localization.App.AppResources.TipReminderAll;
            _reminderAfterOnlyRadioButton.Text = Localization.App.AppResources.TipReminderPostOnly;
            _reminderNoneRadioButton.Text = Localization.App.AppResources.TipReminderNone;
            _moreSettingsLabel.Text = Localization.App.AppResources.TipMoreSettings;

            // Buttons
            _backButton.Text = Localization.App.AppResources.BackButton;
            _doneButton.Text = Localization.App.AppResources.NextButton;
        }

        /// <summary>
        /// Reads all five values fresh each call: the four times go through TimeToTimeString and
        /// the start date through DateTimeWrapperToDateString. Calling it repeatedly is harmless
        /// because it only assigns text.
        /// </summary>
        private void SetUpBoundText()
        {
            _breakfastValue.Text = UIDateTimeFormatter.TimeToTimeString(ViewModel.BreakfastTime);
            _lunchValue.Text = UIDateTimeFormatter.TimeToTimeString(ViewModel.LunchTime);
            _dinnerValue.Text = UIDateTimeFormatter.TimeToTimeString(ViewModel.DinnerTime);
            _bedtimeValue.Text = UIDateTimeFormatter.TimeToTimeString(ViewModel.Bedtime);

            _startDateValue.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(ViewModel.StartDate);
        }

        /// <summary>
        /// Each tap builds a new dialog seeded with the current view model value, so a changed time
        /// reopens at that time. The callback only assigns the property; the row's label is updated
        /// later, when the view model raises PropertyChanged.
        /// </summary>
        private void SetUpPickers()
        {
            _breakfastItem.Click += (_, __) =>
            {
                new AndroidTimePickerDialog(
                    this,
                    ViewModel.BreakfastTime,
                    selectedTime => ViewModel.BreakfastTime = selectedTime,
                    null).Show();
            };

            _lunchItem.Click += (_, __) =>
            {
                new AndroidTimePickerDialog(
                    this,
                    ViewModel.LunchTime,
                    selectedTime => ViewModel.LunchTime = selectedTime,
                    null).Show();
            };

            _dinnerItem.Click += (_, __) =>
            {
                new AndroidTimePickerDialog(
                    this,
                    ViewModel.DinnerTime,
                    selectedTime => ViewModel.DinnerTime = selectedTime,
                    null).Show();
            };

            _bedtimeItem.Click += (_, __) =>
            {
                new AndroidTimePickerDialog(
                    this,
                    ViewModel.Bedtime,
                    selectedTime => ViewModel.Bedtime = selectedTime,
                    null).Show();
            };

            _startDateItem.Click += (_, __) =>
            {
                // The date picker takes the view model's StartDate directly as its initial value,
                // and its callback hands the selected date straight back to the same property.
                new AndroidDatePickerDialog(
                    this,
                    ViewModel.StartDate,
                    selectedDate => ViewModel.StartDate = selectedDate).Show();
            };
        }

        private void SetUpRadioButtonBindings()
        {
            // Sets the initial selection before any handler is attached, so these assignments do
            // not write the same value back to the view model. A frequency outside the three
            // listed values leaves no button checked.
            switch (ViewModel.TestReminderFrequency)
            {
                case StructuredTestReminderType.All:
                    _reminderAllRadioButton.Checked = true;
                    break;
                case StructuredTestReminderType.Post:
                    _reminderAfterOnlyRadioButton.Checked = true;
                    break;
                case StructuredTestReminderType.None:
                    _reminderNoneRadioButton.Checked = true;
                    break;
                default:
                    break;
            }

            // Only the newly checked button writes, so unchecking the previous choice doesn't
            // overwrite the frequency; e.g. moving from All to None sets None once.
            _reminderAllRadioButton.CheckedChange += (_, args) =>
            {
                if (args.IsChecked)
                {
                    ViewModel.TestReminderFrequency = StructuredTestReminderType.All;
                }
            };

            _reminderAfterOnlyRadioButton.CheckedChange += (_, args) =>
            {
                if (args.IsChecked)
                {
                    ViewModel.TestReminderFrequency = StructuredTestReminderType.Post;
                }
            };

            _reminderNoneRadioButton.CheckedChange += (_, args) =>
            {
                if (args.IsChecked)
                {
                    ViewModel.TestReminderFrequency = StructuredTestReminderType.None;
                }
            };
        }

        /// <summary>
        /// Unlike the pairs screen, there is no event row to bind here; only more settings, Back
        /// (cancel) and Next (submit) get commands.
        /// </summary>
        private void SetUpButtons()
        {
            Bindings.BindCommand(ViewModel.ShowAdvancedSettingsCommand, _moreSettingsItem);

            Bindings.BindCommand(ViewModel.CancelCommand, _backButton);
            Bindings.BindCommand(ViewModel.SubmitCommand, _doneButton);
        }


        /// <summary>
        /// Ignores e.PropertyName and refreshes every value label for any property change, so a
        /// change that touches no label still reformats all five.
        /// </summary>
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetUpBoundText();
        }
    }
}
