/*
 * Shows the user's first name, last name, birth date and email as subtitles under labelled rows,
 * and lets each value be edited in a dialog. OnCreate inflates the layout, writes the localized
 * labels, fills the subtitles from the view model and attaches a click handler to each row. Each
 * dialog writes back through a setter lambda into the view model. Any PropertyChanged from the
 * view model then re-runs SetUpSubtitles, so the rows follow the view model. The view model is
 * created lazily on the first read of ViewModel and reused after that.
 */
namespace Telvimex.AccuChekConnect.Android.Presentation.Settings
{
    using System.ComponentModel;

    using global::Android.App;
    using global::Android.Widget;

    using Telvimex.AccuChekConnect.Android.JavaHelpers;
    using Telvimex.AccuChekConnect.Android.JavaHelpers.Listeners;
    using Telvimex.AccuChekConnect.Localization.App;
    using Telvimex.AccuChekConnect.Presentation.Menu;
    using Telvimex.AccuChekConnect.Presentation.Settings;

    /// <summary>
    /// Personal Reporting Settings.
    /// </summary>
    [Activity]
    public class PersonalInfoActivity : ActivityBase
    {
        /// <summary>
        /// These view fields start as null and must hold views before OnCreate calls SetUpSubtitles
        /// and SetUpDialogItems, which use them without a null check.
        /// </summary>
        [InjectView(Resource.Id.fragment_peronalinfo_firstname_top)]
        private LinearLayout _firstNameItem = null;

        [InjectView(Resource.Id.fragment_peronalinfo_lastname_top)]
        private LinearLayout _lastNameItem = null;

        [InjectView(Resource.Id.fragment_peronalinfo_birthdate_top)]
        private LinearLayout _birthdateItem = null;

        [InjectView(Resource.Id.fragment_peronalinfo_email_top)]
        private LinearLayout _emailItem = null;

        [InjectView(Resource.Id.fragment_peronalinfo_firstname_bottom)]
        private TextView _firstNameSubtitle = null;

        [InjectView(Resource.Id.fragment_peronalinfo_lastname_bottom)]
        private TextView _lastNameSubtitle = null;

        [InjectView(Resource.Id.fragment_peronalinfo_birthdate_bottom)]
        private TextView _birthdateSubtitle = null;

        [InjectView(Resource.Id.fragment_peronalinfo_email_bottom)]
        private TextView _emailSubtitle = null;

        /// <summary>
        /// Backing field for ViewModel; once set, the same instance serves GetViewModel, the
        /// dialogs and the PropertyChanged subscription.
        /// </summary>
        private PersonalInfoSettingsViewModel _viewModel;

        /// <summary>
        /// Gets a value indicating if the activity has a back button.
        /// </summary>
        /// <value>A value indicating if the activity has a back button.</value>
        protected override bool HasActionBarBackButton => true;

        /// <summary>
        /// Gets the title of the page.
        /// </summary>
        /// <value>The page title.</value>
        protected override string LabelTitle => AppResources.SettingsPersonalReportInfo;

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public PersonalInfoSettingsViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<PersonalInfoSettingsViewModel>());

        /// <summary>
        /// Gets the view model.
        /// </summary>
        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        /// <summary>
        /// Gets the menu items.
        /// </summary>
        /// <returns>The menu items.</returns>
        protected override MenuViewModel GetMenuItems()
        {
            // Uses a fixed menu from MenuHelper instead of one supplied by the view model.
            return MenuHelper.DefaultMenuWithoutSettings();
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before SetUpLocalization and the injected views are used,
            // because FindViewById searches the current content view.
            SetContentView(Resource.Layout.activity_personal_info);
            SetUpLocalization();
            SetUpSubtitles();
            SetUpDialogItems();
            // Subscribed after the first fill, so the initial subtitles come from the explicit
            // SetUpSubtitles call above.
            ViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        private void SetUpLocalization()
        {
            FindViewById<TextView>(Resource.Id.fragment_personalinfo_description).Text = AppResources.SettingsPersonalReportInfoDescription;
            FindViewById<TextView>(Resource.Id.fragment_peronalinfo_firstname_top_label).Text = AppResources.SettingsPersonalReportInfoFirstName;
            FindViewById<TextView>(Resource.Id.fragment_peronalinfo_lastname_top_label).Text = AppResources.SettingsPersonalReportInfoLastName;
            FindViewById<TextView>(Resource.Id.fragment_personalinfo_birthdate_top_label).Text = AppResources.SettingsPersonalReportInfoBirthDate;
            FindViewById<TextView>(Resource.Id.fragment_personalinfo_email_top_label).Text = AppResources.EmailAddress;
        }

        private void SetUpSubtitles()
        {
            // The first name, last name and birth date use the view model's Display properties as
            // they are, with no empty check here.
            _firstNameSubtitle.Text = ViewModel.FirstNameDisplay;
            _lastNameSubtitle.Text = ViewModel.LastNameDisplay;
            _birthdateSubtitle.Text = ViewModel.DateOfBirthDisplay;
            // Email is the only row with an explicit empty case: when IsEmailEmpty is true it
            // shows AppResources.EmptyField instead of the raw value.
            _emailSubtitle.Text = ViewModel.IsEmailEmpty ? AppResources.EmptyField : ViewModel.Email;
        }

        private void SetUpDialogItems()
        {
            // Each text dialog gets a getter for the current value and a setter; if the setter
            // makes the view model raise PropertyChanged, the row subtitle is redrawn.
            _firstNameItem.Click += (_, __) =>
            {
                Telvimex.AccuChekConnect.Android.Application.DialogBuilder.CreateEditTextDialog(this, AppResources.SettingsPersonalReportInfoFirstName, () => ViewModel.FirstName, text => ViewModel.FirstName = text, 128);
            };

            _lastNameItem.Click += (_, __) =>
            {
                Telvimex.AccuChekConnect.Android.Application.DialogBuilder.CreateEditTextDialog(this, AppResources.SettingsPersonalReportInfoLastName, () => ViewModel.LastName, text => ViewModel.LastName = text, 128);
            };

            _birthdateItem.Click += (_, __) =>
            {
                // The picker is bounded by the view model's minimum and maximum dates. When no
                // birth date is stored it opens at DefaultDateOfBirth. The chosen date is written
                // back only through saveSetter.
                new AndroidDatePickerDialog(
                    context: this,
                    minimumDate: ViewModel.MinimumDateOfBirth,
                    maximumDate: ViewModel.MaximumDateOfBirth,
                    initialDate: ViewModel.IsDateOfBirthEmpty ? ViewModel.DefaultDateOfBirth : ViewModel.DateOfBirth,
                    saveSetter: selectedDate => ViewModel.DateOfBirth = selectedDate).Show();
            };

            _emailItem.Click += (_, __) =>
            {
                Telvimex.AccuChekConnect.Android.Application.DialogBuilder.CreateEditTextDialog(this, AppResources.EmailAddress, () => ViewModel.Email, text => ViewModel.Email = text, 128);
            };
        }

        /// <summary>
        /// e.PropertyName is ignored: any change redraws all four subtitles.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetUpSubtitles();
        }
    }
}
