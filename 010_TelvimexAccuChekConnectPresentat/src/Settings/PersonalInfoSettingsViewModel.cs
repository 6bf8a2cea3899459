/*
 * Edits the user's first name, last name, email and date of birth, all kept in IUserSettings. Text
 * values are trimmed before they are compared and stored, and each change raises a notification; a
 * date of birth change also refreshes its display text. The display and emptiness properties turn
 * missing values into the EmptyField placeholder. One analytics event is logged when an email is
 * set while no email is stored.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    public class PersonalInfoSettingsViewModel : ScreenViewModel
    {
        public MenuViewModel MenuViewModel { get; }

        #region Fields
        private readonly IUserSettings _userSettings;
        private readonly IEventTracker _eventTracker;
        #endregion

        public PersonalInfoSettingsViewModel(IUserSettings userSettings,
            IMenuViewModelFactory menuViewModelFactory,
            IEventTracker eventTracker)
        {
            _userSettings = userSettings;
            _eventTracker = eventTracker;

            MenuViewModel = menuViewModelFactory.Create(
                MenuItem.PushToWeb, 
                MenuItem.PullFromMeter, 
                MenuItem.Instructions
            );
        }

        #region Properties

        public string FirstName
        {
            get { return _userSettings.FirstName; }
            set
            {
                // Trimming first means a value that differs only by surrounding spaces counts as
                // unchanged; null stays null.
                var trimmedValue = value?.Trim();

                // When nothing is stored yet, the value is always written and notified, even if
                // the new value is also null.
                if (_userSettings.FirstName == null || !_userSettings.FirstName.Equals(trimmedValue))
                {
                    _userSettings.FirstName = trimmedValue;
                    RaisePropertyChanged();
                }
            }
        }

        public string LastName
        {
            get { return _userSettings.LastName; }
            set
            {
                var trimmedValue = value?.Trim();
                if (_userSettings.LastName == null || !_userSettings.LastName.Equals(trimmedValue))
                {
                    _userSettings.LastName = trimmedValue;
                    RaisePropertyChanged();
                }
            }
        }

        public string Email
        {
            get { return _userSettings.Email; }
            set
            {
                var trimmedValue = value?.Trim();
                // Called before the store because it checks whether the old email is null; after
                // the assignment that check could no longer see the first-time case.
                TrackEmailAddedIfNecessary(trimmedValue);

                if (_userSettings.Email == null || !_userSettings.Email.Equals(trimmedValue))
                {
                    _userSettings.Email = trimmedValue;
                    RaisePropertyChanged();
                }
            }
        }

        public DateTimeWrapper DateOfBirth
        {
            get { return _userSettings.DateOfBirth; }
            set
            {
                if (_userSettings.DateOfBirth == null || !_userSettings.DateOfBirth.Equals(value))
                {
                    _userSettings.DateOfBirth = value;
                    RaisePropertyChanged();
                    // DateOfBirthDisplay is derived from DateOfBirth, so it is raised too, letting
                    // bindings refresh.
                    RaisePropertyChanged(ExpressionHelper.GetPropertyName((PersonalInfoSettingsViewModel vm) => vm.DateOfBirthDisplay));
                }
            }
        }

        public string DateOfBirthDisplay => IsDateOfBirthEmpty 
            ? AppResources.EmptyField 
            : UIDateTimeFormatter.DateTimeWrapperToDateString(DateOfBirth);

        /// <summary>
        /// Null and empty strings both count as empty; input set here is trimmed, so
        /// whitespace-only text becomes empty.
        /// </summary>
        public bool IsFirstNameEmpty => string.IsNullOrEmpty(FirstName);
        public bool IsLastNameEmpty => string.IsNullOrEmpty(LastName);
        public bool IsEmailEmpty => string.IsNullOrEmpty(Email);
        public bool IsDateOfBirthEmpty => DateOfBirth == null;

        public string FirstNameDisplay => IsFirstNameEmpty 
            ? AppResources.EmptyField 
            : FirstName;
        public string LastNameDisplay => IsLastNameEmpty 
            ? AppResources.EmptyField 
            : LastName;

        /// <summary>
        /// Bounds and default value for the date of birth; MaximumDateOfBirth is read from
        /// DateTimeWrapper.Now when the instance is created, not on each use.
        /// </summary>
        public readonly DateTimeWrapper MinimumDateOfBirth = new DateTimeWrapper().Mutate(1900, 1, 1);
        public readonly DateTimeWrapper MaximumDateOfBirth = DateTimeWrapper.Now;
        public readonly DateTimeWrapper DefaultDateOfBirth = new DateTimeWrapper().Mutate(1950, 1, 1);
        #endregion

        private void TrackEmailAddedIfNecessary(string trimmedValue)
        {
            // An empty string left after trimming still counts as added, since only null is
            // tested.
            if (_userSettings.Email == null && trimmedValue != null)
            {
                // settings_personalInformation_emailAdded
                _eventTracker.TrackEvent(
                    "settings",
                    "personalInformation",
                    "emailAdded",
                    1
                );
            }
        }
    }
}
