/*
 * Changes settings on their screens and checks what other screens then show. Switching the glucose
 * unit converts the shared readings on the reports and the logbook. An out-of-order lunch time is
 * refused, while an in-order one is saved.
 */
using System;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.ReportsApp
{
    /// <summary>The settings screens opened behind the splash (the start-up checks hold the start).</summary>
    [Collection(PhoneHostCollection.Name)]
    public class SettingsTests
    {
        [Fact]
        public void ChangingTheBloodGlucoseUnitChangesTheValuesTheLogbookAndReportsShow()
        {
            var host = ReportsTests.StartWithTwoWeeksOfReadings();
            host.Open("UnitsActivity");
            host.Tap("unitsSettings_bg");
            host.Tap("mmol/L");
            Assert.Contains("#unitsSettings_bg \"Blood glucose: mmol/L\"", host.Screen());

            host.Open("BgTrendReportsActivity");
            host.Pick("navigation", "0");
            host.Tap("Statistics");
            // 6.7 mmol/L is the 120 mg/dL average divided by about 18; in the same way, 60 and 200
            // mg/dL show as 3.3 and 11.1 in the table.
            Assert.Contains("#AVG_BG_DIGITS \"6.7\\nmmol/L\"", host.Screen());
            host.Tap("Table");
            var screen = host.Screen();
            Assert.Contains("\"3.3\"", screen);
            Assert.Contains("\"11.1\"", screen);
            // No mg/dL figure may remain once the unit is switched, neither in the table nor in
            // the logbook list.
            Assert.DoesNotContain("\"200\"", screen);

            host.Open("LogBookListActivity");
            screen = host.Screen();
            Assert.Contains("6.7", screen);
            Assert.DoesNotContain("\"120\"", screen);
        }

        [Fact]
        public void AMealTimeOutOfOrderIsRefusedWithItsMessageAndNotSaved()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            var settings = AppContainer.Instance.Resolve<IUserSettings>();
            host.Open("MealTimesActivity");

            host.Tap("mealTimesSettings_lunch");
            // The lunch picker is found by the time it shows; 06:30 breaks the order of the meal
            // times.
            host.Pick("12:00", "06:30");
            host.Tap("android:Button1");
            Assert.Contains("toast: " + ErrorResources.ErrorMealTimesNotInOrder, host.Screen());
            // Button2 cancels the dialog, and lunch stays at 12:00 both in the settings and on
            // screen.
            host.Tap("android:Button2");
            Assert.Equal(new Time(12, 0), settings.LunchTime);
            Assert.Contains("#mealTimesSettings_lunch_subtitle \"12:00\"", host.Screen());

            host.Tap("mealTimesSettings_lunch");
            // 13:15 keeps the order, so confirming saves it at once.
            host.Pick("12:00", "13:15");
            host.Tap("android:Button1");
            Assert.Equal(new Time(13, 15), settings.LunchTime);
            Assert.Contains("#mealTimesSettings_lunch_subtitle \"13:15\"", host.Screen());
        }
    }
}
