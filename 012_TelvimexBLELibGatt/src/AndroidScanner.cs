/*
 * Puts Android BLE scanning behind IScanner in two variants. One uses the ScanCallback-based
 * BluetoothLeScanner API and the other uses the adapter-level StartLeScan/ILeScanCallback API.
 * AndroidScanner picks one by the running SDK level when it is built, and forwards calls and event
 * subscriptions to it. Each variant's StartScan stops a running scan, then, if the adapter is on,
 * starts either an unfiltered scan or one filtered by service UUIDs. Each advertisement is mapped
 * to a Device through DeviceFactory, throttled per device, parsed and raised as DeviceDiscovered.
 * Adapter must be set before StartScan or StopScan runs.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Runtime;
using Java.Util;
using Android.Content;
using Android.App;
using Android.OS;
using Telvimex.BLELib.Gatt.Droid;

namespace Telvimex.BLELib.Gatt
{

  public class LollipopScanner: ScanCallback, IScanner
  {
    /// <summary>
    /// Read by StartScan and StopScan without a null check, so it must be assigned first.
    /// </summary>
    public BluetoothAdapter Adapter { get; set; }

    public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

    /// <summary>
    /// Set to true just before the platform StartScan call, because that call reports no result;
    /// StopScan clears it.
    /// </summary>
    public bool IsScanning { get; set; }

    #region ScanCallback Implementation

    public bool StartScan(IList<Guid> uuids)
    {
      Log.Debug(" Scanning Starting " + string.Join(", ", (uuids ?? new List<Guid>()).Select(guid => guid.ToString()) ));

      // A second StartScan replaces the running scan instead of adding another one.
      if (IsScanning) {
        Log.Debug("Stopping an active Scan");
        StopScan ();
      }

      // If the adapter is not on, nothing starts and the current IsScanning is returned. StopScan
      // leaves that value unchanged while the adapter is off.
      if (Adapter.State == State.On) {
        // A null or empty list gives an unfiltered scan; both cases take this branch.
        if (uuids == null || uuids.Count == 0) {
          Log.Debug("LE Scan for new options");
          IsScanning = true;
          Adapter.BluetoothLeScanner.StartScan (this);
        } else {
          Log.Debug("Scanning for known services");
          
          // Builds one ScanFilter per UUID, each matching on that service UUID.
          var serviceFilters = new List<ScanFilter>();
          foreach (var uuid in uuids)
          {
            // Guid.ToString gives the hyphenated 8-4-4-4-12 hex form that Java's UUID.FromString
            // parses.
            using (var builder = new ScanFilter.Builder())
              serviceFilters.Add(builder.SetServiceUuid(new Android.OS.ParcelUuid(Java.Util.UUID.FromString(uuid.ToString()))).Build());
          }

          //sytem locks at this point because of
          //java.lang.UnsupportedOperationException: Bluetooth GATT Scanning feature must be configured for multiple ScanFilters!
          // So we need to create service uuid  filer or we need to check if filter are there and prevent callback
          using (var settings = new ScanSettings.Builder() )
          {
            // The filtered scan runs in Balanced mode, while the unfiltered scan at the earlier
            // call uses the platform default settings.
            var scanSettings = settings.SetScanMode(ScanMode.Balanced).Build();
            IsScanning = true;
            Adapter.BluetoothLeScanner.StartScan(serviceFilters.ToArray(), scanSettings, this);
          }
          Log.Debug (String.Format("isScanning {0}", IsScanning));
        }
      }
      return IsScanning;
    }

    /// <summary>
    /// Stops only while the adapter is on; otherwise IsScanning keeps its value.
    /// </summary>
    public void StopScan()
    {
      Log.Debug ("StopScan");
      if (Adapter.State == State.On)
      {
        Adapter.BluetoothLeScanner.StopScan(this);
        IsScanning = false;
      }
    }

    #endregion

    public void RiseDeviceDiscoveredEvent(object sender, DeviceDiscoveredEventArgs args) {
      DeviceDiscovered (sender, args);
    }

    #region ScanCallback overrides

    /// <summary>
    /// Only logs, so IsScanning is not reset when the platform reports a failure.
    /// </summary>
    public override void OnScanFailed([GeneratedEnum] ScanFailure errorCode)
    {
      Log.Debug("OnScanFailed");
    }

    public override void OnBatchScanResults(IList<ScanResult> results)
    {
      Log.Debug("OnBatchScanResult");
    }


    public override void OnScanResult([GeneratedEnum] ScanCallbackType callbackType, ScanResult result)
    {
      // The throttle timestamps are read from and written to the Device that DeviceFactory returns
      // for this native device.
      Device d = DeviceFactory.Instance.GetDevice(result.Device);

      // Fix for Droid
      // Multi Connection not stopping
      //DevKit not available after disconnect

      if (Math.Abs((DateTime.UtcNow - d.LastDiscoveredSent).TotalMilliseconds) >= 2000)
      {
        // Results within 1 second after the device's last disconnect are dropped. Together with
        // the 2000 ms gate, a report sent at t=0 blocks a result at t=1.5 s and lets one at t=2.1
        // s through.
        if (DateTime.UtcNow > d.LastDisconnected.Add(TimeSpan.FromSeconds(1)))
        {
          
          // Parsing happens only after both gates, so dropped results are never parsed.
          var scanRecord = ScanRecordParser.ParseFromBytes(result.ScanRecord.GetBytes());

          // Stamped before the event is raised, so the next report for this device is measured
          // from now.
          d.LastDiscoveredSent = DateTime.UtcNow;

          RiseDeviceDiscoveredEvent(this, new DeviceDiscoveredEventArgs() { Device = d, Record = scanRecord });
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// Same contract as LollipopScanner, built on the adapter-level LE scan callback for older SDK
  /// levels.
  /// </summary>
  public class KitKatScanner: Java.Lang.Object, IScanner, BluetoothAdapter.ILeScanCallback
  {
    public BluetoothAdapter Adapter { get; set;}

    public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;

    public bool IsScanning { get; set; }

    #region  ILeScanCallback implementation
    /// <summary>
    /// Applies the same 2000 ms per-device throttle and the same 1-second post-disconnect gate as
    /// OnScanResult.
    /// </summary>
    public void OnLeScan(BluetoothDevice bleDevice, int rssi, byte[] scanRecord)
    {
      Log.Debug ("Adapter.LeScanCallback: " + bleDevice.Name);

      Device d = DeviceFactory.Instance.GetDevice (bleDevice);

      if (Math.Abs ((DateTime.UtcNow - d.LastDiscoveredSent).TotalMilliseconds) >= 2000) {
        if ((DateTime.UtcNow > d.LastDisconnected.Add (TimeSpan.FromSeconds (1)))) {
          ScanRecord record = ScanRecordParser.ParseFromBytes (scanRecord);
    
          d.LastDiscoveredSent = DateTime.UtcNow;
    
          RiseDeviceDiscoveredEvent (this, new DeviceDiscoveredEventArgs () { Device = d, Record = record });
        }
      }
    }
    #endregion

    #region IScanner implementation

    public bool StartScan(IList<Guid> uuids)
    {
      Log.Debug(" Scanning Starting " + string.Join(", ", (uuids ?? new List<Guid>()).Select(guid => guid.ToString()) ));

      if (IsScanning) {
        Log.Debug("Stopping an active Scan");
        StopScan ();
      }

      if (Adapter.State == State.On) {
        if (uuids == null || uuids.Count == 0) {
          Log.Debug("LE Scan for new options");
          // Unlike the Lollipop variant, IsScanning takes the boolean result of StartLeScan.
          IsScanning = Adapter.StartLeScan(this);
        } else {
          Log.Debug("Scanning for known services");

          // Lazy projection of each Guid to a Java UUID; ToArray on the next line runs it.
          var serviceFilters = uuids.Select (u => UUID.FromString (u.ToString()));
          IsScanning = Adapter.StartLeScan(serviceFilters.ToArray(),this);

          Log.Debug (String.Format("isScanning {0}", IsScanning));
        }
      }
      return IsScanning;
    }
    public void StopScan()
    {
      Log.Debug ("StopScan");
      if (Adapter.State == State.On)
      {
        Adapter.StopLeScan(this);
        IsScanning = false;
      }
    }

    public void RiseDeviceDiscoveredEvent(object sender, DeviceDiscoveredEventArgs args) {
      DeviceDiscovered (sender, args);
    }
 
    #endregion
  }

  /// <summary>
  /// Facade that owns one platform-specific scanner and passes every IScanner member through to it.
  /// </summary>
  public class AndroidScanner : IScanner
  {
    IScanner Scanner{ get; set;}
    public BluetoothAdapter Adapter{ get; set;}

    public AndroidScanner(BluetoothAdapter adapter) 
    {
      Adapter = adapter;
      // SDK Lollipop and above use the ScanCallback API; earlier levels fall back to
      // KitKatScanner.
      if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Lollipop) {
        Scanner = new LollipopScanner(){
          Adapter = Adapter
        };
      } else {
        Scanner = new KitKatScanner () {
          Adapter = Adapter
        };
      }
    }

    /// <summary>
    /// Handlers attach directly to the inner scanner's event, so the inner scanner is the sender.
    /// </summary>
    public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered {
      add {
        Scanner.DeviceDiscovered += value;
      }
      remove {
        Scanner.DeviceDiscovered -= value;
      }
    }

    public bool IsScanning { 
      get { 
        return Scanner.IsScanning;
      } 
    }

    public bool StartScan(IList<Guid> uuids) {
      return Scanner.StartScan (uuids);
    }

    public void StopScan() {
      Scanner.StopScan ();
    }
  }
}
