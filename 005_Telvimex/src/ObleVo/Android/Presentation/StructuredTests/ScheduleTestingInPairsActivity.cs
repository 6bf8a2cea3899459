/*
 * Lets the user choose a testing-in-pairs event and how often to be reminded about it, turning
 * three radio buttons into a StructuredTestReminderType on the view model and binding the event
 * row, more-settings row, Back and Next to view model commands. OnCreate fills the fixed labels
 * and attaches the radio handlers before it sets the event fields, so the default selection made
 * there already reaches TestReminderFrequency. The view model's DataSet event reruns the field
 * setup, so a new event choice redraws the title, the details and the set of reminder options.
 */
using System.ComponentModel;

using Android.App;
using Android.Widget;

using Autofac;

using Telvimex.ObleVo.Android.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.Reminders;
using Telvimex.AccuChekConnect.Presentation.StructuredTests;

namespace Telvimex.ObleVo.Android.Presentation.StructuredTests
{
    [Activity]
    public class ScheduleTestingInPairsActivity : ActivityBase
    {
        [InjectView(Resource.Id.tipEventContainer)]
        private LinearLayout _currentEventContainer;

        [InjectView(Resource.Id.schedule_tipEventTitle)]
        private TextView _currentEventTitle;

        [InjectView(Resource.Id.schedule_tipEventDetails)]
        private TextView _currentEventDetails;

        [InjectView(Resource.Id.schedule_tipReminderGroup)]
        private TextView _reminderGroupLabel;

        [InjectView(Resource.Id.schedule_tipReminderAll)]
        private RadioButton _reminderAllRadioButton;

        [InjectView(Resource.Id.schedule_tipReminderPostOnly)]
        private RadioButton _reminderAfterOnlyRadioButton;

        [InjectView(Resource.Id.schedule_tipReminderNone)]
        private RadioButton _reminderNoneRadioButton;

        [InjectView(Resource.Id.schedule_test_settings_title_container)]
        private LinearLayout _settingsTitleContainer;

        [InjectView(Resource.Id.tipMoreSettingsButton)]
        private LinearLayout _moreSettingsItem;

        [InjectView(Resource.Id.tipMoreSettingsLabel)]
        private TextView _moreSettingsLabel;

        [InjectView(Resource.Id.buttonBack)]
        private Button _backButton;

        [InjectView(Resource.Id.done_button)]
        private Button _doneButton;

        /// <summary>
        /// Backing field for the lazily created view model; stays null until ViewModel is first
        /// read.
        /// </summary>
        private ScheduleTestingInPairsViewModel _viewModel;
        
        /// <summary>
        /// The first read creates the view model with CreateViewModel and caches it, so OnCreate,
        /// the handlers and the base class all share one instance.
        /// </summary>
        public ScheduleTestingInPairsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<ScheduleTestingInPairsViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.test_tip_select);

            SetUpStaticText();
            SetUpRadioButtonBindings();
            SetUpFieldsBasedOnEventSettings();
            SetUpButtons();

            // Runs the field setup again on each DataSet, which puts the selection back to All or
            // to the variant's fallback and overwrites the user's earlier reminder choice.
            ViewModel.DataSet += (_, __) =>
            {
                SetUpFieldsBasedOnEventSettings();
            };
        }

        protected override MenuViewModel GetMenuItems() => ViewModel.MenuViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => Localization.App.AppResources.TipNewTitle;

        private void SetUpStaticText()
        {
            _settingsTitleContainer.FindViewById<TextView>(Resource.Id.sectionTitleLabel).Text = Localization.App.AppResources.Settings;
            _moreSettingsLabel.Text = Localization.App.AppResources.TipMoreSettings;

            _backButton.Text = Localization.App.AppResources.BackButton;
            _doneButton.Text = Localization.App.AppResources.NextButton;
        }

        /// <summary>
        /// Makes all three options visible and checks All, then adapts them to the event. For
        /// bedtime, All is relabelled Bedtime and after-only is hidden. For a high or low BG event,
        /// All is hidden and the selection moves to after-only. Example: with IsHighOrLowBg true,
        /// All is checked first, then hidden; because it is still checked, after-only is checked,
        /// and its handler sets TestReminderFrequency to Post.
        /// </summary>
        private void SetUpFieldsBasedOnEventSettings()
        {
            _currentEventTitle.Text = ViewModel.TipEventTitle;
            _currentEventDetails.Text = ViewModel.TipEventDetails;
            _reminderGroupLabel.Text = Localization.App.AppResources.TipNewCategoryReminder;

            _reminderAllRadioButton.Text = Localization.App.AppResources.TipReminderAll;
            _reminderAllRadioButton.Visibility = global::Android.Views.ViewStates.Visible;
            _reminderAllRadioButton.Checked = true;

            _reminderAfterOnlyRadioButton.Text = Localization.App.AppResources.TipReminderPostOnly;
            _reminderAfterOnlyRadioButton.Visibility = global::Android.Views.ViewStates.Visible;

            _reminderNoneRadioButton.Text = Localization.App.AppResources.TipReminderNone;
            _reminderNoneRadioButton.Visibility = global::Android.Views.ViewStates.Visible;

            if (ViewModel.IsBedtime)
            {
                _reminderAllRadioButton.Text = Localization.App.AppResources.Bedtime;
                _reminderAllRadioButton.Visibility = global::Android.Views.ViewStates.Visible;

                // Hiding a checked option would leave the user holding a choice they can't see, so
                // a checked after-only falls back to None.
                _reminderAfterOnlyRadioButton.Visibility = global::Android.Views.ViewStates.Gone;

                if (_reminderAfterOnlyRadioButton.Checked)
                {
                    _reminderNoneRadioButton.Checked = true;
                }
            }
            else if (ViewModel.IsHighOrLowBg)
            {
                _reminderAfterOnlyRadioButton.Visibility = global::Android.Views.ViewStates.Visible;
                _reminderAllRadioButton.Visibility = global::Android.Views.ViewStates.Gone;

                if (_reminderAllRadioButton.Checked)
                {
                    _reminderAfterOnlyRadioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// Each handler writes only when its button becomes checked, so the unchecked event from
        /// the button losing the selection never overwrites the new value.
        /// </summary>
        private void SetUpRadioButtonBindings()
        {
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
        /// The event container is tappable and runs SelectTipEventCommand; Back cancels and Next
        /// submits.
        /// </summary>
        private void SetUpButtons()
        {
            Bindings.BindCommand(ViewModel.SelectTipEventCommand, _currentEventContainer);
            Bindings.BindCommand(ViewModel.ShowAdvancedSettingsCommand, _moreSettingsItem);

            Bindings.BindCommand(ViewModel.CancelCommand, _backButton);
            Bindings.BindCommand(ViewModel.SubmitCommand, _doneButton);
        }
    }
}
