namespace Telvimex.AccuChekConnect.Presentation.Settings
{
    /// <summary>
    /// Acts as the ViewModel for <see cref="Telvimex.AccuChekConnect.Settings.SettingsBluetoothPairingFragment"/>.
    /// </summary>
    public interface IBluetoothPairingViewModel
    {
        /// <summary>
        /// Opens the screen for pairing a meter.
        /// </summary>
        void ShowPairMeter();
    }
}
