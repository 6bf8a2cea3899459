/*
 * Converts recommendation actions between domain objects and database rows. Both nullable enums
 * are stored by name and parsed back with Enum.Parse, and the timestamp is stored as milliseconds
 * since 1970. The bolus calculator input and output are stored as Json.NET strings. The private
 * Serialize and Deserialize helpers turn a null object into a null column and an empty column back
 * into null, so an absent calculator payload stays absent across a round trip.
 */
using Newtonsoft.Json;

using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    public class RecommendationActionModelConverter
    {
        public RecommendationActionDbItem ConvertToPersistenceModel(RecommendationAction recommendationAction)
        {
            // RecType?.ToString() and EffectType?.ToString() give null for an unset enum, and the
            // read path turns that null back into an unset enum through its IsNullOrEmpty check.
            var result = new RecommendationActionDbItem
            {
                Id = recommendationAction.Id,
                RecSettingsId = recommendationAction.RecommendationSettingsId,
                RecommendationType = recommendationAction.RecType?.ToString(),
                Timestamp = recommendationAction.TimeStamp.TimeInMillisSinceJan1970,
                RecTotalInject = recommendationAction.RecTotalInject,
                RecBgInject = recommendationAction.RecBgInject,
                RecCarbInject = recommendationAction.RecCarbInject,
                RecCarbEat = recommendationAction.RecCarbEat,
                ActualInsulin = recommendationAction.ActualInsulin,
                ActualCarbs = recommendationAction.ActualCarbs,
                EffectLabel = recommendationAction.EffectLabel,
                EffectType = recommendationAction.EffectType?.ToString(),
                Effect = recommendationAction.Effect,
                LogBookEntryUuid = recommendationAction.LogbookEntryUUID,
                FastActingInsulin = recommendationAction.FastActingInsulin,
                CalculatorInput = this.Serialize(recommendationAction.CalcInput),
                CalculatorOutput = this.Serialize(recommendationAction.CalcOutput)
            };
            return result;
        }

        public RecommendationAction ConvertToDomainModel(RecommendationActionDbItem dbItem)
        {
            if (dbItem == null)
            {
                return null;
            }
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that no
            // longer exists in the enum, so renaming an enum member breaks reading rows saved
            // earlier.
            HeEventType? effectType = string.IsNullOrEmpty(dbItem.EffectType)
                ? null
                : (HeEventType?)System.Enum.Parse(typeof(HeEventType), dbItem.EffectType);
            RecommendationAction.RecommendationType? recType = string.IsNullOrEmpty(dbItem.RecommendationType)
                ? null
                : (RecommendationAction.RecommendationType?)System.Enum.Parse(typeof(RecommendationAction.RecommendationType), dbItem.RecommendationType);

            // The constructor is positional, so the arguments must follow its order, where the
            // effect type comes before the effect label. FastActingInsulin has no constructor
            // parameter and is set afterwards.
            var result = new RecommendationAction(dbItem.Id,
                new DateTimeWrapper(dbItem.Timestamp),
                dbItem.RecSettingsId,
                recType,
                dbItem.RecTotalInject,
                dbItem.RecBgInject,
                dbItem.RecCarbInject,
                dbItem.RecCarbEat,
                dbItem.ActualInsulin,
                dbItem.ActualCarbs,
                effectType,
                dbItem.EffectLabel,
                dbItem.Effect,
                dbItem.LogBookEntryUuid,
                this.Deserialize<BolusCalculatorAdviceInput>(dbItem.CalculatorInput),
                this.Deserialize<BolusCalculatorAdviceOutput>(dbItem.CalculatorOutput))
            {
                FastActingInsulin = dbItem.FastActingInsulin
            };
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
            // The null guard keeps the column null; Json.NET would otherwise write the text
            // "null".
            if (item == null)
            {
                return null;
            }
            return JsonConvert.SerializeObject(item);
        }
    }
}
