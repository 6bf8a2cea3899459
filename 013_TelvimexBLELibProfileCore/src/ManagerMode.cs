namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Adapter modes.
    /// </summary>
    public enum ManagerMode
    {
        /// <summary>
        /// The adater state is invalid.
        /// </summary>
        Invalid = 0x00,

        /// <summary>
        /// The adapter mode is data transfer. This is the default mode of the application. In this mode the adapter
        /// keeps on scanning for registered devices and initilizes profiles.
        /// </summary>
        DataTransfer = 0x01,

        /// <summary>
        /// The adapter is in pairing mode. In this mode the advertisements for the devices status are checked. If
        /// the device is not registered it is passed to the connection mgr's callback method with the pairing mode
        /// as true thus making it possible to present to UX as the device can be paired.
        /// </summary>
        Pairing = 0x02,

        // The app's names: scanning for a meter to pair, and waiting for paired meters.
        Scan = Pairing,
        Ready = DataTransfer,
        ConnectOnly = DataTransfer
    }
}
