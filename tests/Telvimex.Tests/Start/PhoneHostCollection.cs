using System;
using System.IO;
using StandIn.Launcher;
using Xunit;

namespace Telvimex.Tests.Start
{
    /// <summary>
    /// Tests that start the app on the launcher's host. The host is one phone per process (main looper, Bluetooth
    /// adapter, the app's container), so these run one at a time and apart from the other tests.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class PhoneHostCollection
    {
        public const string Name = "Phone host";

        /// <summary>Starts the app on a fresh data folder (which the caller may fill first).</summary>
        public static PhoneHost StartOn(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            var host = PhoneHost.Start(dataFolder);
            host.Wait(TimeSpan.FromSeconds(1));
            return host;
        }

        /// <summary>Lets the app work until the condition holds or the time is up (work off the UI thread: a page, a server, a meter).</summary>
        public static void WaitFor(PhoneHost host, Func<bool> condition, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                host.Wait(TimeSpan.FromMilliseconds(200));
            }
        }

        public static string FreshFolder()
        {
            return Path.Combine(Path.GetTempPath(), "telvimex-host-" + Guid.NewGuid().ToString("N"));
        }
    }
}
