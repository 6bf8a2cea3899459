using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Autofac;
using Telvimex.AccuChekConnect.Android.Extensions;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Android.Presentation.Main;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.Tests.Start;
using Xunit;

namespace Telvimex.Tests.Logbook
{
    /// <summary>
    /// Add entry, edit and home, behind the retirement check. AddEntryActivity sends a retired app home as it
    /// resumes; the step it takes next when the check passes is its view model, which these tests create from the
    /// container the start builds, as the screen does, fill through its sub view models and save.
    /// </summary>
    [Collection(PhoneHostCollection.Name)]
    public class AddEntryTests
    {
        [Fact]
        public async Task AddEntrySavesTwoEntriesAndTheLogbookListsThemNewestFirst()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            await SaveTwoEntries();

            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "--", "180\nmg/dL" }, LogbookTests.ShownGlucose());
            host.Tap("180\nmg/dL");
            var details = host.Screen();
            Assert.Contains("\"45 g\"", details);
            Assert.Contains("\"4 U, ", details);
            host.Back();
            HostScreen.Tap(HostScreen.VisibleViews().First(v => HostScreen.IdName(v) == "mealTime_bg_Text"));
            host.Pump();
            details = host.Screen();
            Assert.Contains("\"72 kg\"", details);
            Assert.Contains("\"after a walk\"", details);
        }

        [Fact]
        public async Task EditFromTheLogbookPopupSavesTheNewCarbs()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            await SaveTwoEntries();
            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            host.Tap("180\nmg/dL");
            var entry = ((LogBookEntryPopUpActivity)ActivityStack.Top).ViewModel.LogBookEntryViewModel.Data;

            // The popup's Edit hands its entry on to the add-entry screen in edit mode.
            await Save(add =>
            {
                add.SetDataOnViewModel(new EditEntryData(DataEntryMode.Edit, entry));
                add.MealViewModel.Meal = Meal.WithCarbAmount(new Carb(50m, CarbUnit.Grams));
            });

            host.Open("LogBookListActivity");
            host.Wait(TimeSpan.FromSeconds(1));
            Assert.Equal(new[] { "--", "180\nmg/dL" }, LogbookTests.ShownGlucose());
            host.Tap("180\nmg/dL");
            Assert.Contains("\"50 g\"", host.Screen());
        }

        [Fact]
        public async Task AGlucoseOutOfTheAllowedRangeGivesTheMessageAndSavesNothing()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            await Save(add => add.LogBookEntryViewModel.Data.BgValue.DomainValue = new Bg(700m, BloodGlucoseUnit.Mgdl));

            Assert.Contains(string.Format(ErrorResources.ErrorBgNotInRange, "10", "600"), host.Screen());
            Assert.Empty(AppContainer.Instance.Resolve<ILogBookEntryRepository>().GetAllEntries());
        }

        [Fact]
        public async Task HomeUnderTheRetirementNoticeHoldsTheLatestEntryAndTheSevenDayStatistics()
        {
            var host = PhoneHostCollection.StartOn(PhoneHostCollection.FreshFolder());
            await SaveTwoEntries();

            host.Open("HomeActivity");
            Assert.StartsWith("RetirementActivity", host.Screen());
            // Home loads its panels as it resumes, then the notice covers it (and it drops the panels' views as it pauses).
            var home = ActivityStack.Activities.OfType<HomeActivity>().Single().ViewModel;
            Assert.Equal(72m, home.RecentEntryViewModel.Entry.Weight.ValueInKg());
            Assert.Equal(1, home.StatsViewModel.TotalTests);
            Assert.Equal(180m, home.StatsViewModel.AverageBgValue.DomainValue.ValueInMgdl());
        }

        /// <summary>180 mg/dL with 45 g carbs and 4 U of the first insulin, timed 20 minutes ago; then a weight with a note.</summary>
        static async Task SaveTwoEntries()
        {
            await Save(add =>
            {
                add.LogBookEntryViewModel.Data.Timestamp = DateTimeWrapper.Now.Subtract(TimeSpan.FromMinutes(20));
                add.LogBookEntryViewModel.Data.BgValue.DomainValue = new Bg(180m, BloodGlucoseUnit.Mgdl);
                add.MealViewModel.Meal = Meal.WithCarbAmount(new Carb(45m, CarbUnit.Grams));
                add.Insulin.Type = add.Insulin.InsulinTypes.First(t => t.Slot == InsulinSlotType.Bolus && t.Id != InsulinTypeViewModel.None.Id);
                add.Insulin.Amount = 4m;
            });
            await Save(add =>
            {
                add.LogBookEntryViewModel.Data.Weight = new Weight(72m, WeightUnit.Kg);
                add.AddNoteCommand.Execute("after a walk");
            });
        }

        /// <summary>The add-entry screen's view model, resolved from the app's container as the screen resolves it, filled and saved.</summary>
        static async Task Save(Action<AddEntryViewModel> fill)
        {
            using (var scope = AppContainer.Instance.BeginLifetimeScope())
            {
                var add = scope.Resolve<AddEntryViewModel>();
                fill(add);
                await add.SaveEntryCommand.ExecuteAsync();
            }
        }
    }
}
