/*
 * Screen for editing meal rise and snack size together; both child view models share one
 * BolusSettings read at construction. Save checks snack size first and meal rise only after that,
 * so a snack failure shows its error and stops before meal rise is checked. A successful save
 * stores the settings, publishes a settings-changed message, tracks the click and goes back.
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
    public class MealRiseAndSnackViewModel : ScreenViewModel
    {
        private readonly IBolusSettingsRepository _bolusSettingsRepository;
        private readonly IBolusNavigator _bolusNavigator;
        private readonly Core.DomainModel.Calc.BolusSettings _bolusSettings;
        private readonly IEventTracker _eventTracker;
        private readonly ITinyMessengerHub _messageHub;

        public ICommand CancelCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        public MealRiseViewModel MealRiseViewModel { get; private set; }
        public SnackSizeViewModel SnackSizeViewModel { get; private set; }

        public MealRiseAndSnackViewModel(IBolusSettingsRepository bolusSettingsRepository,
            IBolusNavigator bolusNavigator,
            IEventTracker eventTracker, 
            ITinyMessengerHub messageHub,
            MealRiseViewModel mealRiseViewModel,
            SnackSizeViewModel snackSizeViewModel
            )
        {
            _bolusSettingsRepository = bolusSettingsRepository;
            _bolusNavigator = bolusNavigator;
            _eventTracker = eventTracker;
            _messageHub = messageHub;

            // Read only once here; the snack size is seeded from it and later written back into it
            // in grams.
            _bolusSettings = bolusSettingsRepository.GetBolusSettings();

            // The snack view model is set up before meal rise, and both receive the same settings.
            SnackSizeViewModel = snackSizeViewModel;
            SnackSizeViewModel.SetBolusSettings(_bolusSettings);

            MealRiseViewModel = mealRiseViewModel;
            MealRiseViewModel.SetBolusSettings(_bolusSettings);

            CancelCommand = new DelegateCommand(Cancel);
            SaveCommand = new DelegateCommand(ValidateAndSave);
        }

        private void Cancel()
        {
            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsCancelButtonClick", 1);
            _bolusNavigator.GoBack();
        }

        /// <summary>
        /// Snack validation also writes the snack size into the settings, so that value is already
        /// in place when meal rise is checked.
        /// </summary>
        private void ValidateAndSave() {
            //Validate Snack
            if (SnackSizeViewModel.ValidateAndSaveToSettings()) { 
                //Validate Meal Rise
                if (MealRiseViewModel.ValidateAndSaveToSettings(PerformSave))
                    PerformSave();
            }
        }

        private void PerformSave()
        {
            // The same steps as the fixed-dose screen, in the same order: save, publish, track, go
            // back.
            _bolusSettingsRepository.SaveBolusSettings(_bolusSettings);

            _messageHub.Publish(new BolusAdvisorSettingsChangedMessage());

            _eventTracker.TrackEvent("ui", "uiButton", "advisorSettingsSaveButtonClick", 1);
            
            _bolusNavigator.GoBack();
        }
    }
}
