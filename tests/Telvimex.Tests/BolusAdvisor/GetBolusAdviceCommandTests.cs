using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Navigation.Data;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.BolusAdvisor;
using Telvimex.AccuChekConnect.Presentation.LogBook;
using Telvimex.Tests.Core;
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
        /// Records each call on an interface and answers from the values a test gives by name.
        /// </summary>
        public class Recorder : DispatchProxy
        {
            public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

            public static T Create<T>(out Recorder recorder) where T : class
            {
                var proxy = Create<T, Recorder>();
                recorder = (Recorder) (object) proxy;
                return proxy;
            }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                Calls.Add(new KeyValuePair<string, object[]>(targetMethod.Name, args));
                object value;
                if (Answers.TryGetValue(targetMethod.Name, out value))
                {
                    return value;
                }
                var type = targetMethod.ReturnType;
                return type.IsValueType && type != typeof(void) ? System.Activator.CreateInstance(type) : null;
            }
        }

        private Recorder _navigator;

        private GetBolusAdviceCommand CreateCommand(decimal latestBgMgdl, bool fixedMealAdvisor)
        {
            var entry = LogBookEntry.NewFromMeter(new Bg(latestBgMgdl, BloodGlucoseUnit.Mgdl), new TestDisplayUnits());
            Recorder times, entries, helper, recommendation;
            var entryTimes = Recorder.Create<IEntryTimeRepository>(out times);
            times.Answers["GetLatestEntryTime"] = new EntryTime(entry.Uuid, 1000L, 0L);
            var logBook = Recorder.Create<ILogBookEntryRepository>(out entries);
            entries.Answers["GetEntry"] = entry;
            var statusHelper = Recorder.Create<IRecommendationStatusHelper>(out helper);
            helper.Answers["IsEntryForRecommendation"] = true;
            var settings = SettingsDouble.Create(new Dictionary<string, object>
            {
                { "BgTargetHypo", new Bg(70, BloodGlucoseUnit.Mgdl) },
                { "UseFixedMealAdvisor", fixedMealAdvisor }
            });
            return new GetBolusAdviceCommand(Recorder.Create<IBolusNavigator>(out _navigator), logBook, entryTimes,
                statusHelper, settings, Recorder.Create<IAdvisorRecommendationViewModel>(out recommendation),
                new TinyMessengerHub());
        }

        private string[] Navigations()
        {
            return _navigator.Calls.Select(c => c.Key).ToArray();
        }

        [Fact]
        public void FromHomeTheInputsOfTheAdvisorInUseOpenAndAfterAMeterTransferNothingOpens()
        {
            CreateCommand(120, false).Execute(true);
            Assert.Equal(new[] { "ShowCarbCountingAdviceInputs" }, Navigations());

            CreateCommand(120, true).Execute(true);
            Assert.Equal(new[] { "ShowFixedMealAdviceInputs" }, Navigations());

            CreateCommand(120, false).Execute(false);
            Assert.Empty(Navigations());
        }

        [Fact]
        public void AReadingBelowTheHypoTargetShowsTheHypoAdviceEvenAfterAMeterTransfer()
        {
            foreach (var fromHome in new[] { true, false })
            {
                CreateCommand(60, false).Execute(fromHome);
                var call = Assert.Single(_navigator.Calls);
                Assert.Equal("ShowAdviceRecommendation", call.Key);
                Assert.True(((AdvisorInputs) call.Value[0]).FromHypoWarning);
            }
        }
    }
}
