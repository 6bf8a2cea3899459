using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Output data provided by the Bolus Calculator module
    /// Numeric values are stored platform independent in two's complement representation and big endian.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Data container.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Original field names from bolus calc.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "Unchanged field names from bolus calc.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Unchanged field from bolus calc.")]
    [JsonObject(MemberSerialization.OptOut)]
    [DataContract(Name = "AdvRec_OUT", Namespace = "")]
    public class BolusCalculatorAdviceOutput
    {
        /// <summary>
        /// Type of content as bitmask regarding record contents - used bits:
        /// 0x002  Valid Carb Suggestion indicator, 0 - none valid, > 0 valid suggestion available
        /// 0x004  Correction higher then snack limit 0- no, 1 - yes
        /// 0x008  Hypo treatment needed 0- no, 1 - yes
        /// </summary>
        [DataMember(Name = "RecordContents", Order = 1)]
        public ushort RecordContents;

        /// <summary>
        /// Recommended Correction Bolus
        /// </summary>
        [DataMember(Name = "RecommendedCorrectionBolus", Order = 2)]
        public float RecommendedCorrectionBolus;

        /// <summary>
        /// Recommended Meal Bolus
        /// </summary>
        [DataMember(Name = "RecommendedMealBolus", Order = 3)]
        public float RecommendedMealBolus;

        /// <summary>
        /// Recommended Total Bolus
        /// </summary>
        [DataMember(Name = "RecommendedTotalBolus", Order = 4)]
        public float RecommendedTotalBolus;

        /// <summary>
        /// Carb Suggestion
        /// </summary>
        [DataMember(Name = "CarbSuggestion", Order = 5)]
        public float CarbSuggestion;

        /// <summary>
        /// Current Target
        /// </summary>
        [DataMember(Name = "CurrentTarget", Order = 6)]
        public float CurrentTarget;

        /// <summary>
        /// Correction Meal Increase
        /// </summary>
        [DataMember(Name = "CorrectionMealIncrease", Order = 7)]
        public float CorrectionMealIncrease;

        /// <summary>
        /// Correction Delta BG
        /// </summary>
        [DataMember(Name = "CorrectionDeltabG", Order = 8)]
        public float CorrectionDeltaBG;

        /// <summary>
        /// Currently Allowed BG
        /// </summary>
        [DataMember(Name = "CurrentlyAllowedbG", Order = 9)]
        public float CurrentlyAllowedBG;

        /// <summary>
        /// Current Delta BG
        /// </summary>
        [DataMember(Name = "CurrentDeltabG", Order = 10)]
        public float CurrentDeltaBG;

        /// <summary>
        /// Max Allowed BG
        /// </summary>
        [DataMember(Name = "MaxAllowedbG", Order = 11)]
        public float MaxAllowedBG;

        /// <summary>
        /// Record Cyclic Redundancy Check
        /// </summary>
        [DataMember(Name = "CRC", Order = 12)]
        public ushort Crc;

        /// <summary>
        /// Record Contents as Enum
        /// </summary>
        [JsonIgnore]
        public OutRecordContents RecordContentsAsEnum
        {
            // The cast does not validate. Only bits 0x002, 0x004 and 0x008 are documented, and any
            // other set bit passes through unchanged.
            get { return (OutRecordContents) RecordContents; }
        }

        /// <summary>
        /// Every field starts at zero. RecordContents 0 means no valid carb suggestion, correction
        /// not above the snack limit, and no hypo treatment needed.
        /// </summary>
        public BolusCalculatorAdviceOutput()
        {
        }

        /// <summary>
        /// Field-by-field copy. other must not be null, or the first read throws
        /// NullReferenceException. Every field is a value type, so the copy stays independent of
        /// the source. Crc is copied as is, not recomputed.
        /// </summary>
        public BolusCalculatorAdviceOutput(BolusCalculatorAdviceOutput other)
        {
            RecordContents = other.RecordContents;
            RecommendedCorrectionBolus = other.RecommendedCorrectionBolus;
            RecommendedMealBolus = other.RecommendedMealBolus;
            RecommendedTotalBolus = other.RecommendedTotalBolus;
            CarbSuggestion = other.CarbSuggestion;
            CurrentTarget = other.CurrentTarget;
            CorrectionMealIncrease = other.CorrectionMealIncrease;
            CorrectionDeltaBG = other.CorrectionDeltaBG;
            CurrentlyAllowedBG = other.CurrentlyAllowedBG;
            CurrentDeltaBG = other.CurrentDeltaBG;
            MaxAllowedBG = other.MaxAllowedBG;
            Crc = other.Crc;
        }
    }
}
