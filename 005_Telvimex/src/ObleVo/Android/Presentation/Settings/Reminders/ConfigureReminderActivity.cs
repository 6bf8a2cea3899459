/*
 * Runs the Android screen for setting up a reminder and keeps its layout in step with one
 * AndroidConfigureReminderViewModel. OnCreate sets the layout and localized labels, then wires
 * clicks to dialogs or view-model commands. OnResume binds view-model properties back onto the
 * views. The date, time, name and repeat-day dialogs write straight into the shared view model,
 * while save, back and type selection run its commands. A ringtone result arriving in
 * OnActivityResult replaces the view model's Tone.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Telvimex.AccuChekConnect.Core;
using Telvimex.ObleVo.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Splat;
using Android.Graphics.Drawables;
using Android.Graphics;
using Telvimex.ObleVo.Android.JavaHelpers.Listeners;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System.ComponentModel;

namespace Telvimex.ObleVo.Android.Presentation.Settings.Reminders
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,
              Exported = false)]
    public class ConfigureReminderActivity : ActivityBase
    {
        /// <summary>
        /// Request code that OnActivityResult matches before it reads a picked ringtone from the
        /// returned intent.
        /// </summary>
        private const int RequestToneSelect = 1;

        /// <summary>
        /// Theme resource id passed to ContextThemeWrapper, so the name and repeat-day dialogs are
        /// built with this theme and not the activity's own.
        /// </summary>
        private const int DialogTheme = 16974402;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.SettingsCreateReminder;


        [InjectView(Resource.Id.type_value)]
        private TextView _typeName;

        [InjectView(Resource.Id.sub_type_value)]
        private TextView _subtypeName;

        [InjectView(Resource.Id.snooze_repeat)]
        private CheckBox _snooze;

        [InjectView(Resource.Id.reminder_repeat)] 
        private CheckBox _reminderCheck;

        [InjectView(Resource.Id.name_value)] 
        private TextView _reminderName;

        [InjectView(Resource.Id.save_button)] 
        private Button _saveButton;

        [InjectView(Resource.Id.back_button)]
        private Button _backButton;

        [InjectView(Resource.Id.time_picker)]
        private Button _timePicker;

        [InjectView(Resource.Id.date_picker)]
        private Button _datePicker;

        [InjectView(Resource.Id.repeat_sunday)]
        private TextView _repeatSunday;

        [InjectView(Resource.Id.repeat_monday)]
        private TextView _repeatMonday;

        [InjectView(Resource.Id.repeat_tuesday)]
        private TextView _repeatTuesday;

        [InjectView(Resource.Id.repeat_wednesday)]
        private TextView _repeatWednesday;

        [InjectView(Resource.Id.repeat_thursday)]
        private TextView _repeatThursday;

        [InjectView(Resource.Id.repeat_friday)]
        private TextView _repeatFriday;

        [InjectView(Resource.Id.repeat_saturday)]
        private TextView _repeatSaturday;

        [InjectView(Resource.Id.repeat_title)]
        private TextView _repeatTitle;

        [InjectView(Resource.Id.type_title)]
        private TextView _typeTitle;

        [InjectView(Resource.Id.name_title)]
        private TextView _nameTitle;

        [InjectView(Resource.Id.snooze_title)]
        private TextView _snoozeTitle;

        [InjectView(Resource.Id.repeat)]
        private RelativeLayout _frame;

        [InjectView(Resource.Id.type)]
        private LinearLayout _type;

        [InjectView(Resource.Id.type_2)]
        private LinearLayout _type2;

        [InjectView(Resource.Id.frame)]
        private LinearLayout _name;

		/// <summary>
		/// Backing field for the lazily created view model; read it only through ViewModel so that
		/// a single instance is ever created.
		/// </summary>
		private AndroidConfigureReminderViewModel _viewModel;

        /// <summary>
        /// Creates the view model on first access with CreateViewModel and caches it. GetViewModel,
        /// GetMenuItems, the click handlers and the bindings all use this same instance.
        /// </summary>
        public AndroidConfigureReminderViewModel ViewModel
        {
            get
            {
                return _viewModel ?? (_viewModel = CreateViewModel<AndroidConfigureReminderViewModel>());
            }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return ViewModel;
        }

        protected override Telvimex.AccuChekConnect.Presentation.Menu.MenuViewModel GetMenuItems()
        {
            return ViewModel.MenuViewModel;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The view fields are used only after the layout is set, since every label and click
            // handler below depends on them.
            SetContentView(Resource.Layout.configure_reminder_page);

            _repeatMonday.Text = AppResources.SettingsAbrevMonday;
            _repeatTuesday.Text = AppResources.SettingsAbrevTuesday;
            _repeatWednesday.Text = AppResources.SettingsAbrevWednesday;
            _repeatThursday.Text = AppResources.SettingsAbrevThursday;
            _repeatFriday.Text = AppResources.SettingsAbrevFriday;
            _repeatSaturday.Text = AppResources.SettingsAbrevSaturday;
            _repeatSunday.Text = AppResources.SettingsAbrevSunday;
            _saveButton.Text = AppResources.SaveButton;
            _backButton.Text = AppResources.BackButton;
            _repeatTitle.Text = AppResources.SettingsRemindersRepeat;
            _typeTitle.Text = AppResources.SettingsRemindersType;
            _nameTitle.Text = AppResources.SettingsRemindersName;
            _snoozeTitle.Text = AppResources.SettingsRemindersSnooze;

            // Tapping the repeat row opens the day picker. The tap targets are the surrounding
            // layouts, not the value text views.
            _frame.Click += (_, __) => SelectRepeat();

            // Both type rows open the same chooser through ChooseTypeCommand.
            _type.Click += (_, __) => SelectType();

            _type2.Click += (_, __) => SelectType();

            _name.Click += (_, __) => SelectName();

            _saveButton.Click += (_, __) => ViewModel.SaveCommand.Execute(null);

            _backButton.Click += (_, __) => ViewModel.CancelCommand.Execute(null);

            // Only year, month and day from the picked date go to Mutate, so the hour and minute
            // already chosen are passed through unchanged. Assigning Timestamp lets its binding
            // rewrite both picker buttons.
            _datePicker.Click += (_, __) =>
                                 new AndroidDatePickerDialog(this, ViewModel.Timestamp, newDate => { ViewModel.Timestamp = ViewModel.Timestamp.Mutate(year: newDate.Year, month: newDate.Month, day: newDate.DayOfMonth); }).Show();

            // Only hour and minute go to Mutate, leaving the date part as it was.
            // Time.FromDateTimeWrapper seeds the dialog with the current timestamp.
            _timePicker.Click += (_, __) =>
                                 new AndroidTimePickerDialog(this, Time.FromDateTimeWrapper(ViewModel.Timestamp), newTime => { ViewModel.Timestamp = ViewModel.Timestamp.Mutate(hour: newTime.Hours, minute: newTime.Minutes); }, null).Show();
		}

        /// <summary>
        /// Pushes view-model values onto the views: the timestamp is formatted into the date and
        /// time buttons, type, subtype and name go to their text views, and the repeat and snooze
        /// check boxes are bound to their flags. Each weekday model's Selected flag is also bound
        /// to the color of its abbreviation.
        /// </summary>
        void SetupBindings ()
        {
            Bindings.OneWayBind(ViewModel, vm => vm.Timestamp, timestamp =>
                {
                    _datePicker.Text = UIDateTimeFormatter.DateTimeWrapperToDateString(timestamp);
                    _timePicker.Text = UIDateTimeFormatter.DateTimeWrapperToTimeString(timestamp);
                });
            Bindings.OneWayBind(ViewModel, vm => vm.Type, (string type) => _typeName.Text = type);
            Bindings.OneWayBind(ViewModel, vm => vm.SubType, (string subType) => _subtypeName.Text = subType);
            Bindings.OneWayBind(ViewModel, vm => vm.Name, (string name) => _reminderName.Text = name);
            Bindings.BindChecked(ViewModel, vm => vm.RepeatEnabled, _reminderCheck);
            Bindings.BindChecked(ViewModel, vm => vm.SnoozeEnabled, _snooze);

            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatMondays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatMonday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatTuesdays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatTuesday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatWednesdays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatWednesday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatThursdays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatThursday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatFridays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatFriday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatSaturdays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatSaturday, selected));
            Bindings.OneWayBind(ViewModel.RepeatDays.RepeatSundays, r => r.Selected, (bool selected) => UpdateDayColor(_repeatSunday, selected));
        }

	    /// <summary>
	    /// Colors a weekday abbreviation green when the day is selected and in the main text color
	    /// otherwise, so the repeat row shows the chosen days without any extra text.
	    /// </summary>
	    private void UpdateDayColor(TextView dayTextView, bool isSelected)
	    {
            var selectedColor = (isSelected) ? AppColors.GreenHighlightColor.ToNative() : AppColors.MainTextColor.ToNative();

		    dayTextView.SetTextColor(selectedColor);
	    }

        /// <summary>
        /// Bindings are set up here, on every resume, and not in OnCreate.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            SetupBindings();
        }

        /// <summary>
        /// Opens a single-line text prompt filled with the current name. ViewModel.Name changes
        /// only when Save is pressed, and Cancel leaves it as it was.
        /// </summary>
        private void SelectName()
        {
            var prompt = new EditText(this);
            prompt.SetSingleLine();
            prompt.Text = ViewModel.Name;

            new AlertDialog.Builder(new ContextThemeWrapper(this, DialogTheme))
                .SetTitle(AppResources.SettingsRemindersNamePrompt)
                .SetNegativeButton(AppResources.AddMenuCancel, (_, __) => { })
                .SetPositiveButton(AppResources.AddMenuSave, DialogClickListener.New(() => { ViewModel.Name = prompt.Text; }))
                .SetView(prompt)
                .Create()
                .Show();
        }

        /// <summary>
        /// Each checkbox change is written at once to the matching day model, so Save has nothing
        /// left to do. A snapshot of the Selected flags is taken first so that Cancel can undo
        /// them.
        /// </summary>
        private void SelectRepeat()
        {
            // The names, checked states and callback index all come from this one list, so
            // args.Which points at the same day the user tapped. For example, ticking the item at
            // index 2 sets days[2].Selected to true.
            var days = ViewModel.RepeatDays.AllStarting(DayOfWeek.Sunday).ToList();
            // Copies the flags before the dialog opens. If the user ticks index 2 and then presses
            // Cancel, the Zip pairs days[2] with original[2] and puts back its earlier value.
            var original = days.Select(d => d.Selected).ToList();

            new AlertDialog.Builder(new ContextThemeWrapper(this, DialogTheme))
                .SetTitle(AppResources.SettingsRemindersPickDays)
                .SetMultiChoiceItems(days.Select(d => d.Name).ToArray(), days.Select(d => d.Selected).ToArray(), (_, args) => days[args.Which].Selected = args.IsChecked)
                .SetCancelable(true)
                .SetNegativeButton(AppResources.AddMenuCancel, (_, __) => { days.Zip(original, (model, b) => new { Day = model, WasSelected = b }).ToList().ForEach(x => x.Day.Selected = x.WasSelected); })
                .SetPositiveButton(AppResources.AddMenuSave, (_, __) => { })
                .Create()
                .Show();
        }

        private void SelectType()
        {
            ViewModel.ChooseTypeCommand.Execute (null);
        }

        /// <summary>
        /// Only an accepted result for RequestToneSelect is handled. Other results pass through
        /// with no effect here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (IsOkResult(RequestToneSelect, requestCode, resultCode, data))
            {
                // The ringtone picker returns the chosen tone as a URI under this extra key. That
                // URI is both stored as ToneUrl and used to look up the display name.
                System.Uri pickedRingtone = ExtractUri("android.intent.extra.ringtone.PICKED_URI", data);
                ViewModel.Tone = new ToneViewModel()
                {
                    Selected = true,
                    Name = ViewModel.GetRingtoneNameByUri(pickedRingtone),
                    ToneUrl = pickedRingtone
                };
            }
        }
    }
}
