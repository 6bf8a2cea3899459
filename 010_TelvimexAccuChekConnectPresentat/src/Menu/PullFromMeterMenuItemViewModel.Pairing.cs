namespace Telvimex.AccuChekConnect.Presentation.Menu
{
    using Localization.App;

    public partial class PullFromMeterMenuItemViewModel
    {
        /// <summary>
        /// With no meter paired there is nothing to pull from, so the user is offered the pairing
        /// wizard instead.
        /// </summary>
        private void ShowNoPairedDevicesAlert()
        {
            _dialogBuilder.ShowOptionsAlert(
                AppResources.NoMeterFoundTitle,
                string.Empty,
                AppResources.SettingsPair,
                () => _pairingNavigator.ShowChoosePairingDevice(),
                AppResources.Cancel,
                () => { });
        }
    }
}
