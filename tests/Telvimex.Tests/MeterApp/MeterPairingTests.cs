using System;
using System.Collections.Concurrent;
using System.Linq;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.MeterApp
{
    [Collection(PhoneHostCollection.Name)]
    public class MeterPairingTests
    {
        /// <summary>
        /// Pairing from settings on the retired app: the permissions are asked, the Bluetooth service starts and
        /// finds the meter that advertises for pairing, but the comms handler drops the find once the app has retired,
        /// so the search lists no meter and ends with the app's "no meter found" prompt.
        /// </summary>
        [Fact]
        public void RetiredAppFindsTheAdvertisingMeterButListsNoneAndOffersToSearchAgain()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var found = new ConcurrentQueue<string>();
            AppContainer.Instance.Resolve<IPlatformCommsHandler>().UnPairedDeviceFound += (id, e) => found.Enqueue(id);

            host.Open("SettingsActivity");
            host.Pick("settings_list", "6");
            host.Tap("pair_accu_chek_combo_bridge_button");
            host.Tap("pair_instructions_ok");
            Assert.StartsWith("MultiButtonSearchingForDevicesActivity", host.Screen());
            host.MeterStartPairing();
            PhoneHostCollection.WaitFor(host, () => found.Contains(host.Meter.Address));

            Assert.Contains(host.Meter.Address, found);
            Assert.Equal(0, ((Android.Views.ViewGroup)host.View("found_devices")).ChildCount);
            PhoneHostCollection.WaitFor(host, () => host.Screen().Contains("Search again"));
            Assert.Contains("Search again", host.Screen());
        }
    }
}
