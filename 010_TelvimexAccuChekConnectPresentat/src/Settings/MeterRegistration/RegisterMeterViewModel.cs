/*
 * Drives the form that registers one meter with the web service. The constructor fills the country
 * list, picks a default country from the app's country code, and prefills name and birth date from
 * user settings. SetData, or DeserializeStateFrom on restore, must then load the meter by MAC
 * address, since registration and state saving use it. RegisterAsync checks for empty fields, then
 * the email format, then the network, stopping at the first problem. Otherwise it saves the
 * entered details, sends the request under a busy dialog, and on success stores the registration
 * on the meter and reports registration as finished to the navigator.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Collections;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Settings.Registration;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.Settings.MeterRegistration
{
    public class RegisterMeterViewModel : ScreenViewModel, IAcceptData<MacAddress>, ISerializeState
    {
        private readonly IRegisteredMeterRepository _registeredMeterRepository;
        private readonly IUserSettings _userSettings;
        private readonly ISettingsNavigator _navigator;
        private readonly INetworkMonitor _networkMonitor;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly IMeterRegistrationClient _meterRegistrationClient;
        private readonly IEventTracker _eventTracker;
        private readonly IApplicationMetadata _applicationMetadata;
        /// <summary>
        /// Null until SetData runs; SaveRegistrationInfo and GetSerializedState dereference it.
        /// </summary>
        private RegisteredMeter _meter;
        private readonly ItemTrackingObservableCollection<MeterRegistrationCountry> _countries;
        private MeterRegistrationCountry _selectedCountry;
        private string _firstName;
        private string _lastName;
        private string _email;
        private DateTimeWrapper _dateOfBirth;
        /// <summary>
        /// Throws if Email is null, so it is only read after AreFieldsEmpty has confirmed Email
        /// holds non-whitespace text.
        /// </summary>
        private string TrimmedEmail => Email.Trim();

        public IReadOnlyItemTrackingCollection<MeterRegistrationCountry> Countries => _countries;

        /// <summary>
        /// The currently selected country.
        /// </summary>
        public MeterRegistrationCountry SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                RaiseAndSetIfChanged(ref _selectedCountry, value);
            }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { RaiseAndSetIfChanged(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { RaiseAndSetIfChanged(ref _lastName, value); }
        }

        public string Email
        {
            get { return _email; }
            set { RaiseAndSetIfChanged(ref _email, value); }
        }

        public DateTimeWrapper DateOfBirth
        {
            get { return _dateOfBirth; }
            set { RaiseAndSetIfChanged(ref _dateOfBirth, value); }
        }

        /// <summary>
        /// An explicit backing field has to
        /// be used, because a bug in the XAML
        /// ToggleSwitch causes it to have the
        /// value passed through TwoWay binding
        /// reset to TRUE.
        /// </summary>
        private bool _emailOptIn = true;
        /// <summary>
        /// If set to TRUE, the user has opted to receive marketing info via email.
        /// </summary>
        public bool EmailOptIn
        {
            get { return _emailOptIn; }
            set { RaiseAndSetIfChanged(ref _emailOptIn, value); }
        }

        public MenuViewModel Menu { get; }

        public MeterInfoViewModel Meter { get; set; }

        /// <summary>
        /// Lower bound for the birth date: a fresh wrapper with its date set to 1 January 1900.
        /// </summary>
        public readonly DateTimeWrapper MinimumDateOfBirth =
            new DateTimeWrapper().Mutate(year: 1900, month: 1, day: 1);

        /// <summary>
        /// Captured once when the view model is created, so the upper bound does not advance while
        /// the screen stays open.
        /// </summary>
        public readonly DateTimeWrapper MaximumDateOfBirth = DateTimeWrapper.Now;

        /// <summary>
        /// Starting birth date of 1 January 1950, set the same way as the minimum.
        /// </summary>
        public readonly DateTimeWrapper DefaultDateOfBirth =
            new DateTimeWrapper().Mutate(year: 1950, month: 1, day: 1);

        /// <remarks>
        ///   the following regular expression is taken from
        ///   http://www.codeproject.com/Articles/22777/Email-Address-Validation-Using-Regular-Expressions#regexlibrarydotcom
        ///   and further modified for security
        ///   (while this does not produce really structurally correct emails, we don't need that level of accuracy here)
        /// </remarks>
        private readonly Regex _emailRegex = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$");

        public AsyncCommand RegisterCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        public event EventHandler<MeterRegistrationFieldEmptyErrorArgs> EmptyFieldError;
        public event EventHandler InvalidEmailError;

        public RegisterMeterViewModel(
            IRegisteredMeterRepository registeredMeterRepository,
            IUserSettings userSettings,
            ISettingsNavigator settingsNavigator,
            INetworkMonitor networkMonitor,
            IDialogBuilder dialogBuilder,
            IMeterRegistrationClient meterRegistrationClient,
            IEventTracker eventTracker,
            IApplicationMetadata applicationMetadata,
            IMenuViewModelFactory menuViewModelFactory)
        {
            _registeredMeterRepository = registeredMeterRepository;
            _userSettings = userSettings;
            _navigator = settingsNavigator;
            _networkMonitor = networkMonitor;
            _dialogBuilder = dialogBuilder;
            _meterRegistrationClient = meterRegistrationClient;
            _eventTracker = eventTracker;
            _applicationMetadata = applicationMetadata;
            _countries =
                new ItemTrackingObservableCollection<MeterRegistrationCountry>(MeterRegistrationCountry.All);
            // Must come after _countries is assigned, because the fallback in
            // DetermineDefaultCountry reads Countries.
            SelectedCountry = DetermineDefaultCountry();
            RegisterCommand = new AsyncCommand(RegisterAsync);
            CancelCommand = new DelegateCommand(Cancel);
            Menu = menuViewModelFactory.Create(new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions });
            // Values go through the property setters, so change notifications are raised. Email is
            // not prefilled and starts empty.
            PrefillData();
        }

        public void SetData(MacAddress meterMacAddress)
        {
            // Meter wraps this same object, so the fields SaveRegistrationInfo sets on _meter show
            // through it.
            _meter = _registeredMeterRepository.GetRegisteredMeter(meterMacAddress);

            //update the values for meter info view model
            Meter = new MeterInfoViewModel(_meter);
        }

        /// <summary>
        /// Determines the most appropriate country for this meter to be registered to
        /// based on the country of this app instance.
        /// </summary>
        private MeterRegistrationCountry DetermineDefaultCountry()
        {
            MeterRegistrationCountry selectedCountry;
            // An app country code with no matching registration country falls back to the first
            // entry of MeterRegistrationCountry.All; First throws if that list is empty.
            if (MeterRegistrationCountry.TryGetValue(_applicationMetadata.CountryCode, out selectedCountry))
            {
                return selectedCountry;
            }
            return Countries.First();
        }

        private void PrefillData()
        {
            FirstName = _userSettings.FirstName;
            LastName = _userSettings.LastName;
            DateOfBirth = _userSettings.DateOfBirth;
        }
        private async Task RegisterAsync()
        {
            // Only the first empty field raises EmptyFieldError, and the user sees a single
            // generic "fill in all fields" alert.
            if (AreFieldsEmpty())
            {
                _dialogBuilder.ShowAlert(
                  string.Empty,
                  AppResources.FillInAllFields,
                  AppResources.OkButton);
                return;
            }

            if (!IsValidEmail())
            {
                InvalidEmailError.Raise(this);
                _dialogBuilder.ShowAlert(
                  string.Empty,
                  AppResources.InvalidEmailAddressError,
                  AppResources.OkButton);
                return;
            }

            if (_networkMonitor.GetStatus() == NetworkStatus.None)
            {
                ShowConnectionProblemDialog();
                return;
            }

            // Saved before the request, so the entered name and birth date persist even if
            // registration fails. The email is not written to user settings.
            UpdateUserSettings();

            bool successfulRegistration = false;

            using (_dialogBuilder.ShowBusyDialog(AppResources.RegisteringMeterDialogTitle,
                AppResources.RegisteringMeterDialogMessage))
            {
                // Unlike the list screen, the user details come from the form fields, and the
                // email is sent trimmed. ConfigureAwait(true) keeps the continuation on the
                // captured context, so the busy dialog closes before the result is handled.
                successfulRegistration = await _meterRegistrationClient.CreateRegistrationAsync(
                    new RegisteredUser(FirstName, LastName, DateOfBirth, TrimmedEmail, SelectedCountry),
                    new RegisteredProduct(Meter.ModelName, Meter.MacAddress, Meter.ModelNumber, Meter.SerialNumber),
                    EmailOptIn).ConfigureAwait(true);
            }

            if (successfulRegistration)
            {
                OnSuccessfulRegistration();
            }
            else
            {
                OnFailedRegistration();
            }
        }

        /// <summary>
        /// Saves the user information that the user entered to the settings repository.
        /// </summary>
        private void UpdateUserSettings()
        {
            _userSettings.FirstName = FirstName;
            _userSettings.LastName = LastName;
            _userSettings.DateOfBirth = DateOfBirth;
        }

        private void Cancel()
        {
            _navigator.GoBack();
        }

        private bool AreFieldsEmpty()
        {
            // Checked in the order first name, last name, email, birth date; whitespace-only text
            // counts as empty.
            if (string.IsNullOrWhiteSpace(FirstName))
            {
                RaiseFieldEmpty(MeterRegistrationField.FirstName);
                return true;
            }

            if (string.IsNullOrWhiteSpace(LastName))
            {
                RaiseFieldEmpty(MeterRegistrationField.LastName);
                return true;
            }

            if (string.IsNullOrWhiteSpace(Email))
            {
                RaiseFieldEmpty(MeterRegistrationField.Email);
                return true;
            }

            if (DateOfBirth == null)
            {
                RaiseFieldEmpty(MeterRegistrationField.DateOfBirth);
                return true;
            }
            return false;
        }

        private void RaiseFieldEmpty(MeterRegistrationField emptyField)
        {
            EmptyFieldError.Raise(this, new MeterRegistrationFieldEmptyErrorArgs(emptyField));
        }

        private bool IsValidEmail()
        {
            try
            {
                return _emailRegex.IsMatch(TrimmedEmail.ToLowerInvariant());
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

        }

        private void OnSuccessfulRegistration()
        {
            // Order matters: the meter record is saved before the opt-in update, and navigation
            // happens last.
            _eventTracker.TrackEvent("metrics", "metrics", "meterRegistered", 1);
            SaveRegistrationInfo();
            _registeredMeterRepository.UpdateEmailOptIn(TrimmedEmail, EmailOptIn);
            _navigator.MeterRegistrationFinished();
        }

        private void SaveRegistrationInfo()
        {
            // Marks the registration on the stored meter object itself and then persists it, so
            // the meter list shows it as registered.
            _meter.RegistrationEmail = TrimmedEmail;
            _meter.RegistrationCountry = SelectedCountry;
            _meter.OptedIn = EmailOptIn;
            _meter.RegisteredWithWeb = true;
            _registeredMeterRepository.SaveRegisteredMeter(_meter);
        }

        private void OnFailedRegistration()
        {
            ShowConnectionProblemDialog();
        }

        private void ShowConnectionProblemDialog()
        {
            _dialogBuilder.ShowAlert(
                    AppResources.MeterRegistrationFormConnectionIssueDialogTitle,
                    AppResources.MeterRegistrationFormConnectionIssueDialogMessage,
                    AppResources.OkButton);
        }

        public string GetSerializedState()
        {
            // Only the MAC address is kept. On restore, the constructor prefills name and birth
            // date again, while the typed email, chosen country and opt-in are not restored.
            return _meter.MacAddress;
        }

        public void DeserializeStateFrom(string serializedState)
        {
            // Re-reads the meter from the repository, so the restored screen shows the stored
            // meter rather than any earlier in-memory copy.
            SetData(new MacAddress(serializedState));
        }
    }

    /// <summary>
    /// Carries the single field that AreFieldsEmpty found empty first, so the view can point the
    /// user at it.
    /// </summary>
    public class MeterRegistrationFieldEmptyErrorArgs : EventArgs
    {
        public MeterRegistrationField EmptyField { get; private set; }

        public MeterRegistrationFieldEmptyErrorArgs(MeterRegistrationField emptyField)
        {
            EmptyField = emptyField;
        }
    }
}
