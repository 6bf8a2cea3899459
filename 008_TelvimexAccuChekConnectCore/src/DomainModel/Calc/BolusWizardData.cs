/*
 * Plain mutable property bag with no logic: fixed-meal insulin doses keyed by meal, two navigation
 * flags and the bolus settings. MealRise is the only member read and written through a custom
 * Json.NET converter, BgJsonConverter.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Telvimex.AccuChekConnect.Core.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    public class BolusWizardData
    {
        /// <summary>
        /// Has no initializer, so it is null until a caller assigns a dictionary.
        /// </summary>
        public Dictionary<FixedMeal, double?> FixedMealInsulinDoses { get; set; }

        public bool NavigatedFromHome { get; set; }

        public bool NavigatedFromSettings { get; set; }

        #region Properties

        public TargetRange TargetRange { get; set; }
        [JsonConverter(typeof(BgJsonConverter))]
        public Bg MealRise { get; set; }
        public CarbRatio CarbRatio { get; set; }
        public InsulinSensitivity InsulinSensitivity { get; set; }
        public double? MaxInsulinDose { get; set; }
        public double? BolusIncrement { get; set; }
        public bool IsForFmdba { get; set; }

        #endregion
    }
}
