/*
 * Each test starts the app on a fresh folder through PhoneHostCollection, walks its screens by
 * tapping, typing and picking on view ids or labels, and then reads what was stored by resolving
 * repositories and settings from AppContainer.Instance. RunWizard is the shared set-up path.
 * ShowAdviceFor200MgdlAnd60g builds on it: MeterSetsTheTime and AddMeterReading write into the
 * app's container directly, and then the inputs screen is opened. Resolve reads whichever
 * container the latest StartOn left behind, so in every test here it runs only after the host has
 * started. The tests share the PhoneHostCollection collection, so xUnit runs them one after
 * another rather than in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Autofac;
using StandIn.Launcher;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.PclSupport;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.AdvisorApp
{
    /// <summary>
    /// The advisor is set up from its screens and advice is taken, on the launcher's host. The clinician-code screen
    /// (an activation no server here grants) and the retired app's add-entry screen hold the jobs, so the set-up opens
    /// the wizard's own first screen for an unlocked advisor and advice opens its inputs screen, as a developer's
    /// "am start" does. The meter reading and the meter's time record, which the retired app drops, are put in
    /// through the app's container.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class AdvisorSetupAndAdviceTests
    {
        [Fact]
        public void TheWizardAndTheSettingsScreensSaveTheAdvisorSettings()
        {
            // A fresh folder means no advisor settings, blocks or entries exist yet, so the counts
            // asserted below come only from this test's steps.
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // The path in from the app's settings ends at the clinician-code screen. Asserting
            // that screen is reached is as far as this route goes; the wizard is then opened
            // directly.
            host.Open("SettingsActivity");
            host.Tap("Bolus advisor");
            host.Tap("advisorSwitch");
            host.Tap("bolus_type_next");
            Assert.StartsWith("HCPEntryActivity", host.Screen());

            // On success the wizard ends on its finished splash, whose settings entry leads to the
            // per-setting screens used below.
            RunWizard(host, "80", "140");
            Assert.StartsWith("FinishedSplashActivity", host.Screen());
            host.Tap("settingsLayout");
            host.Tap("timeBlocksItem");
            // This adds one block with 12 g and 30 mg/dL. The wizard has already made one, so two
            // blocks are expected at the end. The basic carb ratio and sensitivity keep the
            // wizard's 10 and 40.
            host.Tap("time_blocks_add");
            host.Type("time_block_carb_ratio_carb", "12");
            host.Type("time_block_sensitivity_bg", "30");
            host.Tap("time_block_save");
            host.Back();
            host.Tap("healthEventsItem");
            // The health-event rows carry no ids of their own. The second text view found in
            // depth-first order is the row that the last assertion checks as Illness.
            TextViewsIn(host, "masterLayoutLLT")[1].PerformClick();
            // Pump lets the click open its picker before a value is picked in it.
            host.Pump();
            host.Pick("advisor_event_number_picker", "20");
            host.Tap("Set");
            host.Tap("okButton");
            host.Tap("insulinItem");
            // 300 minutes of acting time, and the half-unit increment, are checked below as
            // TimeSpan.FromMinutes(300) and 0.5.
            host.Type("insulin_details_acting", "300");
            host.Tap("insulin_details_half_increment");
            host.Tap("insulin_details_save");
            host.Tap("mealRiseItem");
            host.Type("meal_rise_field", "60");
            host.Type("snack_size_field", "12");
            host.Tap("meal_rise_save");
            Assert.StartsWith("AdvisorHomeActivity", host.Screen());

            Assert.True(Resolve<IUserSettings>().AdvisorEnabled);
            var settings = Resolve<IBolusSettingsRepository>().GetBolusSettings();
            Assert.True(settings.CompletedBasicSetup);
            // The targets, carb ratio and sensitivity come from RunWizard's 80, 140, 10 g and 40
            // mg/dL. Acting time, increment, meal rise and snack size come from the settings
            // screens.
            Assert.Equal(80m, settings.TargetRange.Lower.ValueInMgdl());
            Assert.Equal(140m, settings.TargetRange.Upper.ValueInMgdl());
            Assert.Equal(10m, settings.CarbRatio.Carb.ValueInGram());
            Assert.Equal(40m, settings.InsulinSensitivity.BloodGlucose.ValueInMgdl());
            Assert.Equal(TimeSpan.FromMinutes(300), settings.ActingTime);
            Assert.Equal(0.5, settings.BolusIncrement);
            Assert.Equal(60, settings.MealRise);
            Assert.Equal(12, settings.SnackSize);
            var blocks = Resolve<ITimeBlockRepository>().GetTimeBlocks().ToList();
            Assert.Equal(2, blocks.Count);
            Assert.Contains(blocks, b => b.CarbRatioCarb.ValueInGram() == 12m && b.InsulinSensitivityBg.ValueInMgdl() == 30m);
            Assert.Equal(20, Resolve<IHealthStateRepository>().GetAllHealthEvents().Single(e => e.Title == "Illness").Effect);
        }

        [Fact]
        public void ASettingOutOfItsRangeGivesItsMessageAndIsNotSaved()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // 145 is above the 140 that the message gives as the top for this value. RunWizard
            // therefore stops early on the range screen, with its error shown.
            RunWizard(host, "145", "180");
            Assert.StartsWith("BgTargetRangeActivity", host.Screen());
            Assert.Contains("The blood glucose value must be between 50 and 140.", host.Screen());
            // A refused range leaves the advisor off and the basic set-up unfinished.
            Assert.False(Resolve<IUserSettings>().AdvisorEnabled);
            Assert.False(Resolve<IBolusSettingsRepository>().GetBolusSettings().CompletedBasicSetup);

            // The same wizard, run again from its first screen with valid targets, now completes.
            RunWizard(host, "80", "140");
            host.Tap("settingsLayout");
            host.Tap("mealRiseItem");
            // 30 is above the snack-size range of 0 to 24 in the message. The stored value stays
            // at its untouched 0.
            host.Type("snack_size_field", "30");
            host.Tap("meal_rise_save");
            Assert.Contains("The snack size must be between 0 and 24.", host.Screen());
            Assert.Equal(0, Resolve<IBolusSettingsRepository>().GetBolusSettings().SnackSize);
        }

        [Fact]
        public void ATimeBlockIsDeletedEvenWithOneOfItsFieldsCleared()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            RunWizard(host, "80", "140");
            host.Tap("settingsLayout");
            host.Tap("timeBlocksItem");
            // Saving the new block unchanged adds a block at 00:00. Its row is then opened by that
            // label.
            host.Tap("time_blocks_add");
            host.Tap("time_block_save");
            host.Tap("00:00");
            // Clearing one field leaves the block invalid for saving, but Delete must still remove
            // it.
            host.Type("time_block_sensitivity_insulin", "");
            host.Tap("time_block_delete");
            Assert.StartsWith("TimeBlockSettingsActivity", host.Screen());
            // Only the wizard's own block, at 06:00, remains after the 00:00 block is deleted.
            Assert.Equal(new Time(6, 0), Resolve<ITimeBlockRepository>().GetTimeBlocks().Single().DesiredTime);
        }

        [Fact]
        public void AdviceForAHighReadingWithAMealThenItsBolusLowersTheNextCorrection()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            // Add entry passes straight on to the retirement notice, so advice here is reached
            // through the inputs screen instead.
            host.Open("AddEntryActivity");
            Assert.StartsWith("RetirementActivity", host.Screen());
            // Target 110 (the middle of 80–140): correction (200 − 110) / 40 = 2.25 U, meal 60 g / 10 g = 6 U, both
            // rounded down to the whole-unit increment: 2, and 8 in all.
            ShowAdviceFor200MgdlAnd60g(host);
            Assert.Equal("2.0", Text(host, "advisor_recommendation_bg_insulin"));
            Assert.Equal("6.0", Text(host, "advisor_recommendation_meal_insulin"));
            Assert.Equal("8.0", Text(host, "advisor_recommendation_total_insulin"));
            // Saving the advice writes one logbook entry, carrying the total of 8 U as its dose.
            host.Tap("advisor_recommendation_save");
            Assert.Equal(8m, Resolve<ILogBookEntryRepository>().GetAllEntries().Single().Insulin.Dose);

            // Alone, 190 would call for (190 − 110) / 40 = 2 U; the 2 U correction just given still lowers it by
            // 80 mg/dL, so no correction is due.
            AddMeterReading(190, TimeSpan.FromMinutes(1));
            // No carbs are typed this time, so any bolus would come only from the correction.
            host.Open("RecommendationInputActivity");
            host.Tap("recommendation_input_next");
            Assert.Equal("0.0", Text(host, "advisor_recommendation_bg_insulin"));
            Assert.Equal("Active insulin: 2.0 U", Text(host, "advisor_recommendation_active_insulin"));
        }

        [Fact]
        public void AMistypedDoseWhenNoBolusIsDueIsRefusedAndNoAdviceIsSaved()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            RunWizard(host, "80", "140");
            // Without the meter's time record the advice is not given, so it is set before the
            // reading.
            MeterSetsTheTime();
            // 110 is the middle of 80–140, so no correction is due, and no carbs means no meal
            // bolus: the total is 0.
            AddMeterReading(110, TimeSpan.FromMinutes(2));
            host.Open("RecommendationInputActivity");
            host.Tap("recommendation_input_next");
            Assert.Equal("0.0", Text(host, "advisor_recommendation_total_insulin"));

            // "2..5" does not parse as a number. It is refused with the dose range message rather
            // than being read as 2 or 2.5.
            host.Type("advisor_recommendation_actual_insulin", "2..5");
            host.Tap("advisor_recommendation_save");
            Assert.Contains("The insulin dose must be between 0 and 99.5.", host.Screen());
            Assert.Empty(Resolve<IRecommendationActionRepository>().GetAll());
        }

        [Fact]
        public async Task AddAdditionalDetailsSavesTheAdviceOpensAddEntryForItsDetailsAndTheirSaveGoesHome()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            ShowAdviceFor200MgdlAnd60g(host);
            // The watch sees every activity that resumes in the application from here on. This is
            // how the add-entry view model is caught before the retirement check leaves its
            // screen.
            var addEntry = new AddEntryWatch();
            var application = (Application)Application.Context;
            application.RegisterActivityLifecycleCallbacks(addEntry);

            // 30 U is above the wizard's maximum bolus of 25 U: the dialog asks first, and saves once confirmed.
            host.Type("advisor_recommendation_actual_insulin", "30");
            host.Tap("Add additional details");
            Assert.Contains("Your maximum bolus is set to 25 units.", host.Screen());
            Assert.Empty(Resolve<IRecommendationActionRepository>().GetAll());
            // android:Button1 is the dialog's positive button, the confirmation of the dose above
            // the maximum.
            host.Tap("android:Button1");
            // The watch is unregistered here, so no later add-entry resume replaces the view model
            // that the assertions read.
            application.UnregisterActivityLifecycleCallbacks(addEntry);
            var advised = Resolve<ILogBookEntryRepository>().GetAllEntries().Single();
            Assert.Equal(30m, advised.Insulin.Dose);
            Assert.Equal(30f, Resolve<IRecommendationActionRepository>().GetAll().Single().ActualInsulin);

            // Add entry resumed with the advised entry in its details mode, and the retirement check sent the user home.
            Assert.Equal(DataEntryMode.RecommendationAdditionalDetails, addEntry.ViewModel.DataEntryMode);
            Assert.True(addEntry.ViewModel.IsAdditionalRecommendationDetails);
            Assert.Equal(advised.Uuid, addEntry.ViewModel.LogBookEntryViewModel.Data.Uuid);
            Assert.StartsWith("RetirementActivity", host.Screen());

            // Behind the check: the screen's view model, from the start's container, takes the entry handed on, a note and Save.
            var before = ActivityStack.Activities;
            // Disposing the scope after the save releases what it resolved. The view model comes
            // from the same container the app started with.
            using (var scope = AppContainer.Instance.BeginLifetimeScope())
            {
                var add = scope.Resolve<AddEntryViewModel>();
                add.SetDataOnViewModel(new EditEntryData(DataEntryMode.RecommendationAdditionalDetails, addEntry.ViewModel.LogBookEntryViewModel.Data));
                add.AddNoteCommand.Execute("after the advice");
                await add.SaveEntryCommand.ExecuteAsync();
            }
            // Pump runs the navigation that the save queued before the stack is checked.
            host.Pump();
            var saved = Resolve<ILogBookEntryRepository>().GetAllEntries().Single();
            Assert.Equal(30m, saved.Insulin.Dose);
            Assert.True(saved.HasRecommendation);
            Assert.Equal("after the advice", saved.Notes.Single().Text);
            Assert.Contains(ActivityStack.Activities, a => a is HomeActivity);
            Assert.Empty(ActivityStack.Activities.Intersect(before));
        }

        /// <summary>The advice for a reading of 200 mg/dL and a 60 g meal, with the advisor set up for 80–140 mg/dL and the meter's time given.</summary>
        static void ShowAdviceFor200MgdlAnd60g(PhoneHost host)
        {
            RunWizard(host, "80", "140");
            MeterSetsTheTime();
            AddMeterReading(200, TimeSpan.FromMinutes(2));
            host.Open("RecommendationInputActivity");
            host.Type("recommendation_input_carbs", "60");
            host.Tap("recommendation_input_next");
        }

        /// <summary>The wizard from its first screen: the targets, carb ratio 1 U/10 g, sensitivity 1 U/40 mg/dL, confirmed.</summary>
        static void RunWizard(PhoneHost host, string lowTarget, string highTarget)
        {
            // The wizard's first screen is opened directly each time, so a second run after a
            // refused range starts over rather than resuming.
            host.Open("BASetupRefresherActivity");
            host.Tap("nextButton");
            host.Type("bg_target_range_low", lowTarget);
            host.Type("bg_target_range_high", highTarget);
            host.Tap("bg_target_range_next");
            // A refused range keeps the host on the range screen. Returning here leaves it there
            // for the caller to assert the message.
            if (!host.Screen().StartsWith("InsulinRatioActivity", StringComparison.Ordinal))
            {
                return;
            }
            // Both ratio dialogs use the same CarbEditText and InsulinEditText ids. For
            // sensitivity, the first field holds the 40 mg/dL.
            host.Tap("carbText");
            host.Type("CarbEditText", "10");
            host.Type("InsulinEditText", "1");
            host.Tap("Set");
            host.Tap("insulinSensitivityText");
            host.Type("CarbEditText", "40");
            host.Type("InsulinEditText", "1");
            host.Tap("Set");
            // The box is confirmed and two more screens are passed, ending on
            // FinishedSplashActivity.
            host.Tap("confirmCheck");
            host.Tap("nextButton");
            host.Tap("nextButton");
        }

        /// <summary>The time record a meter sends on transfer: the trusted time that advice needs.</summary>
        static void MeterSetsTheTime()
        {
            // The record carries the wall-clock time in milliseconds and the elapsed time taken
            // together, marked as coming from the meter. The last argument is passed as given.
            Resolve<ITimeKeeper>().ReceiveTimeUpdate(new TimeSourceUpdate(
                DateTimeWrapper.Now.TimeInMillisSinceJan1970, SystemTime.EllapsedTime(), TimeSource.Meter, "00:60:19:00:00:01"));
        }

        /// <summary>A reading the meter took a little while ago, stored as the meter transfer stores it.</summary>
        static void AddMeterReading(decimal mgdl, TimeSpan ago)
        {
            // For example, with an ago of 2 minutes the reading, the entry's timestamp and its
            // entry-time record all hold the same instant, 2 minutes before DateTimeWrapper.Now.
            var time = DateTimeWrapper.Now.Subtract(ago);
            var entry = LogBookEntry.NewFromMeter(new Bg(mgdl, BloodGlucoseUnit.Mgdl), Resolve<IUserSettings>());
            entry.MeterReading = new MeterReading { GlucoseValue = mgdl, ReadingDate = time };
            entry.Timestamp = time;
            // With no meal size, only the carbs typed on the inputs screen feed the meal bolus.
            entry.Meal = Meal.WithSize(MealSize.None);
            Resolve<ILogBookEntryRepository>().Save(entry);
            // The entry time is stored apart from the entry, keyed by its Uuid, as a meter
            // transfer stores it.
            Resolve<IEntryTimeRepository>().Save(new EntryTime(entry.Uuid, time.TimeInMillisSinceJan1970, 0));
        }

        /// <summary>
        /// Each call reads AppContainer.Instance afresh, so it sees the container of the most
        /// recently started app.
        /// </summary>
        static T Resolve<T>()
        {
            return AppContainer.Instance.Resolve<T>();
        }

        static string Text(PhoneHost host, string id)
        {
            // This cast throws InvalidCastException if the view with that id is not a TextView.
            return ((TextView)host.View(id)).Text;
        }

        static List<TextView> TextViewsIn(PhoneHost host, string id)
        {
            var found = new List<TextView>();
            // The search is depth-first in pre-order. Children are pushed last-first so the first
            // child pops first. For a root holding text views A and then B, the result is [A, B];
            // the root itself is included if it is a TextView.
            var pending = new Stack<View>(new[] { host.View(id) });
            while (pending.Count > 0)
            {
                var view = pending.Pop();
                if (view is TextView text)
                {
                    found.Add(text);
                }
                if (view is ViewGroup group)
                {
                    for (int i = group.ChildCount - 1; i >= 0; i--)
                    {
                        pending.Push(group.GetChildAt(i));
                    }
                }
            }
            return found;
        }

        /// <summary>Keeps the view model of the add-entry screen as it resumes, before its retirement check moves on.</summary>
        sealed class AddEntryWatch : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            public AddEntryViewModel ViewModel { get; private set; }

            public void OnActivityResumed(Activity activity)
            {
                // The as gives null for any other activity, and the ?? then keeps the last
                // add-entry view model. This way the retirement screen that resumes next does not
                // clear it.
                ViewModel = (activity as AddEntryActivity)?.ViewModel ?? ViewModel;
            }

            /// <summary>
            /// The interface requires these callbacks, and nothing here needs them.
            /// </summary>
            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityPaused(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
            public void OnActivityDestroyed(Activity activity) { }
        }
    }
}
