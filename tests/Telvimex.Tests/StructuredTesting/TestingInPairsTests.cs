/*
 * Drives the testing-in-pairs screens on a started phone host and checks what they show and store.
 * Each test starts the app on its own fresh data folder, starts a pair test through the list and
 * schedule screens, then reaches into the app container to add readings or read the saved test
 * back. Readings saved straight to the logbook repository reach the report screen only once it is
 * opened again, so the tests go back and reopen the list before reading the screen dump. The
 * sharing test waits for the report's send intent and reads the attached file.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Autofac;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.StructuredTesting
{
    /// <summary>
    /// Testing in pairs, its screens opened directly behind the splash; the pair's readings go in through the app's own
    /// repository, as add entry sends a retired app home.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class TestingInPairsTests
    {
        /// <summary>
        /// The pair is 110 mg/dL before breakfast and 185 after, so its difference is 185 − 110 =
        /// 75.
        /// </summary>
        [Fact]
        public void APairBeforeAndAfterAMealShowsItsDifferenceInTheReportAndTheSharedReport()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("btn_tipStartNewTest");
            host.Tap("done_button");
            // it starts at once and the list shows it in progress since today
            Assert.Contains("#tipActiveTestItemStartDate \"" + UIDateTimeFormatter.DateTimeWrapperToDateString(DateTimeWrapper.Now) + "\"", host.Screen());

            var test = AppContainer.Instance.Resolve<IStructuredTestRepository>().GetActiveTestingInPairsTest();
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            // The before reading is three hours ago and the after reading two hours later, so both
            // lie in the past; each carries the first event pair's id as DayId, which ties it to
            // that pair.
            var before = DateTimeWrapper.Now.Subtract(TimeSpan.FromHours(3));
            foreach (var (time, mgdl, bgEvent) in new[] { (before, 110m, BgEvent.BreakfastBefore), (before.Add(TimeSpan.FromHours(2)), 185m, BgEvent.BreakfastAfter) })
            {
                AppContainer.Instance.Resolve<ILogBookEntryRepository>().Save(new LogBookEntry(settings)
                {
                    Timestamp = time,
                    BgValue = { DomainValue = new Bg(mgdl, BloodGlucoseUnit.Mgdl) },
                    BgEventValue = bgEvent,
                    StructuredTestType = StructuredTestType.TestingInPairs,
                    DayId = test.GetEventPairs().First().GetId(),
                });
            }
            // Going back and reopening the list makes the report screen load the entries saved
            // above.
            host.Back();
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("tipActiveTestItem");
            var screen = host.Screen();
            Assert.StartsWith("TestingInPairsReportsActivity", screen);
            Assert.Contains("#txtViewLogbookDay \"110\"", screen);
            // The trailing newline pins the value to the end of its line in the screen dump, so
            // nothing else follows it on that line.
            Assert.Contains("#txtViewLogbookDay \"185\"\n", screen);
            Assert.Contains("#txtViewLogbookDay \"75\"\n", screen);

            // Gives the report its patient details; 480 months back puts the date of birth forty
            // years before today.
            settings.FirstName = "Ann";
            settings.LastName = "Lee";
            settings.DateOfBirth = DateTimeWrapper.Now.Date.AddMonths(-480);
            host.Tap("Share");
            host.Tap("tip_sharing_send_button");
            // the report page tells the app when it is drawn, from the page's bridge thread
            PhoneHostCollection.WaitFor(host, () => ActivityStack.ExternalIntents.Any());
            // The last external intent is the one the send button just raised.
            var email = ActivityStack.ExternalIntents.Last();
            // The stream extra is read as an Android Uri whose Path is a local file holding the
            // report.
            var report = File.ReadAllText(((Android.Net.Uri)email.GetParcelableExtra(Intent.ExtraStream)).Path);
            // The report row holds the before reading, the after reading and their difference, in
            // that order.
            Assert.Contains("<td>110</td><td>185</td><td>75</td>", report);
        }

        [Fact]
        public void APairWithOnlyItsReadingAfterTheMealShowsThatReadingInTheReport()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("btn_tipStartNewTest");
            host.Tap("done_button");

            var test = AppContainer.Instance.Resolve<IStructuredTestRepository>().GetActiveTestingInPairsTest();
            // A single after-breakfast reading of 185, an hour old, on the first pair, with no
            // before reading beside it.
            AppContainer.Instance.Resolve<ILogBookEntryRepository>().Save(new LogBookEntry(AppContainer.Instance.Resolve<IUserSettings>())
            {
                Timestamp = DateTimeWrapper.Now.Subtract(TimeSpan.FromHours(1)),
                BgValue = { DomainValue = new Bg(185m, BloodGlucoseUnit.Mgdl) },
                BgEventValue = BgEvent.BreakfastAfter,
                StructuredTestType = StructuredTestType.TestingInPairs,
                DayId = test.GetEventPairs().First().GetId(),
            });
            host.Back();
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("tipActiveTestItem");
            var screen = host.Screen();
            Assert.StartsWith("TestingInPairsReportsActivity", screen);
            // The after value still appears in the report although its pair has no before value.
            Assert.Contains("#txtViewLogbookDay \"185\"\n", screen);
        }

        [Fact]
        public void AnEventTypeChosenFromTheScheduleIsShownThereAndInTheStartedTest()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("btn_tipStartNewTest");
            // Opens the event type picker for the pair test being scheduled.
            host.Tap("tipEventContainer");
            // the test's own event type is checked, and back leaves the screen
            Assert.Matches(@"^TestingInPairsEventTypeActivity — Event\n(.|\n)*""Meal and bedtime""\s+RadioButton #option_radio_button ""\[x\] """, host.Screen());
            host.Back();
            Assert.StartsWith("TestContainerActivity", host.Screen());

            // Scheduling again from the list, Exercise is picked and the set button returns to the
            // schedule screen with the new title.
            host.Tap("btn_tipStartNewTest");
            host.Tap("tipEventContainer");
            host.Tap("Exercise");
            host.Tap("testing_in_pairs_event_type_set_button");
            var screen = host.Screen();
            Assert.StartsWith("ScheduleTestingInPairsActivity", screen);
            Assert.Contains("#schedule_tipEventTitle \"Exercise\"", screen);
            host.Tap("done_button");
            // Done saves the started test with the chosen event type, read back from the
            // repository.
            Assert.Equal(StructuredTestEventType.Exercise, AppContainer.Instance.Resolve<IStructuredTestRepository>().GetActiveTestingInPairsTest().GetEventType());
        }

        [Fact]
        public void EditingAReadingOfAPastThreeDayProfileOffersItsOwnEventWhileATestInPairsRuns()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            host.Open("TestContainerActivity");
            host.Tap("Testing in pairs");
            host.Tap("btn_tipStartNewTest");
            host.Tap("done_button");

            // a bedtime reading of a profile done weeks ago, an event the running breakfast pair test does not take
            var start = DateTimeWrapper.Now.Date.Subtract(TimeSpan.FromDays(30));
            // A finished (PAST) profile with breakfast, lunch, dinner and bedtime at 7:00, 12:00,
            // 19:00 and 22:00 and no reminders.
            var profile = new ThreeDayTest(start, UIDateTimeFormatter.DateTimeWrapperToDateString(start),
                new Time(7, 0), new Time(12, 0), new Time(19, 0), new Time(22, 0), StructuredTestReminderType.None, StructuredTestStatus.PAST);
            AppContainer.Instance.Resolve<IStructuredTestRepository>().SaveStructuredTest(profile);
            // SaveDay returns the id of day 1 of that profile, which becomes the entry's DayId.
            var entry = new LogBookEntry(AppContainer.Instance.Resolve<IUserSettings>())
            {
                Timestamp = start.Add(TimeSpan.FromHours(22)),
                BgValue = { DomainValue = new Bg(120m, BloodGlucoseUnit.Mgdl) },
                BgEventValue = BgEvent.Bedtime,
                StructuredTestType = StructuredTestType.ThreeDay,
                DayId = AppContainer.Instance.Resolve<IDayRepository>().SaveDay(new Day(profile.GetId(), 1, start)),
            };
            AppContainer.Instance.Resolve<ILogBookEntryRepository>().Save(entry);

            // the logbook popup's Edit hands it to the add-entry screen's view model, behind the retirement check
            using (var scope = AppContainer.Instance.BeginLifetimeScope())
            {
                // Resolved in a lifetime scope so the instances the scope creates are released
                // when the block ends.
                var add = scope.Resolve<AddEntryViewModel>();
                // Edit mode with the existing entry, as the add-entry screen would receive it.
                add.SetDataOnViewModel(new EditEntryData(DataEntryMode.Edit, entry));
                Assert.Equal(BgEvent.Bedtime, add.BgEventViewModel.SelectedValue);
                // Bedtime must also be among the events offered, not only shown as the selected
                // one.
                Assert.Contains(add.BgEventViewModel.AllowedBgEventValues, item => item.Value == BgEvent.Bedtime);
            }
        }
    }
}
