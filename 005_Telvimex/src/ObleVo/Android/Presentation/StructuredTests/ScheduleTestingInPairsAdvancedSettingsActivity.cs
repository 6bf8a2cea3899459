/*
 * Shows the advanced settings for testing in pairs. It hides the blood-glucose range row of the
 * schedule_test_settings layout and binds the snooze checkbox to SnoozeEnabled on the view model.
 * It also takes ringtone-picker results that come back under RequestToneSelect and turns the
 * picked Android URI into a System.Uri held in a new, selected ToneViewModel.
 */
using System.ComponentModel;

using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Widget;

using Autofac;

using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.ObleVo.Android.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

using Uri = System.Uri;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests
{
    [Activity]
    public class ScheduleTestingInPairsAdvancedSettingsActivity : ActivityBase
    {
        /// <summary>
        /// Request code that OnActivityResult compares against to recognise a tone-picker result.
        /// </summary>
        private const int RequestToneSelect = 1;

        [InjectView(Resource.Id.schedule_test_settings_reminder_snooze_title)]
        private TextView _reminderSnoozeTitle;

        [InjectView(Resource.Id.schedule_test_settings_reminder_snooze_switch)]
        private CheckBox _reminderSnoozeCheckBox;

        private ScheduleTestingInPairsAdvancedSettingsViewModel _viewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => Localization.App.AppResources.SettingsTipTitle;

        public ScheduleTestingInPairsAdvancedSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ScheduleTestingInPairsAdvancedSettingsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.schedule_test_settings);

            HideBgRangesItem();
            SetUpReminderSnoozeItem();
        }

        private void HideBgRangesItem()
        {
            // The layout includes a BG range row that this screen does not use, so it is removed
            // from layout with Gone rather than left blank with Invisible.
            FindViewById(Resource.Id.schedule_test_settings_bg_range).Visibility = global::Android.Views.ViewStates.Gone;
        }

        private void SetUpReminderSnoozeItem()
        {
            _reminderSnoozeTitle.Text = Localization.App.AppResources.SettingsRemindersSnooze;
            // Two-way state of the checkbox follows the view model's SnoozeEnabled property
            // through the shared Bindings helper.
            Bindings.BindChecked(ViewModel, vm => vm.SnoozeEnabled, _reminderSnoozeCheckBox);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (IsOkResult(RequestToneSelect, requestCode, resultCode, data, false))
            {
                // The picked ringtone comes back as a parcelable extra under RingtoneManager's
                // picked-URI key. It is cast to an Android URI and converted with ToSystem,
                // because ToneViewModel stores a System.Uri.
                Uri ringtoneUriReturned = ((global::Android.Net.Uri)data.GetParcelableExtra(RingtoneManager.ExtraRingtonePickedUri)).Maybe(u => u.ToSystem());

                // Replaces the whole Tone object rather than editing the old one; the display name
                // is resolved from the same URI the view model stores.
                ViewModel.Tone = new ToneViewModel
                {
                    Selected = true,
                    Name = ViewModel.GetRingtoneNameByUri(ringtoneUriReturned),
                    ToneUrl = ringtoneUriReturned
                };
            }
        }
    }
}
