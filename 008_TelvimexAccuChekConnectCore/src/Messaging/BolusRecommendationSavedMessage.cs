/*
 * Carries a recommendation together with the logbook entry it was saved with; both are fixed at
 * construction and read-only afterwards. AnalyticsMessageHandler reads RecType, recommended and
 * actual amounts, and the entry's BG and meal data from it, so neither should be null when
 * published.
 */
using Autofac;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using TinyMessenger;

namespace Telvimex.AccuChekConnect.Core.Messaging
{
    public class BolusRecommendationSavedMessage : TinyMessageBase
    {
        private readonly RecommendationAction _recommendation;
        private readonly LogBookEntry _logBookEntry;

        public RecommendationAction Recommendation
        {
            get { return _recommendation; }
        }

        public LogBookEntry LogBookEntry
        {
            get { return _logBookEntry; }
        }

        public BolusRecommendationSavedMessage(object sender, RecommendationAction recommendation, LogBookEntry logBookEntry)
            : base(sender)
        {
            _recommendation = recommendation;
            _logBookEntry = logBookEntry;
        }
    }
}
