/*
 * Tracks one bond request at a time. StartPairing asks the platform to bond a connected device and
 * remembers that device. The success and failure callbacks raise DevicePairStateChange only when
 * the address matches it, and they always clear the in-progress flag.
 */
using System;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
  public class PairingProcess
  {
    protected Device PairingDevice{ get; set;}
    protected bool isPairingInProgress;

    public event EventHandler<DevicePairStateEventArgs> DevicePairStateChange = delegate {};

    /// <summary>
    /// Returns the result of CreateBond. It returns false when the device is null, not connected,
    /// has no native device, or another pairing is running. The configuration is only logged.
    /// </summary>
    public bool StartPairing (Device device, PairConfiguration PairConfiguration)
    {
      Log.Debug ("StartPairing - pairing configuration is not required for android " + PairConfiguration);
      bool returnStatus = false;

      if (device != null && device.State == DeviceState.Connected && 
        device.NativeDevice != null && !isPairingInProgress) {
        //directly tie into user bond request
        returnStatus = isPairingInProgress = device.NativeDevice.Device.CreateBond ();
        if (isPairingInProgress) {
          PairingDevice = device;
        }
      }
      return returnStatus;
    }

    protected internal void OnDevicePairingSuccess(string deviceIdentifier)
    {
      // A callback for a different address raises nothing but still ends the pairing, so a new
      // StartPairing becomes possible. PairingDevice is not cleared.
      if (PairingDevice != null && deviceIdentifier.Equals (PairingDevice.Identifier)) {
        DevicePairStateEventArgs e = new DevicePairStateEventArgs ();
        e.Device = PairingDevice;
        e.Status = PairStatus.Paired;
        DevicePairStateChange (this, e);
      }
      isPairingInProgress = false;
    }

    /// <summary>
    /// Mirrors OnDevicePairingSuccess with PairingFailed, and also clears the flag for any address.
    /// </summary>
    protected internal void OnDevicePairingFailed(string deviceIdentifier)
    {
      if (PairingDevice != null && deviceIdentifier.Equals (PairingDevice.Identifier)) {
        DevicePairStateEventArgs e = new DevicePairStateEventArgs ();
        e.Device = PairingDevice;
        e.Status = PairStatus.PairingFailed;
        DevicePairStateChange (this, e);
      }
      isPairingInProgress = false;
    }
  }
}
