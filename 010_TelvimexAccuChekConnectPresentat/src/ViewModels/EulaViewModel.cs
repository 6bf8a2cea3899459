/*
 * Drives the licence-agreement screen. Accepting records the acceptance and the default display
 * units and analytics status in user settings. It then shows a single-patient notice whose OK
 * button continues startup. The next screen is chosen in priority order: the upgrader if any
 * registered upgrader needs an upgrade, else the import screen if an import was attempted at
 * startup, else the app intro. Declining asks the navigator to exit.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Upgrade;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.ViewModels
{
    public class EulaViewModel : ScreenViewModel
    {
        private readonly IEulaNavigator _navigator;
        private readonly IUserSettings _userSettings;
        private readonly StartupState _startupState;
        private readonly IEnumerable<IUpgrader> _upgraders;
        private readonly IDialogBuilder _dialogBuilder;

        public ICommand AcceptCommand { get; private set; }

        public ICommand DeclineCommand { get; private set; }

        public EulaViewModel(IEulaNavigator navigator, IUserSettings userSettings, StartupState startupState, IEnumerable<IUpgrader> upgraders, IDialogBuilder dialogBuilder)
        {
            _upgraders = upgraders;
            _navigator = navigator;
            _userSettings = userSettings;
            _startupState = startupState;
            _dialogBuilder = dialogBuilder;
            AcceptCommand = new DelegateCommand(EulaAccepted);
            DeclineCommand = new DelegateCommand(EulaDeclined);
        }

        private void EulaAccepted()
        {
            _userSettings.AcceptEula();
            _userSettings.SaveDefaultDisplayUnits();
            _userSettings.SaveDefaultAnalyticsStatus();
            
            // Navigation waits until the notice is dismissed, because GoToNextStep is passed as
            // the alert's OK callback rather than called here.
            _dialogBuilder.ShowAlert(AppResources.SinglePatientNoticeTitle, AppResources.SinglePatientNoticeBody, AppResources.OkButton, GoToNextStep);
        }

        private void GoToNextStep()
        {
            // Any asks each upgrader in turn and stops at the first that needs an upgrade; an
            // empty upgrader list means no upgrade, so control falls through to import or intro.
            if(_upgraders.Any(upgrader => upgrader.NeedsUpgrade))
            {
                _navigator.ShowUpgrader();
                return;
            }
            if (_startupState.ImportAttempted)
            {
                _navigator.ShowImport();
                return;
            }
            _navigator.ShowAppIntro();
        }

        private void EulaDeclined()
        {
            _navigator.Exit();
        }
    }
}
