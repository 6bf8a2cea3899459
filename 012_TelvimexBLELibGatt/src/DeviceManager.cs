/*
 * A process-wide singleton that coordinates BLE scanning, connections and pairing on Android. Init
 * registers a broadcast receiver for adapter-state and bond changes, creates the AndroidScanner
 * and subscribes to its discovery events and to PairingProcess. Discovered devices get the
 * connection-state handler and are republished as DeviceDiscovered. Connecting pauses a running
 * scan, and each connection-state change resumes it with the remembered service UUIDs (or
 * unfiltered), then updates ConnectedDevices and raises the connected, disconnected or failed
 * event. lockObject serializes scan start, stop, pause and resume.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Content;
using Android.App;
using System.Threading.Tasks;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{
  public class DeviceManager: IGattDeviceManager, IDisposable
  {
    /// <summary>
    /// Guards the scan state: serviceUuids, IsScanningPause and scanner start/stop.
    /// </summary>
    object lockObject = new object();
    public static DeviceManager Instance { get; protected set; }

    /// <summary>
    /// Runs on first use of the type, so Init registers the receiver and creates the scanner then;
    /// Application.Context must be available by that point.
    /// </summary>
    static DeviceManager ()
    {
      Instance = new DeviceManager ();
    }

    /// <summary>
    /// Every event starts with an empty delegate, so raising it needs no null check.
    /// </summary>
    public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered = delegate {};
    public event EventHandler<DeviceConnectionEventArgs> DeviceConnected = delegate {};
    public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected = delegate {};
    public event EventHandler<DeviceConnectionEventArgs> DeviceFailedToConnect = delegate {};
    public event EventHandler<DeviceManagerStateChangedEventArgs> DeviceManagerStateChanged = delegate {};
    public event EventHandler<DevicePairStateEventArgs> DevicePairStateChange = delegate {};

    /// <summary>
    /// Keyed by Bluetooth address, which is the same string used as Device.Identifier in the
    /// lookups below.
    /// </summary>
    protected readonly IDictionary<String, Device> knownDevicesList = new Dictionary<String, Device>();
    protected readonly PairingProcess pairingProcess = new PairingProcess();

    internal IScanner CurrentScanner{get; set;}
    protected BroadcastReceiver BReceiver { get; set; } 
    protected internal DeviceManager ()
    {
      Init ();
    }

    /// <summary>
    /// Clears the remembered UUIDs so that a resume after a connection scans unfiltered.
    /// </summary>
    public bool StartScanningForDevices ()
    {
      Log.Debug ("Start Scanning for Devices");
      lock (lockObject) {
        if (serviceUuids != null) {
          serviceUuids.Clear ();
        }
        return CurrentScanner.StartScan (null);
      }
    }

    public bool StartScanningForServices (IList<Guid> serviceUuids)
    {
      Log.Debug ("Start Scanning For Services");
      lock (lockObject) {
        // The list is copied unless it is the stored list itself. ResumeScanning passes
        // this.serviceUuids, and clearing it here would empty the argument. A null argument keeps
        // the stored list and starts an unfiltered scan.
        if (serviceUuids != null && !ReferenceEquals (serviceUuids, this.serviceUuids)) {
          this.serviceUuids.Clear ();
          this.serviceUuids = new List<Guid> (serviceUuids);
        }
      }
      // Runs outside the lock and passes the caller's list, not the stored copy.
      return CurrentScanner.StartScan (serviceUuids);
    }

    public void StopScanningForDevices ()
    {
      lock (lockObject) {
        // Clearing the pause flag keeps a later connection-state change from restarting the scan.
        IsScanningPause = false;
        CurrentScanner.StopScan ();
      }
    }

    /// <summary>
    /// Returns at once; the connection runs on a thread-pool task. Removing the handler before
    /// adding it keeps exactly one subscription per device. Arguments that are not Device are
    /// ignored.
    /// </summary>
    public void ConnectToDevice (IGattDevice device)
    {
      /*
        Run Connection on non async thread as there is an issue with blocking main thread 
        in HomeScreenListViewAdapter.HoldersListenerClass while calling connect in onClickListener for  listview items
       */
      Task.Factory.StartNew(() => {
        Log.Debug("ConnectToDevice -" + device);
        var d = device as Device;
        if (d != null) {
          d.DDeviceConnectionStateChange -= handleDeviceConnectionStateChange;
          d.DDeviceConnectionStateChange += handleDeviceConnectionStateChange;
          PauseScanning();
          d.ConnectDevice (false);
        }
      });
    }

    public void DisconnectDevice (IGattDevice device)
    {
      (device as Device).DisconnectDevice ();
    }

    public bool IsScanning { get { return CurrentScanner.IsScanning;} }
    public IList<IGattDevice> ConnectedDevices { get; protected set;}

    /// <summary>
    /// Invalid when no adapter is found. Any state other than Off, including TurningOn and
    /// TurningOff, reports PoweredOn.
    /// </summary>
    public DeviceManagerState ManagerState {
      get {
        var adapter = GetAdapter ();
        var status = DeviceManagerState.DeviceManagerStateInvalid;
        if (adapter != null) {
          status = (adapter.State == State.Off) ? DeviceManagerState.DeviceManagerStatePoweredOff : DeviceManagerState.DeviceManagerStatePoweredOn;
        }
        return status;
      }
    }

    /// <summary>
    /// A non-Device argument becomes null, so StartPairing returns false.
    /// </summary>
    public bool PairDevice (IGattDevice device, PairConfiguration config)
    {
      return pairingProcess.StartPairing (device as Device, config);
    }

    public bool IsBondedDevice (String identifier)
    {
      BluetoothAdapter adapter = GetAdapter ();
      bool isBonded = false;
      // The address format is checked first, because GetRemoteDevice rejects a malformed address
      // with an exception.
      if (adapter != null && BluetoothAdapter.CheckBluetoothAddress (identifier)) {
        isBonded = adapter.BondedDevices.Contains (adapter.GetRemoteDevice (identifier));
      }
      return isBonded;
    }

    public IList<IGattDevice> GetBondedDevices ()
    {
      Log.Debug ("Getting Bonded Devices");
      var adapter = GetAdapter ();
      var returnList = new List<IGattDevice> ();
      if (adapter != null && adapter.BondedDevices != null) {
        foreach (BluetoothDevice device in adapter.BondedDevices) {
          Device d;
          // Uses the stored instance for a known address; otherwise DeviceFactory supplies one.
          if (!knownDevicesList.TryGetValue (device.Address, out d)) {
            d = DeviceFactory.Instance.GetDevice (device);
          }

          Log.Debug ("bonded device - " + d.Identifier + ", " + d.Name + ", " + Enum.GetName(typeof(DeviceState), d.State));
          returnList.Add (d);
        }
      }
      return returnList;
    }

    #region Private
    /// <summary>
    /// The UUID filter remembered for ResumeScanning; Init sets it to an empty list.
    /// </summary>
    protected IList<Guid> serviceUuids { get; set; }

    /// <summary>
    /// True only while a scan is stopped by a connection attempt and is waiting to be resumed.
    /// </summary>
    protected bool IsScanningPause { get; set; }

    protected void PauseScanning ()
    {
      lock (lockObject) {
        // Pauses only a running scan, so a resume never starts a scan that was not running before.
        if (IsScanning) {
          IsScanningPause = true;
          CurrentScanner.StopScan ();
        }
      }
    }

    protected void ResumeScanning ()
    {
      Log.Debug ("Resume Scanning");
      // C# locks are re-entrant, so StartScanningForServices and StartScanningForDevices can take
      // lockObject again from inside this block.
      lock (lockObject) {
        if (IsScanningPause) {
          IsScanningPause = false;
          if (serviceUuids.Count > 0) {
            StartScanningForServices (serviceUuids);
          } else {
            StartScanningForDevices ();
          }
        }
      }
    }

    protected void handleDeviceConnectionStateChange (object sender, ConnectionStateEventArgs args)
    {
      Log.Debug ("handleDeviceConnectionStateChange");
      // Resumes before the state is inspected, so any connection outcome restarts a paused scan.
      ResumeScanning ();
      if (args != null && args.Device != null) {
        // Connecting followed by Disconnected counts as a failed attempt. It raises only
        // DeviceFailedToConnect and does not remove the device from ConnectedDevices.
        if (args.PreviousState == DeviceState.Connecting && args.Device.State == DeviceState.Disconnected) {
          Log.Debug ("Connection Failed - " + args.Device.Identifier);
          DeviceFailedToConnect (this, args);
        } else if (args.Device.State == DeviceState.Connected) {
          ConnectedDevices.Add (args.Device);
          DeviceConnected (this, args);
        } else if (args.Device.State == DeviceState.Disconnected) {
          ConnectedDevices.Remove (args.Device);
          DeviceDisconnected (this, args);
        }
      }
    }

    void handleDeviceDiscovered (object sender, DeviceDiscoveredEventArgs e)
    {
      Log.Debug ("handleDeviceDiscovered");
      Device d;
      // A known address swaps in the stored Device so subscribers see that instance. A new device
      // gets the connection handler, removed first so it is attached once.
      if (knownDevicesList.TryGetValue (e.Device.Identifier, out d)) {
        e.Device = d;
      } else {
        (e.Device as Device).DDeviceConnectionStateChange -= handleDeviceConnectionStateChange;
        (e.Device as Device).DDeviceConnectionStateChange += handleDeviceConnectionStateChange;
      }
      DeviceDiscovered (this, e);
    }

    /// <summary>
    /// Bonding→Bonded completes pairing, Bonding→None fails it, and Bonded→None forgets the device
    /// and reports it unpaired. Every other transition is ignored.
    /// </summary>
    public void HandleBondStateChange (BluetoothDevice bluetoothDevice, Bond currentState, Bond prevStateState)
    {
      if (prevStateState.Equals (Bond.Bonding) && currentState.Equals (Bond.Bonded)) {
        pairingProcess.OnDevicePairingSuccess (bluetoothDevice.Address);
      } else if (prevStateState.Equals (Bond.Bonding) && currentState.Equals (Bond.None)) {
        pairingProcess.OnDevicePairingFailed (bluetoothDevice.Address);
      } else if (prevStateState.Equals (Bond.Bonded) && currentState.Equals (Bond.None)) {
        knownDevicesList.Remove (bluetoothDevice.Address);
        OnDeviceUnPaired (bluetoothDevice);
      }
    }

    protected void OnDeviceUnPaired (BluetoothDevice device)
    {
      if (device != null) {
        DevicePairStateEventArgs e = new DevicePairStateEventArgs ();
        e.Device = DeviceFactory.Instance.GetDevice (device);
        e.Status = PairStatus.UnPaired;
        DevicePairStateChange (this, e);
      }
    }

    protected void Init ()
    {
      // The receiver is registered before the scanner exists, so an adapter-state change at this
      // point may reach riseDeviceManagerStateChanged before CurrentScanner is set.
      RegisterBTReceiver ();
      CurrentScanner = new AndroidScanner (GetAdapter ());
      CurrentScanner.DeviceDiscovered += handleDeviceDiscovered;
      ConnectedDevices = new List<IGattDevice> ();
      pairingProcess.DevicePairStateChange += OnPairingProcessCompleted;
      serviceUuids = new List<Guid> ();
    }

    void OnPairingProcessCompleted (object sender, DevicePairStateEventArgs e)
    {
      // Forwards with the PairingProcess as sender, not this manager.
      DevicePairStateChange (sender, e);
    }

    void RegisterBTReceiver ()
    {
      // Reuses one receiver instance, so registering again registers the same object.
      if (BReceiver == null) {
        BReceiver = new BluetoothEventReceiver {
          manager = this
        };
      }
      var context = Application.Context;
      var intentFilter = new IntentFilter ();
      intentFilter.AddAction (BluetoothAdapter.ActionStateChanged);
      intentFilter.AddAction (BluetoothDevice.ActionBondStateChanged);
      context.RegisterReceiver (BReceiver, intentFilter);
    }

    void Unint()
    {
      // Unregisters the receiver and detaches the pairing handler; it does not stop scanning.
      if (BReceiver != null) {
        var context = Application.Context;
        context.UnregisterReceiver (BReceiver);
      }
      pairingProcess.DevicePairStateChange -= OnPairingProcessCompleted;
    }

    private static BluetoothAdapter GetAdapter ()
    {
      // Asks the system Bluetooth service for its adapter; the as-cast result is dereferenced
      // directly.
      var manager = Application.Context.GetSystemService (Context.BluetoothService) as BluetoothManager;
      return manager.Adapter;
    }

    protected internal void riseDeviceManagerStateChanged (DeviceManagerStateChangedEventArgs args)
    {
      // When the adapter leaves PoweredOn during a scan, the scan is stopped (the pause flag is
      // cleared too) and DeviceFactory is cleared. The event is raised for every state.
      if (args.State != DeviceManagerState.DeviceManagerStatePoweredOn) {
        if (IsScanning) {
          this.StopScanningForDevices ();
          DeviceFactory.Instance.ClearAll ();
        }
      }
      Log.Debug ("riseDeviceManagerStateChanged : Device manager state change - " + args.State.ToString());
      DeviceManagerStateChanged (this, args);
    }
    #endregion
    /// <summary>
    /// Releases only the registrations made in Init; Instance keeps pointing at this object.
    /// </summary>
    public void Dispose ()
    {
      Log.Debug ("Dispose devicemanager ");
      Unint ();
    }
  }
}
