using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.Main.Retirement
{
    /// <summary>
    /// Backs the retirement notice screen. It exposes the retirement link from user settings and
    /// reads the retired state live from the retirement manager. Dismissing is only possible while
    /// the app has not retired.
    /// </summary>
    public class RetirementViewModel : ScreenViewModel
    {
        private readonly IRetirementNavigator _navigator;
        private readonly IRetirementManager _retirementManager;
        private readonly IUserSettings _userSettings;

        public RetirementViewModel(
            IRetirementNavigator navigator,
            IRetirementManager retirementManager,
            IUserSettings userSettings)
        {
            _navigator = navigator;
            _retirementManager = retirementManager;
            _userSettings = userSettings;
            // The command is disabled once HasRetired is true.
            DismissCommand = new DelegateCommand(RetirementDismissed, () => CanContinue);
        }

        public ICommand DismissCommand { get; private set; }

        public string RetirementUrl => _userSettings.RetirementUrl;

        public bool HasRetired => _retirementManager.HasRetired;

        public bool CanContinue => !HasRetired;

        /// <summary>
        /// CanContinue is checked again here, so running the command directly still cannot dismiss
        /// the notice after retirement.
        /// </summary>
        private void RetirementDismissed()
        {
            if (CanContinue)
            {
                _navigator.DismissRetirement();
            }
        }
    }
}
