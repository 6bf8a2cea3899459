using System;

using SQLite;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    /// <summary>
    /// One row per logbook entry. LogBookEntryUuid is unique, so inserting a second action for the
    /// same entry fails with a constraint error instead of adding a row.
    /// </summary>
    public class RecommendationActionDbItem : IDbItem
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string RecSettingsId { get; set; }

        /// <summary>
        /// Gets or sets the type of the recommendation.
        /// </summary>
        public string RecommendationType { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        public Int64 Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the recommended total insulin dose.
        /// </summary>
        public double? RecTotalInject { get; set; }

        /// <summary>
        /// Gets or sets the recommended units of BG (glucose) insulin dose.
        /// </summary>
        public double? RecBgInject { get; set; }

        /// <summary>
        /// Gets or sets the recommended units of carbohydrate insulin dose.
        /// </summary>
        public double? RecCarbInject { get; set; }

        /// <summary>
        /// Gets or sets the recommended grams of carbohydrate to eat.
        /// </summary>
        public double? RecCarbEat { get; set; }

        /// <summary>
        /// Gets or sets the actual units of fast acting insulin administered.
        /// </summary>
        public double? ActualInsulin { get; set; }

        /// <summary>
        /// Gets or sets the actual grams of carbohydrate consumed.
        /// </summary>
        public double? ActualCarbs { get; set; }

        public string EffectLabel { get; set; }

        public string EffectType { get; set; }

        /// <summary>
        /// Nullable so that "no effect recorded" is kept apart from a recorded 0.
        /// </summary>
        public int? Effect { get; set; }

        /// <summary>
        /// Gets or sets the uuid of the entries associated with this action
        /// </summary>
        [Unique]
        public string LogBookEntryUuid { get; set; }

        /// <summary>
        /// The insulin and calculator columns are plain strings. This table does not check their
        /// format.
        /// </summary>
        public string FastActingInsulin { get; set; }

        public string CalculatorInput { get; set; }

        public string CalculatorOutput { get; set; }
    }
}
