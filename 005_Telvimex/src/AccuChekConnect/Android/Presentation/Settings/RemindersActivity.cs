/*
 * Lists the user's reminders with their on/off state and weekday marks, and sends the create,
 * edit, delete and toggle actions to commands on RemindersViewModel. OnCreate binds the ListView
 * to ViewModel.Reminders through ReactiveAdapter, which passes each row view and its
 * ReminderDescriptionViewModel to SetupReminderItem. OnResume calls LoadReminders each time the
 * activity returns to the foreground, so the list is reloaded then as well as after creation. In
 * each row a tap edits, a long press offers edit or delete, and the checkbox runs the toggle
 * command.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.Widget;

    using Telvimex.AccuChekConnect.Android.Extensions;
    using Telvimex.AccuChekConnect.Android.JavaHelpers;
    using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
    using Telvimex.AccuChekConnect.Localization.App;
    using Telvimex.AccuChekConnect.Presentation;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;

    using Splat;

    /// <summary>
    /// Reminders activity.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]
    public class RemindersActivity : ActivityBase
    {
        /// <summary>
        /// Like the other view fields, this one starts as null and must hold its view before
        /// OnCreate uses it.
        /// </summary>
        [InjectView(Resource.Id.fragment_reminders_list)]
        private ListView _reminderListView = null;

        [InjectView(Resource.Id.activity_reminders_list_header_title)]
        private TextView _reminderTitle = null;

        [InjectView(Resource.Id.activity_reminders_list_header)]
        private LinearLayout _reminderTitleWrapper = null;

        /// <summary>
        /// Backing field for the lazily created view model, which also supplies the menu through
        /// MenuViewModel.
        /// </summary>
        private RemindersViewModel _viewModel;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public RemindersViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<RemindersViewModel>());

        /// <summary>
        /// Gets the view model.
        /// </summary>
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        /// <summary>
        /// Gets the menu items.
        /// </summary>
        /// <returns>The menu items.</returns>
        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        /// <summary>
        /// Gets a value indicating if the activity has a back button.
        /// </summary>
        /// <value>A value indicating if the activity has a back button.</value>
        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// Gets the title of the page.
        /// </summary>
        /// <value>The page title.</value>
        protected override string LabelTitle => AppResources.SettingsRemindersTitle;

        /// <summary>
        /// Called when the activity is created.
        /// </summary>
        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_reminders_list);

            // Both the header text and its wrapper start CreateReminder, so a tap on either of
            // them creates a reminder.
            _reminderTitle.Text = AppResources.SettingsCreateReminder;
            _reminderTitle.Click += (_, __) => CreateReminder();
            _reminderTitleWrapper.Click += (_, __) => CreateReminder();

            // The adapter calls SetupReminderItem to fill each row from listitem_reminder with its
            // matching reminder view model.
            _reminderListView.Adapter = ReactiveAdapter.Create(context: this, viewModels: ViewModel.Reminders, layoutId: Resource.Layout.listitem_reminder, viewHandler: SetupReminderItem);
        }

        /// <summary>
        /// Called when activity is resumed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // This runs on every resume, including the first one right after OnCreate, so
            // reminders are loaded at least once before the list is shown.
            ViewModel.LoadReminders();
        }

        private void CreateReminder()
        {
            // The create command takes no parameter, so null is passed.
            ViewModel.CreateReminderCommand.Execute(null);
        }

        /// <summary>
        /// Each call replaces the listeners with Set... methods instead of adding them, so a reused
        /// row view never holds handlers for an earlier reminder.
        /// </summary>
        private void SetupReminderItem(global::Android.Views.View view, ReminderDescriptionViewModel reminder)
        {
            // Edit receives the underlying reminder.Reminder, while delete and toggle receive the
            // ReminderDescriptionViewModel itself.
            view.SetOnClickListener(ClickListener.New(_ => ViewModel.EditReminderCommand.Execute(reminder.Reminder)));
            view.SetOnLongClickListener(LongClickListener.New(v =>
            {
                new AlertDialog.Builder(this)
                    .SetTitle(reminder.Name)
                    .SetItems(new[]
                    {
                    new DialogItem
                    {
                        Text = AppResources.Reminders_Popup_Edit,
                        OnSelected = () => ViewModel.EditReminderCommand.Execute(reminder.Reminder)
                    },
                    new DialogItem
                    {
                        Text = AppResources.Reminders_Popup_Delete,
                        OnSelected = () => ViewModel.DeleteReminderCommand.Execute(reminder)
                    }
                    })
                    .Create()
                    .Show();
                // Returning true consumes the long press, so the row's plain click listener does
                // not also open the editor.
                return true;
            }));

            CheckBox checkBox = (CheckBox)view.FindViewById(Resource.Id.listitem_reminder_setting_enabled);
            TextView titleView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_title);
            TextView subtitleView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_time);

            // The toggle command receives the row's view model; the checkbox state below is set
            // again from reminder.Enabled each time the row is filled.
            checkBox.SetOnClickListener(ClickListener.New(v => ViewModel.ReminderEnabledToggleCommand.Execute(reminder)));

            titleView.Text = reminder.Name;
            subtitleView.Text = reminder.Timestamp;

            checkBox.Checked = reminder.Enabled;
            // Maps a day flag to a text color: true gives GreenHighlightColor and false gives
            // MainTextColor, both turned into Android colors with ToNative. For example, with
            // Monday true and Tuesday false, the Monday label is green and the Tuesday label uses
            // the main text color.
            Func<bool, global::Android.Graphics.Color> getReminderHighlight = enabled => (enabled ? AppColors.GreenHighlightColor : AppColors.MainTextColor).ToNative();

            TextView mondayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_monday);
            TextView tuesdayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_tuesday);
            TextView wednesdayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_wednesday);
            TextView thursdayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_thursday);
            TextView fridayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_friday);
            TextView saturdayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_saturday);
            TextView sundayView = (TextView)view.FindViewById(Resource.Id.listitem_reminder_sunday);

            // The day labels are written again on each fill, so a reused view always shows the
            // localized abbreviations.
            mondayView.Text = AppResources.SettingsAbrevMonday;
            tuesdayView.Text = AppResources.SettingsAbrevTuesday;
            wednesdayView.Text = AppResources.SettingsAbrevWednesday;
            thursdayView.Text = AppResources.SettingsAbrevThursday;
            fridayView.Text = AppResources.SettingsAbrevFriday;
            saturdayView.Text = AppResources.SettingsAbrevSaturday;
            sundayView.Text = AppResources.SettingsAbrevSunday;

            // Only the color carries the weekday state; every one of the seven labels is always
            // visible.
            mondayView.SetTextColor(getReminderHighlight(reminder.Monday));
            tuesdayView.SetTextColor(getReminderHighlight(reminder.Tuesday));
            wednesdayView.SetTextColor(getReminderHighlight(reminder.Wednesday));
            thursdayView.SetTextColor(getReminderHighlight(reminder.Thursday));
            fridayView.SetTextColor(getReminderHighlight(reminder.Friday));
            saturdayView.SetTextColor(getReminderHighlight(reminder.Saturday));
            sundayView.SetTextColor(getReminderHighlight(reminder.Sunday));
        }
    }
}
