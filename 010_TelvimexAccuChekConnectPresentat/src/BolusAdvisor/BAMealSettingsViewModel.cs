/*
 * Builds the two meal settings screens for the bolus advisor: one pairs meal rise with snack size,
 * the other pairs meal rise with fixed meal doses. Each factory call creates a fresh inner view
 * model. Both kinds of screen, however, receive the single MealRiseViewModel injected here, so its
 * state is shared by every screen this instance builds. The menu holds web push, meter pull and
 * instructions.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Messaging;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Telvimex.AccuChekConnect.Presentation.Menu;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public class BAMealSettingsViewModel : ScreenViewModel
    {
        private readonly IBolusSettingsRepository _bolusSettingsRepository;
        private readonly IUserSettings _userSettings;
        private readonly IBolusNavigator _bolusNavigator;
        private readonly IEventTracker _eventTracker;
        private readonly ITinyMessengerHub _messageHub;
        private readonly IDialogBuilder _dialogBuilder;
        /// <summary>
        /// Injected once and handed to every screen these factory methods build. Each screen then
        /// calls SetBolusSettings on it with the settings it read itself.
        /// </summary>
        private readonly MealRiseViewModel _mealRiseViewModel;

        public MenuViewModel MenuViewModel { get; private set; }

        public BAMealSettingsViewModel(
            IBolusSettingsRepository bolusSettingsRepository, 
            IUserSettings userSettings, 
            IBolusNavigator bolusNavigator, 
            IMenuViewModelFactory menuViewModelFactory, 
            IEventTracker eventTracker, 
            ITinyMessengerHub messageHub,
            IDialogBuilder dialogBuilder,
            MealRiseViewModel mealRiseViewModel
            ) {
            
            _bolusSettingsRepository = bolusSettingsRepository;
            _userSettings = userSettings;
            _bolusNavigator = bolusNavigator;
            _eventTracker = eventTracker;
            _messageHub = messageHub;
            _dialogBuilder = dialogBuilder;
            _mealRiseViewModel = mealRiseViewModel;

            var availableFeatures = new[] { MenuItem.PushToWeb, MenuItem.PullFromMeter, MenuItem.Instructions };

            MenuViewModel = menuViewModelFactory.Create(availableFeatures);
        }

        public MealRiseAndSnackViewModel CreateMealRiseAndSnackViewModel() {

            // A new snack size view model on each call; it holds no settings until the created
            // screen passes them in.
            var snackSizeViewModel = new SnackSizeViewModel(
                _dialogBuilder,    
                _userSettings);

            //Meal Rise ViewModel is global
            var mavm = new MealRiseAndSnackViewModel(
                _bolusSettingsRepository,
                _bolusNavigator,
                _eventTracker,
                _messageHub,
                _mealRiseViewModel,
                snackSizeViewModel);

            return mavm;
        }

        public MealDosageAndRiseViewModel CreateMealDosageAndRiseViewModel() {

            // Also created on each call; its validator is built only when the created screen calls
            // SetBolusSettings.
            var fixedMealDosageViewModel = new FixedMealDosageViewModel(
                _dialogBuilder,
                _eventTracker);

            //Meal Rise ViewModel is global
            var mavm = new MealDosageAndRiseViewModel(
                _bolusSettingsRepository,
                _bolusNavigator,
                _eventTracker,
                _messageHub,
                _mealRiseViewModel,
                fixedMealDosageViewModel);

            return mavm;
        }
    }
}
