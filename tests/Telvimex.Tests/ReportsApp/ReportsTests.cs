/*
 * Drives the trend reports screens on the phone host over readings saved straight into the app's
 * logbook repository. StartWithTwoWeeksOfReadings is shared with the settings tests.
 * ChooseCustomRange enters a range through the navigation picker and the custom range screen's
 * date pickers. One test follows a valid three-day range through the statistics, table, graph and
 * shared report; the other gives an end before its start and stays on the range screen.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using Autofac;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.ReportsApp
{
    /// <summary>
    /// The trend reports opened behind the splash (the start-up checks hold the start), over readings of two weeks
    /// put in through the app's own logbook repository.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class ReportsTests
    {
        /// <summary>
        /// Computed once when the class is first used; every reading sits at 9:00 of its day, so
        /// whole-day offsets land on calendar days.
        /// </summary>
        static readonly DateTimeWrapper Today = DateTimeWrapper.Now.Date.Mutate(hour: 9, minute: 0, second: 0, millisecond: 0);

        /// <summary>Starts the app with readings 13 and 10 days ago and, in the last three days, a hypo, two in range and one above (targets 70-160 mg/dL, hypo 70).</summary>
        internal static PhoneHost StartWithTwoWeeksOfReadings()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            var repository = AppContainer.Instance.Resolve<ILogBookEntryRepository>();
            foreach (var (daysAgo, mgdl) in new[] { (13, 300m), (10, 250m), (2, 60m), (2, 100m), (1, 120m), (1, 200m) })
            {
                repository.Save(new LogBookEntry(settings) { Timestamp = Today.Subtract(TimeSpan.FromDays(daysAgo)), BgValue = { DomainValue = new Bg(mgdl, BloodGlucoseUnit.Mgdl) } });
            }
            return host;
        }

        static string DateShownBy<TPicker>() where TPicker : Android.Views.View
        {
            // Returns the text the last visible picker of that type shows, which is what Pick uses
            // to address it.
            return HostScreen.VisibleViews().OfType<TPicker>().Last().HostText;
        }

        static void ChooseCustomRange(PhoneHost host, int startDaysAgo, int endDaysAgo)
        {
            // Index 3 of the navigation picker leads to the custom range screen, whose start and
            // end pickers are then set by day offsets from today.
            host.Pick("navigation", "3");
            host.Pick("dpcTrendsStartDate", DateTime.Today.AddDays(-startDaysAgo).ToString("yyyy-MM-dd"));
            host.Pick("dpcTrendsEndDate", DateTime.Today.AddDays(-endDaysAgo).ToString("yyyy-MM-dd"));
            host.Tap("dpcDone");
        }

        [Fact]
        public void StatisticsTableAndSharedReportHoldTheReadingsOfTheChosenRange()
        {
            var host = StartWithTwoWeeksOfReadings();
            host.Open("PersonalInfoActivity");
            // The name and birth date entered here are what the shared report is later checked
            // for; Button1 confirms each dialog.
            foreach (var (item, text) in new[] { ("fragment_peronalinfo_firstname_top", "Ann"), ("fragment_peronalinfo_lastname_top", "Berg") })
            {
                host.Tap(item);
                host.Type("EditText", text);
                host.Tap("android:Button1");
            }
            host.Tap("fragment_peronalinfo_birthdate_top");
            host.Pick(DateShownBy<DatePicker>(), "1980-05-04");
            host.Tap("android:Button1");
            host.Back();

            host.Open("BgTrendReportsActivity");
            // Three days ago through today holds the 60, 100, 120 and 200 readings; staying on the
            // reports screen shows the range was accepted.
            ChooseCustomRange(host, 3, 0);
            Assert.StartsWith("BgTrendReportsActivity", host.Screen());

            host.Tap("Statistics");
            var screen = host.Screen();
            // \W* lets any spacing or punctuation stand between the bucket name and its test
            // count.
            Assert.Matches("#BUCKET_HEADER \"Overall\\W*4 tests\"", screen);
            Assert.Contains("#AVG_BG_DIGITS \"120\\nmg/dL\"", screen);
            Assert.Contains("#HYPOCOUNT \"1\"", screen);
            // With targets 70-160, 100 and 120 are in range, so 2 of 4 gives 50%; 200 is the one
            // reading above.
            Assert.Contains("#INRANGECOUNT \"2\"", screen);
            Assert.Contains("#INRANGEPERCENTAGE \"50%\"", screen);
            Assert.Contains("#ABOVECOUNT \"1\"", screen);

            host.Tap("Table");
            screen = host.Screen();
            foreach (var shown in new[] { "60", "100", "120", "200" })
            {
                Assert.Contains("\"" + shown + "\"", screen);
            }
            // The readings from 13 and 10 days ago lie outside the chosen range.
            Assert.DoesNotContain("\"300\"", screen);
            Assert.DoesNotContain("\"250\"", screen);

            // A tap on a reading in the chart: the page calls the graph's bridge with the entry's id.
            host.Tap("Graph");
            // Single fails unless exactly one saved reading is 200 mg/dL; its Id is what the chart
            // page passes to the bridge.
            var reading = AppContainer.Instance.Resolve<ILogBookEntryRepository>().GetAllEntries().Single(e => e.BgValue.DomainValue.ValueInMgdl() == 200m);
            ((Android.Webkit.WebView)host.View("bg_trend_graph")).CallJavascriptInterface("Android", "onPointSelected", reading.Id);
            // Runs the work the bridge call left pending before the screen is read.
            host.Pump();
            Assert.Contains("#bgTrendPointPopup \"Blood glucose: 200 mg/dL\"", host.Screen());
            host.Back();

            host.Tap("Share");
            host.Tap("buttonSend");
            // Polls for up to 30 seconds, because the report is built and sent off the UI thread.
            PhoneHostCollection.WaitFor(host, () => ActivityStack.ExternalIntents.Any());
            var email = ActivityStack.ExternalIntents.Last();
            Assert.Equal(Intent.ActionSend, email.Action);
            // The send intent's stream extra is a file Uri, and the file at its path is read as
            // the report's text.
            var report = File.ReadAllText(((Android.Net.Uri)email.GetParcelableExtra(Intent.ExtraStream)).Path);
            Assert.Contains("Ann", report);
            Assert.Contains("Berg", report);
            // 4 is the test count and 120 the average of the chosen range.
            Assert.Matches(@"<td>4</td>", report);
            Assert.Contains("<td>120</td>", report);
        }

        [Fact]
        public void ACustomRangeEndingBeforeItsStartIsRefusedWithItsMessage()
        {
            var host = StartWithTwoWeeksOfReadings();
            host.Open("BgTrendReportsActivity");

            // An end five days back is before a start two days back, so the range screen keeps the
            // user there with the error.
            ChooseCustomRange(host, 2, 5);

            var screen = host.Screen();
            Assert.StartsWith("BgTrendCustomDateRangeActivity", screen);
            Assert.Contains(ErrorResources.ErrorBgTrendEndBeforeStart, screen);
        }
    }
}
