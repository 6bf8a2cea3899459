/*
 * Each test starts a fresh host, saves entries straight into ILogBookEntryRepository from
 * AppContainer.Instance, opens LogBookListActivity and waits a second for its rows to fill. Rows
 * are read by view id through Shown, which returns the HostText of each visible view with that id
 * name, top to bottom. Filter and range spinners are driven by item index, and the asserted labels
 * show which index is which. Entry times are set relative to DateTimeWrapper.Now so newest-first
 * ordering is fixed: earlier minutes or days ago sit higher. ShownGlucose is internal and is also
 * used by AddEntryTests.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Widget;
using Autofac;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.PclSupport;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.Logbook
{
    /// <summary>
    /// The logbook and add entry, opened behind the splash. Add entry sends a retired app home (to the retirement
    /// notice) as it resumes, so the entries are put in through the app's own repository.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class LogbookTests
    {
        [Fact]
        public void LogbookListsFiltersShowsAndDeletesEntriesAndEditStopsAtTheRetirementNotice()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var repository = AppContainer.Instance.Resolve<ILogBookEntryRepository>();
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            // 135 mg/dL, 20 minutes ago. The weighed entry, 10 minutes ago and without glucose, is
            // newer, so it lists first as "--".
            repository.Save(GlucoseCarbsAndInsulin(settings, 20));
            var weighed = new LogBookEntry(settings) { Timestamp = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(10)), Weight = new Weight(72m, WeightUnit.Kg) };
            weighed.SetNotes(new[] { "after a walk" });
            repository.Save(weighed);

            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "--", "135\nmg/dL" }, ShownGlucose());
            // Index 1 keeps only entries that have glucose, which drops the weight-only row.
            host.Pick("logbook_list_filter", "1");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "135\nmg/dL" }, ShownGlucose());
            // The filter offers 11 choices.
            Assert.Equal(11, ((Spinner)host.View("logbook_list_filter")).Adapter.Count);

            // Rows are tapped by their shown text, which opens the entry's popup.
            host.Tap("135\nmg/dL");
            var details = host.Screen();
            Assert.StartsWith("LogBookEntryPopUpActivity", details);
            Assert.Contains("\"40 g\"", details);
            Assert.Contains("\"4 U, ", details);
            host.Tap("pop_up_multi_button_delete_entry");
            // Confirming the delete returns to the list. Under the glucose filter it is now empty,
            // while the weight entry is still stored.
            host.Tap("Yes");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.StartsWith("LogBookListActivity", host.Screen());
            Assert.Empty(ShownGlucose());
            Assert.Equal(72m, repository.GetAllEntries().Single().Weight.ValueInKg());

            // Index 0 shows every entry again, so the weighed entry's row is the only
            // mealTime_bg_Text left to tap.
            host.Pick("logbook_list_filter", "0");
            host.Wait(TimeSpan.FromSeconds(1));
            host.Tap("mealTime_bg_Text");
            details = host.Screen();
            Assert.Contains("\"72 kg\"", details);
            Assert.Contains("\"after a walk\"", details);
            // Edit hands on to add entry, which moves on to the retirement notice and leaves no
            // add-entry screen on the stack.
            host.Tap("pop_up_multi_button_edit_entry");
            Assert.StartsWith("RetirementActivity", host.Screen());
            Assert.DoesNotContain(ActivityStack.Activities, a => a.GetType().Name == "AddEntryActivity");
        }

        [Fact]
        public void RowsShowMealEventTimeDateAndTheFieldsOfTheUsersOrderOrOfTheChosenFilter()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var repository = AppContainer.Instance.Resolve<ILogBookEntryRepository>();
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            var lunch = GlucoseCarbsAndInsulin(settings, 30);
            lunch.BgEventValue = BgEvent.LunchAfter;
            // The entry keeps its own zone. The row's time and date are expected in Tokyo time
            // whatever the machine's zone is.
            lunch.TimeZone = new TimeZoneId("Asia/Tokyo");
            lunch.SetNotes(new[] { "pasta" });
            repository.Save(lunch);
            // With this order, meal info fills a row's left value and notes fill its right one.
            settings.LogBookEntryFieldOrder = new[] { LogBookEntryField.MealInfo, LogBookEntryField.Notes };
            var tokyo = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(lunch.Timestamp.TimeInMillisSinceJan1970), TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo"));

            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "After meal" }, Shown("overview_mealevent_tv"));
            // The time is followed by a space, and the date shows as "(M/d/yyyy - "; only these
            // leading parts are checked.
            Assert.StartsWith(tokyo.ToString("HH:mm", CultureInfo.InvariantCulture) + " ", Shown("overview_time_tv").Single());
            Assert.StartsWith("(" + tokyo.ToString("M/d/yyyy", CultureInfo.InvariantCulture) + " - ", Shown("overview_date_tv").Single());
            Assert.Equal(new[] { "40 g" }, Shown("detailsRowOverview_left_value_text"));
            Assert.Equal(new[] { "pasta" }, Shown("detailsRowOverview_right_value_text"));

            // Index 5 is the Insulin filter, as the label asserts. That field takes the left value
            // and leaves the right one empty.
            host.Pick("logbook_list_filter", "5");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal("Insulin", host.View("logbook_list_filter").HostText);
            Assert.StartsWith("4 U, ", Shown("detailsRowOverview_left_value_text").Single());
            Assert.Empty(Shown("detailsRowOverview_right_value_text"));
        }

        [Fact]
        public void AddEntryGoesHomeToTheRetirementNoticeAsItResumesAndSavesNothing()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var repository = AppContainer.Instance.Resolve<ILogBookEntryRepository>();
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            // Home builds its panels from this entry.
            repository.Save(GlucoseCarbsAndInsulin(settings, 5));

            // Home builds its panels from this entry before the notice covers it (and drops them as it pauses).
            host.Open("AddEntryActivity");
            Assert.StartsWith("RetirementActivity", host.Screen());
            // Back from the notice stays on the notice, and add entry has already left the stack,
            // so nothing is saved.
            host.Back();
            Assert.StartsWith("RetirementActivity", host.Screen());
            Assert.DoesNotContain(ActivityStack.Activities, a => a.GetType().Name == "AddEntryActivity");
            Assert.Single(repository.GetAllEntries());
        }

        [Fact]
        public void RangePickerListsTheLast30Or7DaysOrACustomRangeSetOnTheRangeScreen()
        {
            var host = OpenOnReadingsOf2And10And45DaysAgo();
            // 30 days is the starting range. It holds the 2- and 10-day-old readings, 102 and 110,
            // but not the 45-day-old 145.
            Assert.Equal("30 days", host.View("logbook_list_range").HostText);
            Assert.Equal(new[] { "102\nmg/dL", "110\nmg/dL" }, ShownGlucose());

            // Index 1 is 7 days, leaving only the 102 reading.
            host.Pick("logbook_list_range", "1");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "102\nmg/dL" }, ShownGlucose());

            // Index 3 opens the custom range screen. A start 60 days back covers all three
            // readings.
            host.Pick("logbook_list_range", "3");
            Assert.StartsWith("LogBookCustomDatePicker", host.Screen());
            host.Pick("logBookCustomDatePickerStartPicker", DateTime.Today.AddDays(-60).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            host.Tap("logBookCustomDatePickerButton");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal("Custom", host.View("logbook_list_range").HostText);
            Assert.Equal(new[] { "102\nmg/dL", "110\nmg/dL", "145\nmg/dL" }, ShownGlucose());
        }

        [Fact]
        public void JumpToDateSelectsThePickedDayAndAGraphPointOpensTheLogbookOnItsEntrysPopup()
        {
            var host = OpenOnReadingsOf2And10And45DaysAgo();
            host.Menu("Jump to date");
            // The last visible DatePicker is the one in the jump dialog. Its HostText is what Pick
            // uses to find it.
            host.Pick(HostScreen.VisibleViews().OfType<DatePicker>().Last().HostText, DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            host.Tap("android:Button1");
            // The days listed are the 2- and 10-day-old ones, newest first, so the picked day is
            // at position 1.
            Assert.Equal(1, ((ListView)host.View("logbook_list_days")).SelectedItemPosition);

            // A health event's heart on the trend graph opens its dialog, whose button opens the logbook with the entry's id.
            var entry = AppContainer.Instance.Resolve<ILogBookEntryRepository>().GetAllEntries().Single(e => e.BgValue.DomainValue.ValueInMgdl() == 110m);
            host.Open("BgTrendReportsActivity");
            ((Android.Webkit.WebView)host.View("bg_trend_graph")).CallJavascriptInterface("Android", "onHealthEventSelected", entry.Id);
            host.Pump();
            host.Tap("button_logbook");
            host.Wait(TimeSpan.FromSeconds(1));
            var popup = host.Screen();
            Assert.StartsWith("LogBookEntryPopUpActivity", popup);
            // The popup opened through the graph shows the 110 reading, and Back from it returns
            // to the logbook list.
            Assert.Contains("#pop_up_bg_text_view \"110\\nmg/dL\"", popup);
            host.Back();
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.StartsWith("LogBookListActivity", host.Screen());
        }

        [Fact]
        public void HighAndHypoReadingsRowsShowTheHighAndTheLowDot()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            foreach (var mgdl in new[] { 250m, 50m })
            {
                // Each reading is timed as many minutes ago as its mg/dL value. The 50 reading, 50
                // minutes ago, is newer than the 250, so it lists first.
                AppContainer.Instance.Resolve<ILogBookEntryRepository>().Save(new LogBookEntry(settings) { Timestamp = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes((double)mgdl)), BgValue = { DomainValue = new Bg(mgdl, BloodGlucoseUnit.Mgdl) } });
            }
            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));

            var dots = HostScreen.VisibleViews().Where(v => HostScreen.IdName(v) == "mealTime_bg_dot").Select(v => ((Android.Graphics.Drawables.ResourceDrawable)((ImageView)v).Drawable).ResourceId);
            // In row order, the dots are the hypo dot for 50 and then the high dot for 250.
            Assert.Equal(new[] { Telvimex.AccuChekConnect.Android.Resource.Drawable.ic_bgHypoSmall, Telvimex.AccuChekConnect.Android.Resource.Drawable.ic_bgHyperSmall }, dots);
        }

        /// <summary>Opens the logbook on readings of 102, 110 and 145 mg/dL, taken 2, 10 and 45 days ago.</summary>
        static PhoneHost OpenOnReadingsOf2And10And45DaysAgo()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var repository = AppContainer.Instance.Resolve<ILogBookEntryRepository>();
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            foreach (var daysAgo in new[] { 2, 10, 45 })
            {
                // Each value is 100 plus its age in days: 102, 110 and 145 for 2, 10 and 45 days
                // ago.
                repository.Save(new LogBookEntry(settings) { Timestamp = DateTimeWrapper.Now.AddDays(-daysAgo), BgValue = { DomainValue = new Bg(100m + daysAgo, BloodGlucoseUnit.Mgdl) } });
            }
            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            return host;
        }

        static LogBookEntry GlucoseCarbsAndInsulin(IUserSettings settings, int minutesAgo)
        {
            // 135 mg/dL, a 40 g meal and a 4 U bolus from the user's first insulin slot. The
            // asserted "40 g" and "4 U, " text comes from these values.
            return new LogBookEntry(settings)
            {
                Timestamp = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(minutesAgo)),
                BgValue = { DomainValue = new Bg(135m, BloodGlucoseUnit.Mgdl) },
                Meal = Meal.WithCarbAmount(new Carb(40m, CarbUnit.Grams)),
                Insulin = new InsulinDose(settings.InsulinSlot1, 4m, InsulinSlotType.Bolus),
            };
        }

        /// <summary>The blood-glucose values the shown logbook rows hold, top to bottom.</summary>
        internal static string[] ShownGlucose()
        {
            return Shown("mealTime_bg_Text");
        }

        static string[] Shown(string id)
        {
            // HostScreen gives the visible views in screen order, so the result lists rows top to
            // bottom, and is empty when none are shown.
            return HostScreen.VisibleViews().Where(v => HostScreen.IdName(v) == id).Select(v => v.HostText).ToArray();
        }
    }
}
