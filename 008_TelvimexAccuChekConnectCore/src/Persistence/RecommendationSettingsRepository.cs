/*
 * Stores recommendation settings per logbook entry uuid, where several rows may share a uuid and
 * reads pick the newest by TimeStamp. Saving by insert and saving by upsert both return the
 * database id and also write it onto the domain settings.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class RecommendationSettingsRepository : BaseRepository<RecommendationSettingsDbItem>, IRecommendationSettingsRepository
    {
        private readonly RecommendationSettingsModelConverter _converter;

        public RecommendationSettingsRepository(IDatabaseConnectionFactory connectionFactory, RecommendationSettingsModelConverter converter)
            : base(connectionFactory)
        {
            _converter = converter;
        }


        public RecommendationSettings Get(string logBookEntryUuid)
        {
            return _converter.ConvertToDomainModel(
                        WithConnection(connection => connection.Table<RecommendationSettingsDbItem>()
                        .Where(dbItem => dbItem.LogBookEntryUuid == logBookEntryUuid).OrderByDescending(dbItem => dbItem.TimeStamp).FirstOrDefault()));
        }


        public int Save(RecommendationSettings recommendationSettings)
        {
            return Save(recommendationSettings, false);
        }

        public int SaveViaInsert(RecommendationSettings recommendationSettings)
        {
            return Save(recommendationSettings, true);
        }

        private int Save(RecommendationSettings recommendationSettings, bool forceInsert)
        {
            var item = _converter.ConvertToPersistenceModel(recommendationSettings);

            if (forceInsert)
            {
                // Here the id comes from Insert's return value rather than from the item.
                var id = Insert(item);
                recommendationSettings.Id = id;
                return id;
            }
            
            var insertId = Upsert(item);
            recommendationSettings.Id = insertId;
            return insertId;
        }

        public void DeleteRecommendationSettingsForLogBookEntry(string logBookEntryUuid)
        {
            // Removes every settings row for the uuid, not only the newest.
            WithConnection(connection =>
                        connection.Table<RecommendationSettingsDbItem>().Delete(dbItem => dbItem.LogBookEntryUuid == logBookEntryUuid));
        }
    }
}
