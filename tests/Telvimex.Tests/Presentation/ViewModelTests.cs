/*
 * Builds the app's view models from a test container over a fresh database and drives them as
 * their screens would. The tests save logbook entries, ask the bolus advisor for a dose and narrow
 * the trend reports to a custom range. xUnit makes a new instance for each test, so the
 * constructor's container, tables and mg/dL settings are set up anew each time, and Dispose
 * removes the database file afterwards. Errors are not read from the view models; ShownErrors
 * collects them from the calls the fake dialog service recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.AccuChekConnect.Localization.Errors;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using Telvimex.PclSupport;
using Xunit;

namespace Telvimex.Tests.Presentation
{
    /// <summary>
    /// The add-entry, bolus advice and trend report screens' view models as the container builds them.
    /// </summary>
    public class ViewModelTests : IDisposable
    {
        private readonly TestAppContainerBuilder _builder = new TestAppContainerBuilder();
        private readonly IContainer _container;
        private readonly IUserSettings _settings;

        public ViewModelTests()
        {
            _container = _builder.CreateContainer();
            // The tables are created right after the container is built, so every repository
            // resolved later in a test finds its schema.
            new DatabaseInitialize(_container.Resolve<IDatabaseConnectionFactory>()).CreateTables();
            _settings = _container.Resolve<IUserSettings>();
            // Glucose in mg/dL and carbs in grams let the assertions compare raw mg/dL numbers;
            // the hypo limit 70 and the 80..140 target are what the trend counts below are
            // measured against.
            _settings.BgUnit = BloodGlucoseUnit.Mgdl;
            _settings.CarbUnit = CarbUnit.Grams;
            _settings.BgTargetHypo = new Bg(70m, BloodGlucoseUnit.Mgdl);
            _settings.BgTargetLow = new Bg(80m, BloodGlucoseUnit.Mgdl);
            _settings.BgTargetHigh = new Bg(140m, BloodGlucoseUnit.Mgdl);
        }

        /// <summary>
        /// Accumulates over the whole test. Each ShowErrors call's first argument is a list of
        /// messages, and these are flattened in call order, so a later check either expects the
        /// full list or reads Last().
        /// </summary>
        private List<string> ShownErrors =>
            Fake.Of(_builder.Dialogs).Calls.Where(c => c.Name == "ShowErrors").SelectMany(c => (IEnumerable<string>) c.Args[0]).ToList();

        [Fact]
        public async Task AddEntrySavesAValidGlucoseAndRefusesAMissingOrOutOfRangeOne()
        {
            var repository = _container.Resolve<ILogBookEntryRepository>();
            var add = _container.Resolve<AddEntryViewModel>();
            add.LogBookEntryViewModel.Data.BgValue.DomainValue = new Bg(135m, BloodGlucoseUnit.Mgdl);
            await add.SaveEntryCommand.ExecuteAsync();
            Assert.Empty(ShownErrors);
            // Reading the entry back by its Uuid shows the save went through the repository, not
            // only the view model.
            Assert.Equal(135m, repository.GetEntry(add.LogBookEntryViewModel.Data.Uuid).BgValue.DomainValue.ValueInMgdl());

            var empty = _container.Resolve<AddEntryViewModel>();
            // An event is chosen but no glucose value is given, which the save refuses with the
            // missing-value message.
            empty.BgEventViewModel.SelectedValue = BgEvent.BreakfastBefore;
            await empty.SaveEntryCommand.ExecuteAsync();
            Assert.Equal(new[] { ErrorResources.ErrorBgValueNullForType }, ShownErrors);

            var high = _container.Resolve<AddEntryViewModel>();
            high.LogBookEntryViewModel.Data.BgValue.DomainValue = new Bg(700m, BloodGlucoseUnit.Mgdl);
            await high.SaveEntryCommand.ExecuteAsync();
            // 700 exceeds the 10..600 bounds the message is formatted with; Last() skips the
            // earlier missing-value error.
            Assert.Equal(string.Format(ErrorResources.ErrorBgNotInRange, "10", "600"), ShownErrors.Last());
            // Only the first, valid entry reached the repository; both refused saves stored
            // nothing.
            Assert.Single(repository.GetAllEntries());
        }

        [Fact]
        public void BolusAdvisorRecommendsCorrectionAndMealInsulinFromBothEngines()
        {
            // The expected doses below are derived from this setup's one target range, carb ratio
            // and sensitivity.
            _container.Resolve<IBolusSettingsRepository>().SaveBolusSettings(new BolusSettings
            {
                CompletedBasicSetup = true, MaxInsulinDose = 50.0, MealRise = 50.0, SnackSize = 12.0, BolusIncrement = 0.5f,
                ActingTime = new TimeSpan(4, 0, 0), OffsetTime = new TimeSpan(1, 0, 0),
                TargetRange = new TargetRange(new Bg(140m, BloodGlucoseUnit.Mgdl), new Bg(80m, BloodGlucoseUnit.Mgdl)),
                CarbRatio = new CarbRatio(new Carb(10m, CarbUnit.Grams), 1f),
                InsulinSensitivity = new InsulinSensitivity(new Bg(40m, BloodGlucoseUnit.Mgdl), 1)
            });
            // A network time update gives the time keeper a trusted source, as the NIST receiver does.
            _container.Resolve<ITimeKeeper>().ReceiveTimeUpdate(
                new TimeSourceUpdate(DateTimeWrapper.Now.TimeInMillisSinceJan1970, SystemTime.EllapsedTime(), TimeSource.Nist));
            var advisor = _container.Resolve<AdvisorRecommendationViewModel>();
            advisor.SetData(new AdvisorInputs(new LogBookEntry(_settings)
            {
                BgValue = { DomainValue = new Bg(190m, BloodGlucoseUnit.Mgdl) },
                Meal = Meal.WithCarbAmount(new Carb(45m, CarbUnit.Grams))
            }));

            Assert.True(advisor.GenerateRecommendation());
            // 190 mg/dL against the middle of 80..140 at 1 U per 40 mg/dL; 45 g at 1 U per 10 g.
            Assert.Equal(2f, advisor.BGInsulinRecommendation, 3);
            Assert.Equal(4.5f, advisor.MealInsulinRecommendation, 3);
            Assert.Equal(RecommendationAction.RecommendationType.INJECT, advisor.RecommendationType);
            // Correction: (190 - 110) / 40 = 2 U. Meal: 45 / 10 = 4.5 U. Their sum, 6.5 U, is a
            // whole multiple of the 0.5 U increment. Each comparison is made to three decimals.
            Assert.Equal(6.5f, advisor.TotalInsulinRecommendation, 3);
        }

        [Fact]
        public void TrendStatisticsCoverTheChosenRangeAndAnEndBeforeTheStartIsRefused()
        {
            var repository = _container.Resolve<ILogBookEntryRepository>();
            // Pinning entries at 9:00 makes each offset a whole number of days. Readings one and
            // two days back fall inside a three-day range ending today at 9:00; the ten-day one
            // does not.
            var today = DateTimeWrapper.Now.Date.Mutate(hour: 9, minute: 0, second: 0, millisecond: 0);
            foreach (var (daysAgo, mgdl) in new[] { (10, 300m), (2, 60m), (2, 100m), (1, 120m), (1, 200m) })
            {
                repository.Save(new LogBookEntry(_settings) { Timestamp = today.Subtract(TimeSpan.FromDays(daysAgo)), BgValue = { DomainValue = new Bg(mgdl, BloodGlucoseUnit.Mgdl) } });
            }
            var reports = _container.Resolve<BgTrendReportsViewModel>();
            reports.SelectPickerDateCommand.Execute(reports.PickerDateList.FindIndex(p => p.TrendDateRange == TrendDateRange.CustomDateRange));
            var range = _container.Resolve<BgTrendCustomDateRangeViewModel>();

            // An end one day before the start is refused, and the error list holds just that
            // message because none came earlier.
            Assert.False(range.ValidateAndSaveCustomDateRange(today, today.Subtract(TimeSpan.FromDays(1))));
            Assert.Equal(new[] { ErrorResources.ErrorBgTrendEndBeforeStart }, ShownErrors);

            Assert.True(range.ValidateAndSaveCustomDateRange(today.Subtract(TimeSpan.FromDays(3)), today));
            ((IAcceptData<bool>) reports).SetData(true);
            // After the valid range is saved, SetData(true) has the reports reload, so they hold
            // the four readings from days one and two: 60, 100, 120 and 200.
            Assert.Equal(4, reports.LogBookEntries.Count);
            var statistics = _container.Resolve<TrendStatisticsViewModel>().BgTrendStatistics;
            statistics.ReloadData();
            Assert.Equal(4, statistics.GetTotalNumberOfTests());
            // Average (60 + 100 + 120 + 200) / 4 = 120; 60 is the one reading under the hypo limit
            // of 70.
            Assert.Equal(120m, statistics.GetTotalAverageBg().Value.DomainValue.ValueInMgdl());
            Assert.Equal(1, statistics.GetTotalHypoglycemicRangeCount());
            // 100 and 120 lie in 80..140, so 2 of 4 gives 50%; only 200 lies above, so 1 of 4
            // gives 25%.
            Assert.Equal(50, statistics.GetTotalWithinTargetRangePercentage());
            Assert.Equal(25, statistics.GetTotalAboveTargetRangePercentage());
        }

        public void Dispose()
        {
            // The container is disposed before the database file is deleted, which ends the
            // container's use of the file first.
            _container.Dispose();
            File.Delete(_builder.DatabasePath);
        }
    }
}
