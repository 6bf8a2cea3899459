/*
 * Stores RecommendationSettings per log book entry uuid. Both save paths return an int, while
 * lookup and delete go by uuid.
 */
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IRecommendationSettingsRepository : IRepository
    {
        RecommendationSettings Get(string logBookEntryUuid);
        int Save(RecommendationSettings recommendationSettings);
        int SaveViaInsert(RecommendationSettings recommendationSettings);

        void DeleteRecommendationSettingsForLogBookEntry(string logBookEntryUuid);
    }
}
