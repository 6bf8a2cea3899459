/*
 * Builds the registration form over RegisterMeterViewModel. The name, e-mail and opt-in controls
 * are bound to the view model, while the date-of-birth and meter lines only follow it. The country
 * spinner writes its pick back by position, and the date is chosen in a picker dialog held between
 * the view model's minimum and maximum. Register and cancel run the view model's commands.
 * Validation failures come back as events, and each one marks the matching control, which FieldOf
 * chooses.
 */
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration;

namespace Telvimex.AccuChekConnect.Android.Presentation.Settings.MeterRegistration
{
    /// <summary>
    /// The registration form for one meter (handed over by its MAC address): country, name,
    /// e-mail, date of birth and the marketing opt-in, sent with the register button.
    /// </summary>
    [Activity]
    public class RegisterMeterActivity : ActivityBase
    {
        [InjectView(Resource.Id.registerMeter_meter)]
        readonly TextView _meterText;

        [InjectView(Resource.Id.registerMeter_country)]
        readonly Spinner _countrySpinner;

        [InjectView(Resource.Id.registerMeter_first_name)]
        readonly EditText _firstNameEditText;

        [InjectView(Resource.Id.registerMeter_last_name)]
        readonly EditText _lastNameEditText;

        [InjectView(Resource.Id.registerMeter_email)]
        readonly EditText _emailEditText;

        [InjectView(Resource.Id.registerMeter_date_of_birth)]
        readonly TextView _dateOfBirthText;

        [InjectView(Resource.Id.registerMeter_email_opt_in)]
        readonly CheckBox _emailOptInCheckBox;

        [InjectView(Resource.Id.registerMeter_register)]
        readonly Button _registerButton;

        [InjectView(Resource.Id.registerMeter_cancel)]
        readonly Button _cancelButton;

        RegisterMeterViewModel _viewModel;

        public RegisterMeterViewModel ViewModel => _viewModel ?? (_viewModel = CreateViewModel<RegisterMeterViewModel>());

        protected override INotifyPropertyChanged GetViewModel() => ViewModel;

        protected override bool HasActionBarBackButton => true;

        protected override string LabelTitle => AppResources.RegisterMeterButton;

        protected override MenuViewModel GetMenuItems() => ViewModel.Menu;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_register_meter);

            _firstNameEditText.Hint = AppResources.SettingsPersonalReportInfoFirstName;
            _lastNameEditText.Hint = AppResources.SettingsPersonalReportInfoLastName;
            _registerButton.Text = AppResources.RegisterMeterButton;

            // Taken as a list once, so a spinner position and an index into this list name the
            // same country in the adapter, the initial selection and the ItemSelected handler.
            var countries = ViewModel.Countries.ToList();
            _countrySpinner.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleSpinnerItem, countries.Select(country => country.DisplayName).ToList());
            // IndexOf gives -1 when the view model's selected country is not in the list; Max
            // turns that into 0, so the spinner starts on the first country instead of being
            // handed a negative position.
            _countrySpinner.SetSelection(System.Math.Max(0, countries.IndexOf(ViewModel.SelectedCountry)));
            // The spinner writes back by position: a pick at position 3 sets SelectedCountry to
            // countries[3].
            _countrySpinner.ItemSelected += (_, args) => ViewModel.SelectedCountry = countries[args.Position];

            Bindings.BindText(ViewModel, vm => vm.FirstName, _firstNameEditText);
            Bindings.BindText(ViewModel, vm => vm.LastName, _lastNameEditText);
            Bindings.BindText(ViewModel, vm => vm.Email, _emailEditText);
            Bindings.BindChecked(ViewModel, vm => vm.EmailOptIn, _emailOptInCheckBox);
            // With no date chosen yet, the field shows the date-of-birth label as a placeholder
            // instead of a date.
            Bindings.OneWayBind(ViewModel, vm => vm.DateOfBirth, dateOfBirth =>
                _dateOfBirthText.Text = dateOfBirth == null ? AppResources.SettingsPersonalReportInfoBirthDate : dateOfBirth.DateTimeWrapperToDateString());
            // A null meter leaves the header empty; otherwise it reads as model name and serial
            // number, as in the meter list.
            Bindings.OneWayBind(ViewModel, vm => vm.Meter, meter =>
                _meterText.Text = meter == null ? string.Empty : $"{meter.ModelName} {meter.SerialNumber}");

            // The picker opens on the date already chosen, or on the view model's default when
            // none is set. Only a date picked in the dialog is written back to DateOfBirth.
            _dateOfBirthText.Click += (_, __) => new AndroidDatePickerDialog(this,
                ViewModel.MinimumDateOfBirth, ViewModel.MaximumDateOfBirth,
                ViewModel.DateOfBirth ?? ViewModel.DefaultDateOfBirth,
                selectedDate => ViewModel.DateOfBirth = selectedDate).Show();

            // Each empty-field event puts the empty-field text on the control that FieldOf picks
            // for the reported field.
            ViewModel.EmptyFieldError += (_, args) => FieldOf(args.EmptyField).Error = AppResources.EmptyField;
            ViewModel.InvalidEmailError += (_, __) => _emailEditText.Error = _emailEditText.Text;

            _registerButton.Click += (_, __) => ViewModel.RegisterCommand.Execute(null);
            _cancelButton.Click += (_, __) => ViewModel.CancelCommand.Execute(null);
        }

        /// <summary>
        /// Maps a reported field to the control that shows its error. Every value other than first
        /// name, last name and e-mail falls to the date-of-birth text.
        /// </summary>
        TextView FieldOf(MeterRegistrationField field)
        {
            switch (field)
            {
                case MeterRegistrationField.FirstName:
                    return _firstNameEditText;
                case MeterRegistrationField.LastName:
                    return _lastNameEditText;
                case MeterRegistrationField.Email:
                    return _emailEditText;
                default:
                    return _dateOfBirthText;
            }
        }
    }
}
