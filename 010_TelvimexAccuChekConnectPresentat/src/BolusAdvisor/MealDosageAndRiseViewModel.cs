/*
 * Screen for editing meal rise and fixed meal doses together. It reads the bolus settings once at
 * construction and hands them to both child view models, which write their edits into them. Save
 * lets the meal rise check decide whether to store the settings, then publishes a settings-changed
 * message and navigates back. Cancel tracks the click and goes back without saving.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class MealDosageAndRiseViewModel : ScreenViewModel
    {
        private readonly IBolusSettingsRepository _bolusSettingsRepository;
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IEventTracker _eventTracker;
        private readonly ITinyMessengerHub _messageHub;
        private readonly Core.DomainModel.Calc.BolusSettings _bolusSettings;

        public ICommand CancelCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        public MealRiseViewModel MealRiseViewModel { get; private set; }
        public FixedMealDosageViewModel MealDosageViewModel { get; private set; }

        public MealDosageAndRiseViewModel(IBolusSettingsRepository bolusSettingsRepository, 
            IBolusNavigator bolusNavigator, 
            IEventTracker eventTracker, 
            ITinyMessengerHub messageHub,
            MealRiseViewModel mealRiseViewModel,
            FixedMealDosageViewModel fixedMealDosageViewModel
            )
        {
            _bolusSettingsRepository = bolusSettingsRepository;
            _bolusNavigator = bolusNavigator;
            _eventTracker = eventTracker;
            _messageHub = messageHub;

            // Read only once; edits reach the repository only through PerformSave.
            _bolusSettings = _bolusSettingsRepository.GetBolusSettings();

            MealRiseViewModel = mealRiseViewModel;
            MealRiseViewModel.SetBolusSettings(_bolusSettings);

            MealDosageViewModel = fixedMealDosageViewModel;
            MealDosageViewModel.SetBolusSettings(_bolusSettings);

            CancelCommand = new DelegateCommand(Cancel);
            SaveCommand = new DelegateCommand(ValidateAndSave);
        }

        private void Cancel()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsCancelButtonClick", 1);
            _bolusNavigator.GoBack();
        }

        /// <summary>
        /// Only the meal rise check runs here. PerformSave is both passed to it as a callback and
        /// called directly when it returns true.
        /// </summary>
        private void ValidateAndSave() {
            //Validate Meal Rise
            if (MealRiseViewModel.ValidateAndSaveToSettings(PerformSave))
                PerformSave();
        }

        private void PerformSave()
        {
            // Saving comes before the message is published, so subscribers that reload from the
            // repository see the new values, and before GoBack leaves the screen.
            _bolusSettingsRepository.SaveBolusSettings(_bolusSettings);

            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());

            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsSaveButtonClick", 1);

            _bolusNavigator.GoBack();
        }
    }
}
