/*
 * Backs a dialog announcing that the online service is being discontinued. Its single command
 * hands closing the dialog back to the navigator.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;
using System.Windows.Input;

namespace Telvimex.AccuChekConnect.Presentation.Main.Retirement
{
    public class ConnectOnlineDiscontinuationViewModel : ScreenViewModel
    {
        private readonly IConnectOnlineDiscontinuationNavigator _navigator;

        public ConnectOnlineDiscontinuationViewModel(IConnectOnlineDiscontinuationNavigator navigator)
        {
            _navigator = navigator;
            DismissCommand = new DelegateCommand(DismissDialog);
        }

        public ICommand DismissCommand { get; private set; }

        private void DismissDialog()
        {
            _navigator.DismissDialog();
        }

    }
}
