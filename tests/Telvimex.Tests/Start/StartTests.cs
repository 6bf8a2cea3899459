using System;
using Android.App;
using Xunit;

namespace Telvimex.Tests.Start
{
    [Collection(PhoneHostCollection.Name)]
    public class StartTests
    {
        /// <summary>
        /// The calculators' libraries here are stand-ins, so the start-up integrity check fails on them and the splash
        /// stays with its message; and the app is past its retirement date, so a screen opened behind the splash shows
        /// the retirement notice and nothing past it.
        /// </summary>
        [Fact]
        public void StartStopsAtTheIntegrityCheckAndTheRetiredAppOffersOnlyItsNotice()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Wait(TimeSpan.FromSeconds(2));

            var screen = host.Screen();
            Assert.StartsWith("SplashActivity", screen);
            Assert.Contains("failed its start-up safety checks", screen);

            host.Open("HomeActivity");
            screen = host.Screen();
            Assert.StartsWith("RetirementActivity", screen);
            Assert.Contains("This app is being retired", screen);

            host.Back();
            Assert.DoesNotContain("HomeActivity", host.Screen().Split('\n')[0]);
        }
    }
}
