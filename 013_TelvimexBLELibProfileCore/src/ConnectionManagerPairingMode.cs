/*
 * Pairs one device at a time. Discovered, unbonded devices of a known type are offered to a
 * callback, and PairDevice connects the device if needed, runs service discovery and then asks the
 * device manager to pair it with the given configuration. The current device, its configuration,
 * its discovery helper and the in-progress flag are shared by the event handlers.
 * ResetPairVariables clears them together on completion, on failure, on disconnect of that device,
 * or when the device manager leaves the powered-on state. A connection attempt is bounded by a 60
 * second wait, and its CancellationTokenSource is canceled when the connect succeeds, fails or the
 * device disconnects.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    internal class ConnectionManagerPairingMode: ConnectionManagerMode
    {
        protected IGattDevice CurrentPairingDevice { get; set; }
        protected PairConfiguration CurrentPairConfig { get; set; }
        protected Boolean IsPairingInProgress { get; set; }
        protected DiscoverServiceHelper CurrentDiscoveryHelper { get; set; }
        protected OnUnPairedDeviceFound OnDeviceDiscoveredhandler { get; set; }
        protected EventHandler<DevicePairStateEventArgs> ParingFailedHandler { get; set; }
        /// <summary>
        /// Source for the current 60 second connect wait; each StartConnect call replaces it, and
        /// it is never set back to null.
        /// </summary>
        CancellationTokenSource cancelTakenSource;

        public delegate void OnUnPairedDeviceFound(IGattDevice device, ScanRecord srecord);


        /// <summary>
        /// Any discovery helper from the abandoned attempt is notified that the device is gone
        /// before it is dropped.
        /// </summary>
        protected void ResetPairVariables()
        {
            CurrentPairingDevice = null;
            CurrentPairConfig = null;
            IsPairingInProgress = false;

            if (CurrentDiscoveryHelper != null)
            {
                CurrentDiscoveryHelper.OnDeviceDisconnected();                
            }

            CurrentDiscoveryHelper = null;
        }

        public ConnectionManagerPairingMode(IGattDeviceManager manager, OnUnPairedDeviceFound deviceFound, EventHandler<DevicePairStateEventArgs> pairingFailedHandler) : base(manager)
        {
            this.OnDeviceDiscoveredhandler = deviceFound;
            this.ParingFailedHandler = pairingFailedHandler;
        }

        public override void OnDeviceManagerStateChange(object sender, DeviceManagerStateChangedEventArgs e)
        {
            if (e.State != DeviceManagerState.DeviceManagerStatePoweredOn)
            {
                ResetPairVariables();
            }
        }

        /// <summary>
        /// Only devices whose scan record maps to a known type and that are not yet bonded are
        /// reported.
        /// </summary>
        public override void OnDeviceDiscovered(object sender, DeviceDiscoveredEventArgs e)
        {
            bool isHRMDevice = (ConfigurationManager.Instance.GetDeviceType(e.Record) != DeviceType.Unknown);
            bool isPairedDevice = GattDeviceManager.IsBondedDevice(e.Device.Identifier);

            if (isHRMDevice && ! isPairedDevice && this.OnDeviceDiscoveredhandler != null)
            {
                this.OnDeviceDiscoveredhandler(e.Device, e.Record);
            }
        }


        /// <summary>
        /// Rejects null arguments and any request made while another pairing is in progress. A
        /// connected device goes straight to discovery and pairing, and a disconnected one is
        /// connected first. In any other state the request is recorded and true is returned, and
        /// OnDeviceConnected starts pairing if that device later connects.
        /// </summary>
        public override Boolean PairDevice(IGattDevice device, PairConfiguration configuration)
        {
            Boolean isValidRequest = false;

            if ((device != null) && (configuration != null)
                && ! IsPairingInProgress)
            {
                CurrentPairingDevice = device;
                CurrentPairConfig = configuration;
                IsPairingInProgress = true;

                if (device.State == DeviceState.Connected)
                {
                    StartPairingProcess(device, CurrentPairConfig);
                }
                else if (device.State == DeviceState.Disconnected)
                {
                    StartConnect(device);
                }

                isValidRequest = true;
            }

            return isValidRequest;
        }

        /// <summary>
        /// Returns true only when a source exists and has not been canceled yet; callers use this
        /// to tell whether a connect wait was still pending.
        /// </summary>
        private Boolean CancelConnectToken()
        {
            Boolean isCanceled = false;

            if (cancelTakenSource != null && ! cancelTakenSource.IsCancellationRequested)
            {
                cancelTakenSource.Cancel();
                isCanceled = true;
            }

            return isCanceled;
        }

        /// <summary>
        /// Because the method is async void, the caller learns nothing of the outcome. A timeout is
        /// reported through SendPairFailed, and cancelling the wait throws
        /// OperationCanceledException, which ends the method quietly.
        /// </summary>
        public async void StartConnect(IGattDevice device)
        {
            try
            {
                this.cancelTakenSource = new CancellationTokenSource();
                GattDeviceManager.ConnectToDevice(device);
                await Task.Delay(new TimeSpan(0, 0, 60), cancelTakenSource.Token);
                
                // Only a device still Disconnected after the full 60 seconds counts as a failed
                // attempt.
                if (device.State == DeviceState.Disconnected)
                {
                    DisconnectDevice(device);

                    SendPairFailed(device);
                    
                }               
            }
            catch (OperationCanceledException)
            {
            }
        }

        public override void OnDeviceConnected(object sender, DeviceConnectionEventArgs e)
        {
            if (e.Device != null)
            {
                // While in pairing mode, a connection from any other device is dropped at once.
                if (CurrentPairingDevice != null && e.Device.Identifier == CurrentPairingDevice.Identifier)
                {
                    // Stopping the wait keeps StartConnect from reporting a failure later.
                    CancelConnectToken();
                    StartPairingProcess(CurrentPairingDevice, CurrentPairConfig);
                }
                else
                {
                    DisconnectDevice(e.Device);
                }
            }
        }

        public override void OnDeviceConectFailed(object sender, DeviceConnectionEventArgs e)
        {
            if ((e.Device != null) 
                && (CurrentPairingDevice != null && e.Device.Identifier == CurrentPairingDevice.Identifier))
            {
                CancelConnectToken();
                SendPairFailed(e.Device);
            }
        }

        public override void OnDeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            if ((e.Device != null)
                && (CurrentPairingDevice != null && e.Device.Identifier == CurrentPairingDevice.Identifier))
            {
                // A failure is reported only when the disconnect interrupts a pending connect
                // wait; either way the pairing state is cleared.
                if (CancelConnectToken())
                {
                    SendPairFailed(e.Device);
                }

                ResetPairVariables();
            }
        }

        public override void OnPairComplete(IGattDevice device)
        {
            ResetPairVariables();
        }

        /// <summary>
        /// The failure event, carrying the device, is raised before the pairing state is cleared.
        /// </summary>
        private void SendPairFailed(IGattDevice device)
        {
            if (ParingFailedHandler != null)
            {
                ParingFailedHandler(this, new DevicePairStateEventArgs() { Device = device,
                                        Status = PairStatus.PairingFailed});
            }

            ResetPairVariables();
        }

        private void StartPairingProcess(IGattDevice device, PairConfiguration config)
        {
            if ((device != null) && (config != null))
            {
                // Discovery runs on a background task. The helper is stored before discovery
                // starts so that ResetPairVariables can notify it if the attempt is abandoned
                // meanwhile.
                Task.Factory.StartNew(async () =>
                    {   
                        DiscoverServiceHelper discoveryHelper = 
                            new DiscoverServiceHelper(device);
                        CurrentDiscoveryHelper = discoveryHelper;

                        if (await discoveryHelper.DiscoverServiceAndCharacteristics())
                        {
                            // This call only starts pairing; completion arrives through
                            // OnPairComplete, which clears the state.
                            GattDeviceManager.PairDevice(device, config);
                        }
                        else
                        {
                            SendPairFailed(device);
                        }

                    });
            }
        }
    }
}
