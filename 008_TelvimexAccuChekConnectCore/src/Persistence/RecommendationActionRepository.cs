/*
 * Stores recommendation actions keyed by logbook entry uuid. Both public save methods funnel into
 * one private Save, which either forces a plain insert or upserts. In both cases it copies the
 * resulting database id back onto the domain action.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using SQLite;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class RecommendationActionRepository : BaseRepository<RecommendationActionDbItem>, IRecommendationActionRepository
    {
        private readonly RecommendationActionModelConverter _converter;

        public RecommendationActionRepository(IDatabaseConnectionFactory connectionFactory, RecommendationActionModelConverter converter)
            : base(connectionFactory)
        {
            _converter = converter;
        }

        public void Save(RecommendationAction recommendationAction)
        {
            Save(recommendationAction, false);
        }

        public void SaveViaInsert(RecommendationAction recommendationAction)
        {
            Save(recommendationAction, true);
        }

        private void Save(RecommendationAction item, bool forceInsert)
        {
            var recommendationAction = _converter.ConvertToPersistenceModel(item);

            if (forceInsert)
            {
                Insert(recommendationAction);
                // The id is read from the persistence item after Insert, so this path relies on
                // Insert filling in that item's Id.
                item.Id = recommendationAction.Id;
            }
            else
            {
                item.Id = Upsert(recommendationAction);
            }
        }

        public void DeleteRecommendationActionForLogBookEntry(string logBookEntryUuid)
        {
            WithConnection(connection => 
                        connection.Table<RecommendationActionDbItem>().Delete(dbItem => dbItem.LogBookEntryUuid == logBookEntryUuid));
        }

        public RecommendationAction Get(string logBookEntryUuid)
        {
            return WithConnection(connection =>
                        connection.Table<RecommendationActionDbItem>().Where(dbItem => dbItem.LogBookEntryUuid == logBookEntryUuid)
                            .ToList().Select(d => _converter.ConvertToDomainModel(d)).FirstOrDefault());
        }

        public IEnumerable<RecommendationAction> GetAll()
        {
            // Only the row load happens inside WithConnection; Select is lazy, so each conversion
            // runs later as the caller enumerates the result.
            return WithConnection(connection => connection.Table<RecommendationActionDbItem>().ToList().Select(_converter.ConvertToDomainModel));
        }
    }
}
