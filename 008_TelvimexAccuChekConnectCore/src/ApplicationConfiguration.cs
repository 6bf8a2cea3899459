/*
 * Maps the app's country code to default measurement units and to a default analytics setting.
 * ApplicationConfiguration takes an IApplicationMetadata in its constructor. It reads that
 * metadata's CountryCode again on every read of DefaultUnits or DefaultAnalyticsStatus, so nothing
 * is cached. DefaultUnits upper-cases the code and looks it up in a per-instance table of
 * UnitConfiguration objects, handing DefaultUnitConfiguration to the GetValue extension along with
 * the key. DefaultAnalyticsStatus forwards to GetAnalyticsDefaultStatus, which checks its own
 * hard-coded list of codes. That list is separate from the unit table, so a code can appear in one
 * and not the other.
 */
using System;
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Extensions.Dictionary;

namespace Telvimex.AccuChekConnect.Core
{
    public class ApplicationConfiguration : IApplicationConfiguration
    {
        /// <summary>
        /// Keys are upper-case two-letter codes, and the dictionary uses the default case-sensitive
        /// string comparer, so a lookup must upper-case first, as DefaultUnits does. Every entry
        /// uses Mmhg for blood pressure. Only US uses Lbs, only US and CA use Calorie, only AT and
        /// DE use BE for carbs, and only US, AT, DE and IT use Mgdl. Adding the same key twice in
        /// this initializer would throw ArgumentException when the class is constructed.
        /// </summary>
        private readonly Dictionary<string, UnitConfiguration> _unitConfiguration = new Dictionary<string, UnitConfiguration>
            {
                {"US", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mgdl,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Calorie,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Lbs
                    }},
                {"AU", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"AT", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mgdl,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.BE,
                        Weight = WeightUnit.Kg
                    }},
                {"DE", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mgdl,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.BE,
                        Weight = WeightUnit.Kg
                    }},
                {"CA", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Calorie,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"CN", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"DK", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"HK", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"IT", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mgdl,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"MY", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"NL", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"SI", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"ZA", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"CH", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"GB", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"SK", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"CZ", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"MO", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"MK", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"RS", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }},
                {"SE", new UnitConfiguration() {
                        Bg = BloodGlucoseUnit.Mmoll,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    }}
            }; 

        /// <summary>
        /// Passed to GetValue together with the lookup key in DefaultUnits; its five values are the
        /// same as those of the IT entry: Mgdl, Mmhg, Kcal, Grams and Kg.
        /// </summary>
        private readonly UnitConfiguration DefaultUnitConfiguration = new UnitConfiguration()
                    {
                        Bg = BloodGlucoseUnit.Mgdl,
                        Bp = BloodPressureUnit.Mmhg,
                        Meal = CalorieUnit.Kcal,
                        Carb = CarbUnit.Grams,
                        Weight = WeightUnit.Kg
                    };

        /// <summary>
        /// Supplies CountryCode, the only input to both DefaultUnits and GetAnalyticsDefaultStatus.
        /// </summary>
        private readonly IApplicationMetadata _metadata;
        public UnitConfiguration DefaultUnits
        {
            // CountryCode is upper-cased without a null-conditional, so a null code throws
            // NullReferenceException here, while GetAnalyticsDefaultStatus accepts null. For
            // example "de" becomes "DE" and selects Mgdl, Mmhg, Kcal, BE and Kg, and "us" selects
            // the one entry with Lbs.
            get { return _unitConfiguration.GetValue(_metadata.CountryCode.ToUpperInvariant(), DefaultUnitConfiguration); }
        }

        public bool DefaultAnalyticsStatus 
        { 
            get 
            {
                // Recomputed on each read rather than stored, so the result follows whatever
                // CountryCode the metadata holds at that moment.
                return GetAnalyticsDefaultStatus();
            } 
        }

        /// <summary>
        /// The metadata is stored without a null check, so a null argument only surfaces when a
        /// property is first read.
        /// </summary>
        public ApplicationConfiguration(IApplicationMetadata metadata)
        {
            _metadata = metadata;
        }

        /// <summary>
        /// Returns false for each code listed in the switch and true for any other code. For
        /// example "AU" gives false, and "US", "MY" and "ZA", which do have unit entries, give
        /// true. "FR" gives false even though it has no unit entry.
        /// </summary>
        public bool GetAnalyticsDefaultStatus()
        {
            // The code is upper-cased as in DefaultUnits, so "de" and "DE" both return false.
            // A null code gives true.
            switch(_metadata.CountryCode?.ToUpperInvariant())
            {
                // The listed codes are independent of the unit table: BE, FR, ES, PL, TW and
                // others here have no unit entry, while US, MY and ZA have unit entries but are
                // absent here.
                case "AT": 
                case "AU":
                case "BE":
                case "BG":
                case "BR":
                case "CA":
                case "CH":
                case "CN":
                case "CY":
                case "CZ":
                case "DE":
                case "DK":
                case "EE":
                case "ES":
                case "FI":
                case "FR":
                case "GB":
                case "GR":
                case "HK":
                case "HR":
                case "HU":
                case "IE":
                case "IL":
                case "IS":
                case "IT":
                case "LI":
                case "LT":
                case "LU":
                case "LV":
                case "MK":
                case "MO":
                case "MT":
                case "NL":
                case "NO":
                case "PL":
                case "PT":
                case "RO":
                case "RS":
                case "SE":
                case "SI":
                case "SK":
                case "TW":
                    return false;
                // Any code not matched by a case above lands here and yields true.
                default:
                    return true;
            }
        }
    }
}
