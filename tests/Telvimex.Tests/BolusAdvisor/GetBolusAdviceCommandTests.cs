/*
 * Builds a GetBolusAdviceCommand whose latest logbook entry has a chosen glucose value, against a
 * hypo target of 70 mg/dL. It then records which navigator calls the command makes. Each test
 * checks the sequence of navigation call names, and for the hypo case the AdvisorInputs passed
 * along.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.Tests.Core;
using Telvimex.Tests.Presentation;
using TinyMessenger;
using Xunit;

namespace Telvimex.Tests.BolusAdvisor
{
    /// <summary>
    /// The bolus-advice command opens the advisor from home, and shows the hypo advice instead when
    /// the latest reading is below the hypo target, from home and after a meter transfer alike.
    /// </summary>
    public class GetBolusAdviceCommandTests
    {
        /// <summary>
        /// Fake record of the navigator from the most recent CreateCommand. Each new command
        /// replaces it, so Navigations only sees that command's calls.
        /// </summary>
        private Fake _navigator;

        /// <summary>
        /// Wires the command so its latest entry time points at one meter entry with the given
        /// glucose value. The logbook returns that entry for any id, and the entry always counts as
        /// one for recommendation.
        /// </summary>
        private GetBolusAdviceCommand CreateCommand(decimal latestBgMgdl, bool fixedMealAdvisor)
        {
            var entry = LogBookEntry.NewFromMeter(new Bg(latestBgMgdl, BloodGlucoseUnit.Mgdl), new TestDisplayUnits());
            var entryTimes = Fake.Of<IEntryTimeRepository>();
            Fake.Of(entryTimes).Answers["GetLatestEntryTime"] = args => new EntryTime(entry.Uuid, 1000L, 0L);
            var logBook = Fake.Of<ILogBookEntryRepository>();
            Fake.Of(logBook).Answers["GetEntry"] = args => entry;
            var statusHelper = Fake.Of<IRecommendationStatusHelper>();
            Fake.Of(statusHelper).Answers["IsEntryForRecommendation"] = args => true;
            // With the hypo target at 70 mg/dL, 120 reads as above it and 60 as below it.
            var settings = SettingsDouble.Create(new Dictionary<string, object>
            {
                { "BgTargetHypo", new Bg(70, BloodGlucoseUnit.Mgdl) },
                { "UseFixedMealAdvisor", fixedMealAdvisor }
            });
            var navigator = Fake.Of<IBolusNavigator>();
            _navigator = Fake.Of(navigator);
            return new GetBolusAdviceCommand(navigator, logBook, entryTimes,
                statusHelper, settings, Fake.Of<IAdvisorRecommendationViewModel>(),
                new TinyMessengerHub());
        }

        private string[] Navigations()
        {
            // Names of the recorded navigator calls, in call order.
            return _navigator.Calls.Select(c => c.Name).ToArray();
        }

        [Fact]
        public void FromHomeTheInputsOfTheAdvisorInUseOpenAndAfterAMeterTransferNothingOpens()
        {
            CreateCommand(120, false).Execute(true);
            Assert.Equal(new[] { "ShowCarbCountingAdviceInputs" }, Navigations());

            CreateCommand(120, true).Execute(true);
            Assert.Equal(new[] { "ShowFixedMealAdviceInputs" }, Navigations());

            // Execute(false) stands for a start after a meter transfer. With 120 mg/dL it makes no
            // navigator call.
            CreateCommand(120, false).Execute(false);
            Assert.Empty(Navigations());
        }

        [Fact]
        public void AReadingBelowTheHypoTargetShowsTheHypoAdviceEvenAfterAMeterTransfer()
        {
            foreach (var fromHome in new[] { true, false })
            {
                CreateCommand(60, false).Execute(fromHome);
                // Exactly one navigation happens, whichever path the command was started from.
                var call = Assert.Single(_navigator.Calls);
                Assert.Equal("ShowAdviceRecommendation", call.Name);
                Assert.True(((AdvisorInputs) call.Args[0]).FromHypoWarning);
            }
        }
    }
}
