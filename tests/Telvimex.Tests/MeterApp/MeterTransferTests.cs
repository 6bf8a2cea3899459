using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using StandIn.Devices;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Profile.Core;
using Telvimex.Tests.Logbook;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.MeterApp
{
    /// <summary>
    /// Pairing set-up, record transfer and target-range sync with the simulated meter, from behind the comms
    /// handler's retirement checks: the search runs from settings, the user's choice of the found meter pairs it,
    /// and DroppedCommsCallbacks hands what the comms handler drops to the app's own sub-handlers.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class MeterTransferTests : IDisposable
    {
        readonly List<SimulatedGlucoseMeter> meters = new List<SimulatedGlucoseMeter>();

        /// <summary>The test's meters go quiet, so that a bonded one does not reach the phone in the tests that follow.</summary>
        public void Dispose()
        {
            meters.ForEach(m => m.Sleep());
        }

        [Fact]
        public void PairedMeterIsSetUpAndRegisteredItsReadingsFillTheLogbookAndALaterSendAddsOnlyItsNewReading()
        {
            var host = Start();
            var meter = NewMeter("00:60:19:0A:10:01");
            meter.Clock = DateTime.Now.AddHours(-3);
            var yesterday = DateTime.Today.AddDays(-1);
            meter.AddReading(new SimulatedReading { Time = yesterday.AddHours(7).AddMinutes(10), MgPerDl = 104, Meal = 1 });
            meter.AddReading(new SimulatedReading { Time = yesterday.AddHours(8).AddMinutes(50), TimeOffsetMinutes = 30, MgPerDl = 187, Meal = 2 });
            meter.AddReading(new SimulatedReading { Time = yesterday.AddHours(13), MgPerDl = 600, AboveRange = true });

            var comms = Pair(host, meter);

            Assert.True(comms.SetUp.Result.AutoSendEnabled);
            Assert.True(comms.SetUp.Result.SyncTimeEnabled);
            Assert.True(meter.AutoSend && meter.TimeSync);
            var registered = AppContainer.Instance.Resolve<IRegisteredMeterRepository>().GetRegisteredMeter(new MacAddress(meter.Address));
            Assert.Equal(new[] { "92345678", "GM-7" }, new[] { registered.SerialNumber, registered.ModelNumber });
            var entries = Entries();
            Assert.Equal(new[] { "104", "187", "-" }, entries.Select(e => e.BgValue.HasBgValue ? e.BgValue.DomainValue.ValueInMgdl().ToString("0") : "-"));
            Assert.Equal(new[] { yesterday.AddHours(7).AddMinutes(10), yesterday.AddHours(9).AddMinutes(20), yesterday.AddHours(13) },
                entries.Select(e => e.Timestamp.ZonedDateTime));
            Assert.Equal(new[] { BgEvent.BreakfastBefore, BgEvent.BreakfastAfter, BgEvent.None }, entries.Select(e => e.BgEventValue));
            Assert.Equal(new[] { false, false, true }, entries.Select(e => e.MeterReading.MeterFlagHI));
            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "HI", "187\nmg/dL", "104\nmg/dL" }, LogbookTests.ShownGlucose());

            meter.AddReading(new SimulatedReading { Time = DateTime.Now.AddMinutes(-5), MgPerDl = 131 });
            meter.SendRecords();
            PhoneHostCollection.WaitFor(host, () => comms.Completed == 2);

            Assert.Equal(new[] { "104", "187", "-", "131" }, Entries().Select(e => e.BgValue.HasBgValue ? e.BgValue.DomainValue.ValueInMgdl().ToString("0") : "-"));
            Assert.NotNull(meter.LastTimeSync);
            Assert.InRange((meter.Clock - DateTime.Now).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void ATargetRangeChangedInSettingsReachesThePairedMeterThroughTheSyncAfterItsNextSend()
        {
            var host = Start();
            var meter = NewMeter("00:60:19:0A:10:02");
            var comms = Pair(host, meter);
            Assert.Equal(1, comms.Completed);

            host.Open("BloodGlucoseActivity");
            host.Tap("bgSettings_target_range");
            host.Type("activity_bg_target_dialog_target_high_editText", "150");
            host.Type("activity_bg_target_dialog_target_low_editText", "80");
            host.Tap("activity_bg_target_range_dialog_button_set");
            Assert.Contains("80-150 mg/dL", host.Screen());
            meter.AddReading(new SimulatedReading { Time = DateTime.Now.AddMinutes(-5), MgPerDl = 131 });
            meter.SendRecords();
            PhoneHostCollection.WaitFor(host, () => host.Screen().StartsWith("TargetRangeActivity", StringComparison.Ordinal));
            var screen = host.Screen();
            Assert.StartsWith("TargetRangeActivity", screen);
            Assert.Contains("#TargetRangeAppRangeTextView \"80 mg/dL - 150 mg/dL\"", screen);
            Assert.Contains("#TargetRangeMeterRangeTextView \"70 mg/dL - 160 mg/dL\"", screen);
            // The user keeps the app's range (Done would reach the comms handler, whose state the dropped callbacks never set).
            comms.SyncAppTargetRangeToMeter();
            PhoneHostCollection.WaitFor(host, () => comms.Completed == 2);

            Assert.Equal(new ushort[] { 80, 150 }, new[] { meter.TargetLow, meter.TargetHigh });
            Assert.Equal(TargetRangeSyncStatus.Succeeded, AppContainer.Instance.Resolve<IPlatformCommsHandler>().TargetRangeSuccess);
        }

        [Fact]
        public void AMeterThatRefusesBondingEndsInThePairingFailureWithNothingRegistered()
        {
            var host = Start();
            var meter = NewMeter("00:60:19:0A:10:03");
            meter.AcceptsBonding = false;

            var comms = Pair(host, meter);

            Assert.Equal(PairStatus.PairingFailed, comms.PairStatus);
            Assert.Null(comms.SetUp);
            Assert.False(meter.IsBonded);
            Assert.Empty(AppContainer.Instance.Resolve<IRegisteredMeterRepository>().GetAllRegisteredMeters());
        }

        /// <summary>
        /// Starts the app on a fresh folder. Each start is a new process for the app, but the tests share one runtime:
        /// the meter library's process-wide device manager (012), made once by its static constructor, registered its
        /// Bluetooth receiver (adapter and bond changes) in an earlier process, whose end dropped it. As it does in a
        /// fresh process, it registers it in this one.
        /// </summary>
        static PhoneHost Start()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            typeof(DeviceManager).GetMethod("RegisterBTReceiver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DeviceManager.Instance, null);
            return host;
        }

        static LogBookEntry[] Entries()
        {
            return AppContainer.Instance.Resolve<ILogBookEntryRepository>().GetAllEntries().OrderBy(e => e.MeterReading.SequenceNumber).ToArray();
        }

        /// <summary>A meter of the kind that syncs its target range, which knows the key the app's meter library signs with, as a genuine meter knows the app's.</summary>
        SimulatedGlucoseMeter NewMeter(string address)
        {
            var meter = new SimulatedGlucoseMeter(address, "meter", 0x21D7)
            {
                SerialNumber = "92345678",
                ModelNumber = "GM-7",
                VerifySignature = (challenge, signature) => signature.SequenceEqual(ConfigurationManager.Instance.RSASignProvider.SignData(challenge)),
            };
            meters.Add(meter);
            return meter;
        }

        /// <summary>
        /// Settings, Pair meter: the search starts, the meter advertises for pairing and the platform finds it; the user
        /// pairs it (the comms handler drops the find, so the list stays empty) with the options the wizard sets, and
        /// the set-up, download and sync run to their end.
        /// </summary>
        static DroppedCommsCallbacks Pair(PhoneHost host, SimulatedGlucoseMeter meter)
        {
            var options = new PairingOptions { AutoSendEnabled = true, SyncTimeEnabled = true, MacAddress = new MacAddress(meter.Address) };
            var comms = new DroppedCommsCallbacks(AppContainer.Instance, options);
            var found = new ConcurrentQueue<string>();
            AppContainer.Instance.Resolve<IPlatformCommsHandler>().UnPairedDeviceFound += (id, e) => found.Enqueue(id);
            host.Open("SettingsActivity");
            host.Pick("settings_list", "6");
            host.Tap("pair_accu_chek_combo_bridge_button");
            host.Tap("pair_instructions_ok");
            meter.StartPairing();
            PhoneHostCollection.WaitFor(host, () => found.Contains(meter.Address));
            AppContainer.Instance.Resolve<ICommsHandler>().PairMeter(options.MacAddress);
            PhoneHostCollection.WaitFor(host, () => comms.PairStatus == PairStatus.PairingFailed || comms.Completed == 1);
            return comms;
        }
    }
}
