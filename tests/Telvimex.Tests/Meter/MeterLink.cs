using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Android.OS;
using StandIn.Devices;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Gatt.Core;
using Telvimex.BLELib.Profile.Core;
using Xunit;

namespace Telvimex.Tests.Meter
{
    /// <summary>
    /// The meter library joined as the app joins it: the Android GATT implementation (device
    /// manager, time server, persistent store) behind the profile's configuration, and one
    /// CommsManager, talking to simulated meters on the stand-in host's Bluetooth.
    /// </summary>
    sealed class MeterLink : IDisposable
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        readonly RSA key = RSA.Create(1024);
        readonly ConcurrentQueue<DiscoveredDeviceArgs> found = new ConcurrentQueue<DiscoveredDeviceArgs>();
        readonly ConcurrentQueue<PairStatusArgs> pairStatus = new ConcurrentQueue<PairStatusArgs>();
        readonly ConcurrentQueue<Tuple<string, ResponseDataArgs>> data = new ConcurrentQueue<Tuple<string, ResponseDataArgs>>();
        readonly List<SimulatedGlucoseMeter> meters = new List<SimulatedGlucoseMeter>();

        sealed class Configuration : ConfigurationManager
        {
            Configuration(IRSASigner signer)
            {
                GattDeviceManager = DeviceManager.Instance;
                TimeServer = new TimeServer();
                PersistStore = Telvimex.BLELib.Gatt.PersistStore.Instance;
                RSASignProvider = signer;
            }

            public static void Install(IRSASigner signer)
            {
                Instance = new Configuration(signer);
            }
        }

        sealed class Signer : IRSASigner
        {
            readonly RSA key;

            public Signer(RSA key)
            {
                this.key = key;
            }

            public byte[] SignData(byte[] data)
            {
                return key.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        public MeterLink()
        {
            Configuration.Install(new Signer(key));
            Comms = new CommsManager(DeviceManager.Instance);
            Comms.UnPairedDeviceFound += (id, e) => found.Enqueue(e);
            Comms.PairStatusChanged += (id, e) => pairStatus.Enqueue(e);
            Comms.DataReceived += (id, e) => data.Enqueue(Tuple.Create(id, e));
            Comms.Init();
        }

        public CommsManager Comms { get; private set; }

        /// <summary>A meter that knows the app's signing key, as a genuine meter knows the app's.</summary>
        public SimulatedGlucoseMeter NewMeter(string address)
        {
            var meter = new SimulatedGlucoseMeter(address, "meter", 0x21D7)
            {
                VerifySignature = (challenge, signature) => key.VerifyData(challenge, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1),
                SerialNumber = "SN" + address.Replace(":", ""),
            };
            meters.Add(meter);
            return meter;
        }

        /// <summary>Scans in pairing mode until the meter is found, then pairs with it.</summary>
        public PairStatusArgs Pair(SimulatedGlucoseMeter meter)
        {
            Comms.SwitchMode(ManagerMode.Pairing);
            meter.StartPairing();
            WaitFor(() => found.Any(f => f.DeviceIdentifier == meter.Address));
            Assert.True(Comms.PairDevice(meter.Address, new GlucoseMeterPairConfiguration()));
            PairStatusArgs status = null;
            WaitFor(() => (status = pairStatus.FirstOrDefault(p => p.DeviceIdentifier == meter.Address)) != null);
            return status;
        }

        /// <summary>Sends the requests to a connected meter and returns the responses, in order.</summary>
        public IList<BleResponse> Request(string address, params BleRequest[] requests)
        {
            var previous = data.Count;
            Assert.True(Comms.GetData(requests.ToList(), address));
            WaitFor(() => data.Skip(previous).Any(d => d.Item1 == address));
            return data.Skip(previous).First(d => d.Item1 == address).Item2.ResponseList;
        }

        /// <summary>Runs the UI thread's queue (bond broadcasts, scan results) while waiting.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out");
                Looper.MainLooper.Pump();
                Thread.Sleep(20);
            }
        }

        /// <summary>The meters go quiet, so that a bonded one does not reach the phone in the app's tests that follow.</summary>
        public void Dispose()
        {
            meters.ForEach(m => m.Sleep());
            Comms.UnInit();
        }
    }
}
