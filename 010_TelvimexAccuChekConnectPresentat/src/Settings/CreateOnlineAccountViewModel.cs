/*
 * Backs a web view that shows a remote account sign-up form. The constructor builds the form's URL
 * once, from the configured create-account address plus country, UI language and client class
 * query values. The Build…Javascript methods return `javascript:` strings that fill form fields
 * from stored user settings, and the Has… flags say which stored values exist. The
 * JavascriptForGet… constants are expressions that read the fields back. When IsAcccountCreatedUrl
 * accepts a URL, HandleAccountCreated saves the entered details and navigates back carrying the
 * new credentials, while failed page loads end in an OK-only network alert.
 */
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web;
using Telvimex.AccuChekConnect.Core.Web.Client;
using Telvimex.AccuChekConnect.Localization.App;
using System;
using System.Globalization;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    /// <summary>
    /// Allows the WebView to be databound to the view model for the screen that creates a web account.
    /// </summary>
    public class CreateOnlineAccountViewModel : ScreenViewModel
    {
        /// <summary>
        /// The date time format that javascript understands and we have to use when communicating with the web view.
        /// The backend knows this format so we have to use it for now.
        /// </summary>
        public const string JavascriptDateTimeFormat = "yyyy-MM-dd";

        // Javascript that works with our version of the web view for creating a web account

        public const string JavascriptForGetUsername = "getUsername()";
        public const string JavascriptForGetPassword = "getPassword()";
        public const string JavascriptForGetFirstName = "getFirstNameJQ().val()";
        public const string JavascriptForGetLastName = "getLastNameJQ().val()";
        public const string JavascriptForGetEmail = "getEmailJQ().val()";
        /// <summary>
        /// Yields the field's raw text; HandleAccountCreated stores a birth date only if this text
        /// matches JavascriptDateTimeFormat.
        /// </summary>
        public const string JavascriptForGetDateOfBirth = "getDateOfBirthJQ().val()";

        private readonly IUserSettings _userSettings;
        private readonly ISettingsNavigator _navigator;
        private readonly IDialogBuilder _dialogBuilder;
        private readonly INetworkMonitor _networkMonitor;
        /// <summary>
        /// While true, DisplayPageLoadFailedError shows no alert, so a second failure cannot stack
        /// another network dialog.
        /// </summary>
        private bool _handlingNetworkError;

        public string Url { get; }

        /// <summary>
        /// Copied once from the web client configuration in the constructor, so later configuration
        /// changes are not seen by this instance.
        /// </summary>
        public bool ValidateSslCertificates { get; }

        public bool HasFirstName
        {
            // Whitespace-only counts as missing, so a stored first name of "  " reports false even
            // though FirstName returns it.
            get { return !string.IsNullOrWhiteSpace(_userSettings.FirstName); }
        }

        public string FirstName
        {
            get { return _userSettings.FirstName; }
        }

        public bool HasLastName
        {
            get { return !string.IsNullOrWhiteSpace(_userSettings.LastName); }
        }

        public string LastName
        {
            get { return _userSettings.LastName; }
        }

        public bool HasDateOfBirth
        {
            // Only null counts as missing here; any non-null wrapper is treated as a usable birth
            // date.
            get { return _userSettings.DateOfBirth != null; }
        }

        public DateTimeWrapper DateOfBirth
        {
            get { return _userSettings.DateOfBirth; }
        }

        public bool HasEmail
        {
            get { return !string.IsNullOrWhiteSpace(_userSettings.Email); }
        }

        public string Email
        {
            get { return _userSettings.Email; }
        }

        public string ScreenTitle
        {
            get { return AppResources.SettingsWebAccount; }
        }

        public CreateOnlineAccountViewModel(
            IApplicationMetadata applicationMetadata,
            IWebSettings webSettings,
            IWebClientConfiguration configuration,
            IUserSettings userSettings,
            ISettingsNavigator settingsNavigator,
            IDialogBuilder dialogBuilder,
            INetworkMonitor networkMonitor)
        {
            _userSettings = userSettings;
            _navigator = settingsNavigator;
            _dialogBuilder = dialogBuilder;
            _networkMonitor = networkMonitor;

            // Built once at construction, so the language parameter reflects the UI culture at
            // that moment, not any later change.
            Url = BuildUrl(
                webSettings.CreateAccountUrl,
                applicationMetadata.CountryCode,
                applicationMetadata.ClassId,
                applicationMetadata.ApplicationVersion);

            ValidateSslCertificates = configuration.ValidateServerCertificate;
        }

        // Methods for building javascript that when executed will populate the web view form

        public string BuildSetFirstNameJavascript(string firstName)
        {
            // The name is escaped because it is placed inside a single-quoted JavaScript string
            // literal.
            return "javascript: {getFirstNameJQ().val('" + EscapeForJavascript(firstName) + "');};";
        }

        public string BuildSetLastNameJavascript(string lastName)
        {
            return "javascript: {getLastNameJQ().val('" + EscapeForJavascript(lastName) + "');};";
        }

        public string BuildSetEmailJavascript(string email)
        {
            return "javascript: {getEmailJQ().val('" + EscapeForJavascript(email) + "');};";
        }

        public string BuildSetDateOfBirthJavascript(DateTimeWrapper birthDate)
        {
            // birthDate must not be null, since its ZonedDateTime is read directly. Only the date
            // part is kept and formatted as yyyy-MM-dd, so 12 March 1980 becomes '1980-03-12'.
            var javascriptFormattedDate = birthDate.ZonedDateTime.Date.ToString(JavascriptDateTimeFormat);
            return "javascript: {getDateOfBirthJQ().val('" + javascriptFormattedDate + "');};";
        }

        private static string EscapeForJavascript(string value)
        {
            if (value == null)
            {
                return value;
            }

            // Backslashes are doubled first so the backslashes added for quotes and line breaks
            // are not doubled again: O'Neil becomes O\'Neil and a\b becomes a\\b. A null value
            // comes back as null, and C# concatenation turns it into an empty string, so the field
            // is set to ''.
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public void DisplayPageLoadFailedError()
        {
            if (!_handlingNetworkError)
            {
                // The callback is empty, so pressing OK only dismisses the alert.
                DisplayNetworkError(() => { });
            }
        }

        private void DisplayNetworkError(Action onOkCallback)
        {
            _dialogBuilder.ShowAlert(
                AppResources.HcpNetworkUnavailableTitle,
                AppResources.HcpNetworkUnavailable,
                AppResources.OkButton,
                onOkCallback);
        }

        public void HandleAccountCreated(
            string firstName,
            string lastName,
            string dateOfBirth,
            string email,
            string username,
            string password)
        {
            _userSettings.FirstName = firstName;
            _userSettings.LastName = lastName;
            _userSettings.Email = email;

            DateTime parsedDateTime;
            // The null provider means the current culture is used for the exact yyyy-MM-dd match.
            // "1980-03-12" stores 1980, month 3, day 12. A null or differently formatted value
            // such as "12/03/1980" fails the parse, leaving the stored birth date unchanged even
            // though names and email were already overwritten.
            if (DateTime.TryParseExact(dateOfBirth, JavascriptDateTimeFormat, null, DateTimeStyles.None, out parsedDateTime))
            {
                _userSettings.DateOfBirth = new DateTimeWrapper(parsedDateTime.Year, parsedDateTime.Month,
                    parsedDateTime.Day);
            }

            // Navigation happens only after the settings are written, and it hands the username,
            // password and email to the previous screen.
            _navigator.GoBack(new PendingAccountData(username, password, email));
        }

        public bool IsAcccountCreatedUrl(string url)
        {
            // Uses string.EndsWith(string), which compares with the current culture. A null url
            // throws, and any text after the fragment stops the match.
            return url.EndsWith("#page-account-created");
        }

        private string BuildUrl(string baseCreateAccountUrl, string countryCode, string clientClassId, string clientClassVersion)
        {
            // For base B, country DE, UI culture de-DE, class id X and version 1.2, this yields
            // B?country=DE&language=de&clientClassId=X&clientClassVersion=1.2. Because "?" is
            // appended, the base address is expected to carry no query of its own.
            return baseCreateAccountUrl +
                   "?country=" + countryCode +
                   "&language=" + GetLanguage() +
                   "&clientClassId=" + ClientClassVersionPrefix + clientClassId +
                   "&clientClassVersion=" + clientClassVersion;
        }

        private string GetLanguage()
        {
            // Gives the two-letter code of the UI culture, for example "de" for de-DE.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Web forms require the client class ID to start with this value.
        /// </summary>
        private string ClientClassVersionPrefix
        {
            // Returns an empty string, so the clientClassId value is appended exactly as it comes
            // from the application metadata.
            get { return string.Empty; }
        }
    }
}
