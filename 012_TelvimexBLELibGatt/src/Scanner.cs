namespace Telvimex.BLELib.Gatt
{
    using Android.Bluetooth;
    using Java.Lang;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Scanner class for android.
    /// </summary>
    public abstract class Scanner : Java.Lang.Object
    {
        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>
        /// The adapter.
        /// </value>
        protected BluetoothAdapter Adapter { get; set; }

        /// <summary>
        /// Raises the device discovered event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        public void RiseDeviceDiscoveredEvent(object sender, DeviceDiscoveredEventArgs args)
        {
            // The null-conditional call reads the delegate once, so if the last handler
            // unsubscribes between the check and the call, no NullReferenceException is thrown and
            // the event is simply dropped when nobody listens. The sender is passed through as
            // given, so derived scanners can report a different object than this scanner as the
            // source of each discovered device.
            this.DeviceDiscovered?.Invoke(sender, args);
        }

        /// <summary>
        /// Starts the scanning on all bluetooth objects.
        /// </summary>
        /// <param name="uuids">The list of service UUID's to search for</param>
        /// <returns>if it was successful</returns>
        public abstract bool StartScan(IList<Guid> uuids);

        /// <summary>
        /// Stops the scan.
        /// </summary>
        public abstract void StopScan();

        /// <summary>
        /// Occurs when [device discovered].
        /// </summary>
        public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

         /// <summary>
        /// Gets a value indicating whether this instance is scanning.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is scanning; otherwise, <c>false</c>.
        /// </value>
        public bool IsScanning { get; protected set; }
    }
}
