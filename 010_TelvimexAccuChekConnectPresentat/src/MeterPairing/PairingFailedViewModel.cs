/*
 * Screen shown when pairing fails: Close leaves the pairing wizard, and Retry asks the navigator
 * to start pairing again. It holds no pairing state of its own, and both actions are delegated
 * entirely to the navigator.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    public class PairingFailedViewModel : ScreenViewModel
    {
        private readonly IPairingNavigator _navigator;

        public ICommand CloseCommand { get; private set; }
        public ICommand RetryCommand { get; private set; }

        public PairingFailedViewModel(IPairingNavigator navigator)
        {
            _navigator = navigator;

            CloseCommand = new DelegateCommand(Close);
            RetryCommand = new DelegateCommand(Retry);
        }

        private void Close()
        {
            _navigator.ExitPairingWizard();
        }

        private void Retry()
        {
            _navigator.RetryPairing();
        }
    }
}
