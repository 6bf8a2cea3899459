/*
 * Converts recommendation settings snapshots between domain objects and database rows, storing
 * their nested parts as JSON text. Bolus settings are first turned into the legacy bolus settings
 * shape by the injected LegacyBolusSettingsConverter and serialized in that form; loading parses
 * that shape and converts it back. Time blocks, exercises and health states are serialized
 * directly as lists. Null parts become null columns, and empty columns become null parts.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Legacy.Converters;
using Telvimex.AccuChekConnect.Core.Legacy.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class RecommendationSettingsModelConverter
    {
        /// <summary>
        /// Used in both directions, so the stored bolus JSON follows the legacy model's layout, not
        /// the BolusSettings class.
        /// </summary>
        private readonly LegacyBolusSettingsConverter _legacyBolusSettingsConverter;

        public RecommendationSettingsModelConverter(LegacyBolusSettingsConverter legacyBolusSettingsConverter)
        {
            _legacyBolusSettingsConverter = legacyBolusSettingsConverter;
        }

        public RecommendationSettingsDbItem ConvertToPersistenceModel(RecommendationSettings domainModel)
        {
            // Health states are written to the HealthEvents column and read back as a
            // List<HealthEvent>.
            var result = new RecommendationSettingsDbItem
            {
                Id = domainModel.Id,
                LogBookEntryUuid = domainModel.LogbookEntryUUID,
                TimeStamp = domainModel.TimeStamp.TimeInMillisSinceJan1970,
                RecType = domainModel.RecType,
                BolusSettings = this.SerializeBolusSettings(domainModel.BolusSettings),
                TimeBlocks = this.Serialize(domainModel.TimeBlocks),
                Exercises = this.Serialize(domainModel.Exercises),
                HealthEvents = this.Serialize(domainModel.HealthStates)
            };
            return result;
        }

        public RecommendationSettings ConvertToDomainModel(RecommendationSettingsDbItem dbItem)
        {
            if (dbItem == null)
            {
                return null;
            }
            var id = dbItem.Id;
            var timestamp = new DateTimeWrapper(dbItem.TimeStamp);

            // Each JSON column is deserialized into a concrete List type, and the arguments must
            // follow the constructor's positional order.
            var result = new RecommendationSettings(id,
                dbItem.LogBookEntryUuid,
                timestamp,
                dbItem.RecType,
                this.DeserializeBolusSettings(dbItem.BolusSettings),
                this.Deserialize<List<TimeBlock>>(dbItem.TimeBlocks),
                this.Deserialize<List<ExerciseType>>(dbItem.Exercises),
                this.Deserialize<List<HealthEvent>>(dbItem.HealthEvents));
            return result;
        }

        private T Deserialize<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        private string Serialize<T>(T item) where T : class
        {
            if (item == null)
            {
                return null;
            }
            return JsonConvert.SerializeObject(item);
        }

        private string SerializeBolusSettings(BolusSettings bolusSettings)
        {
            if (bolusSettings == null)
            {
                return null;
            }
            var legacy = this._legacyBolusSettingsConverter.ConvertToLegacyDomainModel(bolusSettings);
            return JsonConvert.SerializeObject(legacy);
        }

        private BolusSettings DeserializeBolusSettings(string bolusSettings)
        {
            // Uses IsNullOrWhiteSpace, unlike the generic Deserialize, so a column holding only
            // spaces also yields null instead of reaching Json.NET.
            if (string.IsNullOrWhiteSpace(bolusSettings))
            {
                return null;
            }
            var legacy = JsonConvert.DeserializeObject<LegacyBolusSettings>(bolusSettings);
            return this._legacyBolusSettingsConverter.ConvertToDomainModel(legacy);
        }
    }
}
