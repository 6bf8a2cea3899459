/*
 * Stores RecommendationAction records keyed by log book entry uuid. One record is fetched or
 * deleted per uuid, and all can be listed.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IRecommendationActionRepository : IRepository
    {
        void Save(RecommendationAction recommendationAction);

        /// <summary>
        /// Like Save, it returns nothing, unlike the int-returning insert in other repositories
        /// here.
        /// </summary>
        void SaveViaInsert(RecommendationAction recommendationAction);

        void DeleteRecommendationActionForLogBookEntry(string logBookEntryUuid);

        RecommendationAction Get(string logBookEntryUuid);

        IEnumerable<RecommendationAction> GetAll();
    }
}
