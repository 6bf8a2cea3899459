/*
 * Runs the bolus calculator module as a container would build it. The container gets a context, an
 * event recorder, display units and user-setting defaults, and resolves any other concrete type on
 * demand. The first test runs the regression scenarios. The second passes the integrity tester on
 * the file that ships, then feeds it a copy with one expected value changed and expects one
 * tracked failure. The third drives the dual calculator through its setup calls with an oversized
 * carb amount. It expects both an exception and an error event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.ResolveAnything;
using Telvimex.AccuChekConnect.BolusCalculator;
using Telvimex.AccuChekConnect.BolusCalculator.Integrity;
using Telvimex.AccuChekConnect.BolusCalculator.Regression;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Analytics;
using Xunit;

namespace Telvimex.Tests.Bolus
{
    /// <summary>
    /// The dual calculator, the regression scenarios and the integrity tester as the app's container
    /// builds them from BolusCalculatorModule, with both engines behind the JNI binding.
    /// </summary>
    public class DualBolusCalculatorTests
    {
        /// <summary>
        /// Minimal IDisplayUnits with settable properties. Every property starts at its enum
        /// default.
        /// </summary>
        private sealed class Units : IDisplayUnits
        {
            public BloodGlucoseUnit BgUnit { get; set; }
            public BloodPressureUnit BloodPressureUnit { get; set; }
            public CarbUnit CarbUnit { get; set; }
            public WeightUnit WeightUnit { get; set; }
            public CalorieUnit CalorieUnit { get; set; }
        }

        private sealed class Events : IEventTracker
        {
            /// <summary>
            /// Only the label of each tracked event is kept, so tests can assert exactly which
            /// failures were reported and in what order.
            /// </summary>
            public readonly List<string> Tracked = new List<string>();
            public void TrackEvent(string category, string action, string label, int value) { Tracked.Add(label); }
            public void TrackView(string screenName) { }
        }

        /// <summary>
        /// Serves fixed text as the integrity test file, encoded as UTF-8 in a fresh MemoryStream
        /// on each GetFileAsync call.
        /// </summary>
        private sealed class EditedTests : IProvideIntegrityTests
        {
            private readonly string _text;
            public EditedTests(string text) { _text = text; }
            public Task<Stream> GetFileAsync() { return Task.FromResult<Stream>(new MemoryStream(Encoding.UTF8.GetBytes(_text))); }
        }

        private readonly Events _events = new Events();
        private readonly IContainer _container;

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own container and an empty
        /// event list.
        /// </summary>
        public DualBolusCalculatorTests()
        {
            // The host registers each part's resources at start; the raw file ships beside the app.
            Android.Content.Res.ResourceTable.Register(typeof(Telvimex.AccuChekConnect.BolusCalculator.Resource));
            var builder = new ContainerBuilder();
            builder.RegisterInstance(Android.App.Application.Context).As<Android.Content.Context>();
            builder.RegisterInstance(_events).As<IEventTracker>();
            builder.RegisterInstance(new Units()).As<IDisplayUnits>();
            // Registered as its own type, so anything needing UserSettingsDefaults receives this
            // instance.
            builder.RegisterInstance(new UserSettingsDefaults(null, null));
            builder.RegisterModule(new BolusCalculatorModule());
            // Lets Autofac build any concrete type that has no registration, so module parts whose
            // dependencies are plain classes still resolve.
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            _container = builder.Build();
        }

        [Fact]
        public void BothRegressionScenariosPassThroughBothEngines()
        {
            Assert.True(_container.Resolve<ICalculatorRegressionTester>().RunRegressionTest());
        }

        [Fact]
        public async Task IntegrityTesterPassesOnTheShippedFileAndFailsWhenAnExpectedValueChanges()
        {
            Assert.True(await _container.Resolve<IBolusCalculatorIntegrityTester>().ExecuteTestAsync());
            // A passing run must track no events. The failure assertion below relies on the list
            // still being empty here.
            Assert.Empty(_events.Tracked);

            string text;
            // The file is read through the registered provider, so the edit below starts from the
            // shipped content.
            using (var reader = new StreamReader(await _container.Resolve<IProvideIntegrityTests>().GetFileAsync()))
            {
                text = reader.ReadToEnd();
            }
            // Changing one expected meal bolus from 3 to 3.5 makes the engines' real result
            // disagree with the file.
            string edited = text.Replace("<RecommendedMealBolus>3</RecommendedMealBolus>", "<RecommendedMealBolus>3.5</RecommendedMealBolus>");
            // Guards the test itself: if the shipped file lacked this exact element, the replace
            // would do nothing and the failure below would prove nothing.
            Assert.NotEqual(text, edited);
            // The tester is built by hand so the edited provider replaces the shipped one, while
            // both engines and the event recorder are the container's.
            var tester = new BolusCalculatorIntegrityTester(_container.Resolve<IPlatformBolusCalculator1>(),
                _container.Resolve<IPlatformBolusCalculator2>(), new EditedTests(edited), _events);
            Assert.False(await tester.ExecuteTestAsync());
            Assert.Equal(new[] { "applicationIntegrityFailedRegressionTests" }, _events.Tracked);
        }

        [Fact]
        public void CarbsOutOfTheEngineRangeRaiseTheReturnedErrorCode()
        {
            var calculator = _container.Resolve<IDualBolusCalculator>();
            var errors = new List<BolusCalculatorError>();
            // Collects the error code carried by each ErrorMessage event, so the test can check
            // exactly one code was raised.
            calculator.ErrorMessage += (sender, e) => errors.Add(e.ErrorMessages);
            var time = new DateTimeWrapper(2013, 11, 5, 8, 32, 0);
            // At 10 g per unit, the 300 g meal below asks for 30 U from carbs alone, which is
            // under the 50 U MaxInsulinDose.
            var settings = new BolusSettings
            {
                CompletedBasicSetup = true, MaxInsulinDose = 50.0, MealRise = 89.0, SnackSize = 22.0, BolusIncrement = 0.5f,
                ActingTime = new TimeSpan(4, 0, 0), OffsetTime = new TimeSpan(1, 0, 0),
                TargetRange = new TargetRange(new Bg(140m, BloodGlucoseUnit.MilligramsPerDeciliter), new Bg(80m, BloodGlucoseUnit.MilligramsPerDeciliter)),
                CarbRatio = new CarbRatio(new Carb(10m, CarbUnit.Grams), 1f),
                InsulinSensitivity = new InsulinSensitivity(new Bg(40m, BloodGlucoseUnit.MilligramsPerDeciliter), 1)
            };
            var entry = new LogBookEntry(new Units())
            {
                Timestamp = time,
                BgValue = { DomainValue = new Bg(150, BloodGlucoseUnit.MilligramsPerDeciliter) },
                Meal = Meal.WithCarbAmount(new Carb(300, CarbUnit.Grams))
            };
            // The calculator is reset, then given units, advisor timestamps, hypo value, settings
            // and the current time before the record is set. The computation below runs on that
            // configured state.
            calculator.ResetCalculator();
            calculator.SetUnits(BloodGlucoseUnit.MilligramsPerDeciliter, CarbUnit.Grams);
            calculator.SetAdvisorEnabledDisabledTimestamps(0, time.TimeInMillisSinceJan1970);
            calculator.SetHypoValue(64);
            calculator.SetBolusSettings(settings, new List<TimeBlock>());
            calculator.SetCurrentDateTime(time.TimeInMillisSinceJan1970);
            // Setting the record must succeed, so the failure below comes from the computation and
            // not from the input.
            Assert.True(calculator.SetBolusAdviceCurrentRecord(entry, new RecommendationAction(), null,
                new EntryTime(entry.Uuid, time.TimeInMillisSinceJan1970, 0L), false, false));

            // The engine's error code arrives two ways: as a thrown
            // BolusCalculatorGeneralException and as a single ErrorMessage event.
            Assert.Throws<BolusCalculatorGeneralException>(() => calculator.ComputeRecommendedTotalBolus(new BolusCalculatorAdviceOutput()));
            Assert.Equal(new[] { BolusCalculatorError.I_ERROR_CODE_RETURNED }, errors);
        }
    }
}
