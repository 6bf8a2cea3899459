/*
 * Keeps the bolus settings as a single database row, converting between the domain BolusSettings
 * and BolusSettingsDbItem with the injected converter.
 */
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;



namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class BolusSettingsRepository : BaseRepository<BolusSettingsDbItem>, IBolusSettingsRepository
    {

        private readonly BolusSettingsConverter _converter;

        public BolusSettingsRepository(IDatabaseConnectionFactory connectionFactory, BolusSettingsConverter converter) : base(connectionFactory)
        {
            _converter = converter;
        }

        public BolusSettings GetBolusSettings()
        {
            return WithConnection(connection =>
            {
                // Enumerable.SingleOrDefault returns null for an empty table, which is mapped to
                // BolusSettings.None. It throws if more than one row exists.
                var bolusSettingsDbItem = connection.Table<BolusSettingsDbItem>().SingleOrDefault<BolusSettingsDbItem>();
                if (bolusSettingsDbItem == null)
                {
                    return BolusSettings.None;
                }
                else
                {
                    return _converter.ConvertToDomainModel(bolusSettingsDbItem);
                }
            });
        }

        public void SaveBolusSettings(BolusSettings bolusSettings)
        {
            // The timestamp is set on the caller's own object before conversion, so the caller
            // sees the new value as well.
            bolusSettings.TimeStamp = DateTimeWrapper.Now;
            WithConnection(connection =>
            {
                var bolusSettingsDbItem = _converter.ConvertToPersistenceModel(bolusSettings);
                // Forcing Id to SINGLETON_ID makes InsertOrReplace overwrite the one row instead
                // of adding another. This keeps the single-row rule that GetBolusSettings relies
                // on.
                bolusSettingsDbItem.Id = SINGLETON_ID;
                connection.InsertOrReplace(bolusSettingsDbItem);
            });
        }

        public void DeleteBolusSettings()
        {
            // After this, GetBolusSettings returns BolusSettings.None until the settings are saved
            // again.
            WithConnection(connection => connection.DeleteAll<BolusSettingsDbItem>());
        }

        const int SINGLETON_ID = 1;

    }
}
