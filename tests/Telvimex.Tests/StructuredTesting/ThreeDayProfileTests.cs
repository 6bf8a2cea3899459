/*
 * Checks the three-day profile on a started phone host, from scheduling and its alarms through
 * completion, deferral and extension after a missed day. Most tests build the profile directly:
 * StartTest saves a scheduled profile whose first breakfast has already passed, with its
 * reminders, and opening the list screen starts it; AddReadings then fills a day's logbook slots.
 * ActiveStructuredTestExecutor.Execute is run to make the app act on the active test's state, and
 * the host is pumped before the screen it leads to is read. Services come from the app container
 * at the moment of use, so each test sees the app it just started.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Autofac;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Reminders;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.StructuredTesting
{
    /// <summary>
    /// The three-day profile, its screens opened directly behind the splash (the start-up integrity check holds it).
    /// Readings that add entry would give (it sends a retired app home) go in through the app's own repositories.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class ThreeDayProfileTests
    {
        /// <summary>
        /// Resolves from AppContainer.Instance on each call, so it always reaches the container of
        /// the host most recently started.
        /// </summary>
        static T App<T>()
        {
            return AppContainer.Instance.Resolve<T>();
        }

        [Fact]
        public void ScheduleFromItsScreensForTomorrowUntilTheRetiredAppDumpsItAsItsAlarmsFire()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("three_day_schedule_test_button");
            host.Tap("done_button");

            // Tomorrow's date in the list's format, which the scheduled profile is expected to
            // show.
            var tomorrow = UIDateTimeFormatter.DateTimeWrapperToDateString(DateTimeWrapper.Now.Date.AddDays(1));
            var screen = host.Screen();
            Assert.StartsWith("TestContainerActivity", screen);
            Assert.Contains("Scheduled", screen);
            Assert.Contains(tomorrow, screen);
            // With a profile scheduled, the list no longer offers the button to schedule another.
            Assert.DoesNotContain("three_day_schedule_test_button", screen);
            Assert.Equal(StructuredTestStatus.SCHEDULED, App<IStructuredTestRepository>().GetScheduledThreeDayTest().GetStatus());
            Assert.NotEmpty(host.ScheduledAlarms);

            // its warning alarm (due already: a day before the start date) reaches the alarm receiver, which first dumps a
            // retired app's structured tests (RetirementManager.DumpPostRetirementData): the profile is gone, no warning is
            // shown and its reminder's alarm is cancelled
            host.FireDueAlarms(TimeSpan.Zero);
            Assert.Null(App<IStructuredTestRepository>().GetScheduledThreeDayTest());
            Assert.Empty(host.Notifications);
            Assert.Empty(host.ScheduledAlarms);
        }

        [Fact]
        public void TheRangesDialogHeadsItsPreMealAndPostMealLimitsApart()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("ThreeDayBgRangesActivity");
            // The dialog labels its two limits separately.
            Assert.Equal("Before meal", host.View("preMealLabel").HostText);
            Assert.Equal("After meal", host.View("postMealLabel").HostText);
        }

        [Fact]
        public void AStartDateInThePastIsRefused()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("ScheduleThreeDayProfileActivity");
            host.Tap("schedule_test_startdate_item");
            // The first argument is the picker's current text, tomorrow, the date the dialog opens
            // on; yesterday is picked in its place.
            host.Pick(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            host.Tap("OK");
            host.Tap("done_button");

            // The refusal message mentions the past and nothing is saved as scheduled.
            Assert.Contains("past", host.Screen());
            Assert.Null(App<IStructuredTestRepository>().GetScheduledThreeDayTest());
        }

        /// <summary>A test scheduled to start (at breakfast on its first day) in the past, which the list screen starts as it starts any due test.</summary>
        static ThreeDayTest StartTest(PhoneHost host, DateTimeWrapper firstBreakfast)
        {
            // Starts on the date of firstBreakfast, with breakfast at its hour and minute, lunch
            // 12:00, dinner 19:00, bedtime 22:00, and all reminders on.
            var test = new ThreeDayTest(firstBreakfast.Date, UIDateTimeFormatter.DateTimeWrapperToDateString(firstBreakfast),
                new Time(firstBreakfast.HourOfDay, firstBreakfast.Minute), new Time(12, 0), new Time(19, 0), new Time(22, 0), StructuredTestReminderType.All, StructuredTestStatus.SCHEDULED);
            App<IStructuredTestRepository>().SaveStructuredTest(test);
            // its reminders, as scheduling saves them
            App<IStructuredTestReminderRepository>().SaveForTest(new StructuredTestReminderFactory(
                App<IUserSettings>().ThreeDayToneUri, App<IUserSettings>().ThreeDayVibrateEnabled, App<IUserSettings>().ThreeDaySnoozeEnabled, string.Empty).RemindersFor(test));
            host.Open("TestContainerActivity");
            // Returns the test as the repository now holds it after the list screen started it,
            // not the object built above.
            return App<IStructuredTestRepository>().GetActiveThreeDayTest();
        }

        static void AddReadings(Day day, params decimal[] mgdl)
        {
            // Slots are filled in this order, so more than five values would index past the array.
            var events = new[] { BgEvent.BreakfastBefore, BgEvent.BreakfastAfter, BgEvent.LunchBefore, BgEvent.LunchAfter, BgEvent.Bedtime };
            for (var i = 0; i < mgdl.Length; i++)
            {
                App<ILogBookEntryRepository>().Save(new LogBookEntry(App<IUserSettings>())
                {
                    Timestamp = day.GetDate().Add(TimeSpan.FromHours(2 * i)),
                    BgValue = { DomainValue = new Bg(mgdl[i], BloodGlucoseUnit.Mgdl) },
                    BgEventValue = events[i],
                    StructuredTestType = StructuredTestType.ThreeDay,
                    DayId = day.GetId(),
                });
            }
        }

        [Fact]
        public void ReadingsOnEveryDayCompleteTheProfileWithItsStatisticsAndTheReportIsShared()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // First breakfast five days ago at 7:00, so all three days are over when Execute runs.
            var test = StartTest(host, DateTimeWrapper.Now.Date.AddDays(-5).Add(new Time(7, 0)));
            foreach (var day in test.GetDays())
            {
                AddReadings(day, 100, 160, 100, 160, 120);
            }
            // With every day filled, Execute completes the profile and its completion message is
            // shown.
            App<ActiveStructuredTestExecutor>().Execute();
            Assert.Contains("3-day profile completed", host.Screen());

            host.Back();
            host.Open("TestContainerActivity");
            host.Tap("historical_test_text");
            // the graph tab's page asks the bridge for the days' readings
            host.Wait(TimeSpan.FromSeconds(1));
            var graph = (Android.Webkit.WebView)host.View("details_graph_container");
            // The graph page was handed a plotThreeDayData call carrying at least one 160 reading.
            Assert.Contains(graph.EvaluatedScripts, script => script.StartsWith("plotThreeDayData(") && script.Contains("bg: 160"));
            host.Tap("Statistics");
            var screen = host.Screen();
            // 15 readings averaging 128 mg/dL, 100 before meals and 147 after (bedtime counts as after)
            Assert.Contains("#AvgBgDigits \"128", screen);
            Assert.Contains("#BgBeforeTextView \"100\"", screen);
            Assert.Contains("#BgAfterTextView \"147\"", screen);
            // Fifteen readings over three days give 5.0 tests per day.
            Assert.Contains("#TestsPerDay \"5.0\"", screen);

            var settings = App<IUserSettings>();
            settings.FirstName = "Ann";
            settings.LastName = "Lee";
            settings.DateOfBirth = DateTimeWrapper.Now.Date.AddMonths(-480);
            host.Tap("Share");
            host.Tap("threedaytestreport_sendbtn");
            // the report page tells the app when it is drawn, from the page's bridge thread
            PhoneHostCollection.WaitFor(host, () => ActivityStack.ExternalIntents.Any());
            var email = ActivityStack.ExternalIntents.Last();
            // The report leaves the app as a send intent with the file attached.
            Assert.Equal(Intent.ActionSend, email.Action);
            var report = File.ReadAllText(((Android.Net.Uri)email.GetParcelableExtra(Intent.ExtraStream)).Path);
            Assert.Contains("Ann", report);
            Assert.Contains("<td>160</td>", report);
            // The report text keeps no @@BG-DAY token.
            Assert.DoesNotContain("@@BG-DAY", report);
        }

        [Fact]
        public void AProfileDueWhileTestingInPairsRunsIsDeferredADay()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("btn_tipStartNewTest");
            host.Tap("done_button");
            // Five minutes ago, so the profile is already due while the pair test runs.
            var start = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(5));
            App<IStructuredTestRepository>().SaveStructuredTest(new ThreeDayTest(start, UIDateTimeFormatter.DateTimeWrapperToDateString(start),
                new Time(7, 0), new Time(12, 0), new Time(19, 0), new Time(22, 0), StructuredTestReminderType.All, StructuredTestStatus.SCHEDULED));

            App<ActiveStructuredTestExecutor>().Execute();
            host.Pump();
            // The defer screen comes up instead of starting the profile.
            Assert.StartsWith("ThreeDayDeferActivity", host.Screen());
            host.Tap("btn_threedayDeferThreedayDialog");

            var deferred = App<IStructuredTestRepository>().GetScheduledThreeDayTest();
            // Compared in milliseconds: the start moves exactly 24 hours on.
            Assert.Equal(start.Add(TimeSpan.FromDays(1)).TimeInMillisSinceJan1970, deferred.GetStartDate().TimeInMillisSinceJan1970);
            // The pair test stays active.
            Assert.NotNull(App<IStructuredTestRepository>().GetActiveTestingInPairsTest());
        }

        [Fact]
        public void AMissedDayOffersToExtendAndDecliningStopsTheProfile()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // First breakfast two days ago at 7:00 with no readings, so Execute finds a missed day
            // and offers to extend.
            var test = StartTest(host, DateTimeWrapper.Now.Date.AddDays(-2).Add(new Time(7, 0)));
            App<ActiveStructuredTestExecutor>().Execute();
            host.Pump();
            Assert.StartsWith("ThreeDayExtendActivity", host.Screen());

            host.Tap("btn_threedayExtendDialogNo");
            var screen = host.Screen();
            // Declining shows why the profile stops, and it leaves the active slot for history.
            Assert.StartsWith("ThreeDayExtendDeclineActivity", screen);
            Assert.Contains("cannot be completed", screen);
            Assert.Null(App<IStructuredTestRepository>().GetActiveThreeDayTest());
            Assert.Single(App<IStructuredTestRepository>().GetHistoricalTests(StructuredTestType.ThreeDay));
        }

        [Fact]
        public void ExtendingMovesTheMissedDayOnAndKeepsTheLaterReadings()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // day 1 began 23 hours ago and is locked (after 22 hours) without its readings; day 2 begins in an hour
            var test = StartTest(host, DateTimeWrapper.Now.Subtract(TimeSpan.FromHours(23)));
            // Two readings on day 2, which the extension must carry onto day 1.
            AddReadings(test.GetDay(2), 100, 160);
            App<ActiveStructuredTestExecutor>().Execute();
            host.Pump();
            host.Tap("btn_threedayExtendDialogYes");

            var extended = App<IStructuredTestRepository>().GetActiveThreeDayTest();
            Assert.NotNull(extended);
            // day 1 takes day 2's date and readings, and each later day moves on a day
            Assert.Equal(test.GetDay(2).GetDate(), extended.GetDay(1).GetDate());
            // Both day-2 readings now belong to the new day 1.
            Assert.Equal(2, extended.GetDay(1).GetEntries().Count());
            Assert.Equal(test.GetDay(3).GetDate(), extended.GetDay(2).GetDate());
            // The moved day is open again for readings.
            Assert.False(extended.GetDay(1).IsLocked());
        }

        [Fact]
        public void ExtendingAMissedFirstDayMovesTheThirdDaysReadingsToTheSecondDay()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var test = StartTest(host, DateTimeWrapper.Now.Subtract(TimeSpan.FromHours(23)));
            // One reading on day 3; after extending it should sit on day 2.
            AddReadings(test.GetDay(3), 120);
            App<ActiveStructuredTestExecutor>().Execute();
            host.Pump();
            host.Tap("btn_threedayExtendDialogYes");

            var extended = App<IStructuredTestRepository>().GetActiveThreeDayTest();
            Assert.Single(extended.GetDay(2).GetEntries());
            // Nothing is left behind on the day that moved on.
            Assert.Empty(extended.GetDay(3).GetEntries());
        }
    }
}
