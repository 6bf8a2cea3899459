/*
 * Convert builds one flat list of device parameters in a fixed order: time stamp, advice status
 * and type, units and hypo limit, then bolus settings, health and exercise effects, and time
 * blocks. Every entry goes through Add. Numbers go through AddNumber, which drops missing values
 * and writes both an invariant text value and a culture-formatted numeric value. The static arrays
 * map a slot position to its parameter type, and their lengths cap how many events or blocks are
 * sent. The list is finally wrapped in a new Device that copies the given device's serial number
 * and model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web.Api;
using Telvimex.AccuChekConnect.Core.Web.Model;
using DeviceSettings = Telvimex.AccuChekConnect.Core.Web.Api.DeviceSettings;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Web.Converters
{
    /// <summary>
    /// Turns the bolus advisor settings into the device settings sent to the web: one device (the
    /// app) whose parameters carry the advice settings, the health event and exercise effects and
    /// the time blocks. Glucose values are sent in mg/dL and carbohydrates in grams, whatever the
    /// display units; the units themselves are sent as parameters too.
    /// </summary>
    public static class BolusSettingsToWebBolusSettingsConverter
    {
        /// <summary>
        /// The advice type value sent when the fixed-meal advisor is on; the carb-counting value
        /// below is sent otherwise.
        /// </summary>
        private const string AdviceTypeFixedMeal = "cdf.resq.advice.type.fmdba";
        private const string AdviceTypeCarbCounting = "cdf.resq.advice.type.cc";

        /// <summary>
        /// Ten custom health event slots, filled in the order non-preset events appear; any further
        /// events are dropped.
        /// </summary>
        private static readonly EDeviceParamterType[] HealthEventCustom =
            {
                EDeviceParamterType.HealthEventCustom1, EDeviceParamterType.HealthEventCustom2, EDeviceParamterType.HealthEventCustom3,
                EDeviceParamterType.HealthEventCustom4, EDeviceParamterType.HealthEventCustom5, EDeviceParamterType.HealthEventCustom6,
                EDeviceParamterType.HealthEventCustom7, EDeviceParamterType.HealthEventCustom8, EDeviceParamterType.HealthEventCustom9,
                EDeviceParamterType.HealthEventCustom10
            };

        /// <summary>
        /// Nine exercise slots; exercises past the ninth are not sent.
        /// </summary>
        private static readonly EDeviceParamterType[] ExerciseEventCustom =
            {
                EDeviceParamterType.ExerciseEventCustom1, EDeviceParamterType.ExerciseEventCustom2, EDeviceParamterType.ExerciseEventCustom3,
                EDeviceParamterType.ExerciseEventCustom4, EDeviceParamterType.ExerciseEventCustom5, EDeviceParamterType.ExerciseEventCustom6,
                EDeviceParamterType.ExerciseEventCustom7, EDeviceParamterType.ExerciseEventCustom8, EDeviceParamterType.ExerciseEventCustom9
            };

        /// <summary>
        /// This array and the per-block arrays below are all indexed by the same block position, so
        /// each has eight entries and at most eight blocks are sent.
        /// </summary>
        private static readonly EDeviceParamterType[] TimeBlockStart =
            {
                EDeviceParamterType.TimeBlockStart1, EDeviceParamterType.TimeBlockStart2, EDeviceParamterType.TimeBlockStart3, EDeviceParamterType.TimeBlockStart4,
                EDeviceParamterType.TimeBlockStart5, EDeviceParamterType.TimeBlockStart6, EDeviceParamterType.TimeBlockStart7, EDeviceParamterType.TimeBlockStart8
            };

        private static readonly EDeviceParamterType[] TimeBlockEnd =
            {
                EDeviceParamterType.TimeBlockEnd1, EDeviceParamterType.TimeBlockEnd2, EDeviceParamterType.TimeBlockEnd3, EDeviceParamterType.TimeBlockEnd4,
                EDeviceParamterType.TimeBlockEnd5, EDeviceParamterType.TimeBlockEnd6, EDeviceParamterType.TimeBlockEnd7, EDeviceParamterType.TimeBlockEnd8
            };

        private static readonly EDeviceParamterType[] TimeBlockBgLow =
            {
                EDeviceParamterType.TimeBlockBgLow1, EDeviceParamterType.TimeBlockBgLow2, EDeviceParamterType.TimeBlockBgLow3, EDeviceParamterType.TimeBlockBgLow4,
                EDeviceParamterType.TimeBlockBgLow5, EDeviceParamterType.TimeBlockBgLow6, EDeviceParamterType.TimeBlockBgLow7, EDeviceParamterType.TimeBlockBgLow8
            };

        private static readonly EDeviceParamterType[] TimeBlockBgHigh =
            {
                EDeviceParamterType.TimeBlockBgHigh1, EDeviceParamterType.TimeBlockBgHigh2, EDeviceParamterType.TimeBlockBgHigh3, EDeviceParamterType.TimeBlockBgHigh4,
                EDeviceParamterType.TimeBlockBgHigh5, EDeviceParamterType.TimeBlockBgHigh6, EDeviceParamterType.TimeBlockBgHigh7, EDeviceParamterType.TimeBlockBgHigh8
            };

        private static readonly EDeviceParamterType[] SensitivityInsulin =
            {
                EDeviceParamterType.TimeBlockInsulinSensitivityInsulin1, EDeviceParamterType.TimeBlockInsulinSensitivityInsulin2,
                EDeviceParamterType.TimeBlockInsulinSensitivityInsulin3, EDeviceParamterType.TimeBlockInsulinSensitivityInsulin4,
                EDeviceParamterType.TimeBlockInsulinSensitivityInsulin5, EDeviceParamterType.TimeBlockInsulinSensitivityInsulin6,
                EDeviceParamterType.TimeBlockInsulinSensitivityInsulin7, EDeviceParamterType.TimeBlockInsulinSensitivityInsulin8
            };

        private static readonly EDeviceParamterType[] SensitivityBg =
            {
                EDeviceParamterType.TimeBlockInsulinSensitivityBg1, EDeviceParamterType.TimeBlockInsulinSensitivityBg2,
                EDeviceParamterType.TimeBlockInsulinSensitivityBg3, EDeviceParamterType.TimeBlockInsulinSensitivityBg4,
                EDeviceParamterType.TimeBlockInsulinSensitivityBg5, EDeviceParamterType.TimeBlockInsulinSensitivityBg6,
                EDeviceParamterType.TimeBlockInsulinSensitivityBg7, EDeviceParamterType.TimeBlockInsulinSensitivityBg8
            };

        private static readonly EDeviceParamterType[] CarbRatioInsulin =
            {
                EDeviceParamterType.InsulinCarbohydratesRatioInsulin1, EDeviceParamterType.InsulinCarbohydratesRatioInsulin2,
                EDeviceParamterType.InsulinCarbohydratesRatioInsulin3, EDeviceParamterType.InsulinCarbohydratesRatioInsulin4,
                EDeviceParamterType.InsulinCarbohydratesRatioInsulin5, EDeviceParamterType.InsulinCarbohydratesRatioInsulin6,
                EDeviceParamterType.InsulinCarbohydratesRatioInsulin7, EDeviceParamterType.InsulinCarbohydratesRatioInsulin8
            };

        private static readonly EDeviceParamterType[] CarbRatioCarb =
            {
                EDeviceParamterType.InsulinCarbohydratesRatioCarb1, EDeviceParamterType.InsulinCarbohydratesRatioCarb2,
                EDeviceParamterType.InsulinCarbohydratesRatioCarb3, EDeviceParamterType.InsulinCarbohydratesRatioCarb4,
                EDeviceParamterType.InsulinCarbohydratesRatioCarb5, EDeviceParamterType.InsulinCarbohydratesRatioCarb6,
                EDeviceParamterType.InsulinCarbohydratesRatioCarb7, EDeviceParamterType.InsulinCarbohydratesRatioCarb8
            };

        /// <summary>
        /// Only these four meals are looked up, so any other key in FixedMealInsulinDoses is not
        /// sent.
        /// </summary>
        private static readonly Dictionary<FixedMeal, EDeviceParamterType> FixedMealInsulin = new Dictionary<FixedMeal, EDeviceParamterType>
            {
                { FixedMeal.Breakfast, EDeviceParamterType.FmdbaBreakfastInsulin },
                { FixedMeal.Lunch, EDeviceParamterType.FmdbaLunchInsulin },
                { FixedMeal.Dinner, EDeviceParamterType.FmdbaDinnerInsulin },
                { FixedMeal.Snack, EDeviceParamterType.FmdbaSnackInsulin }
            };

        /// <summary>
        /// Gives the settings of the given device (its serial number and model are kept), dated
        /// with the settings' time stamp.
        /// </summary>
        public static DeviceSettings Convert(IUserSettings userSettings, RecommendationSettings settings, Device device)
        {
            var parameters = new List<DeviceParameter>();

            if (settings.TimeStamp != null)
            {
                // The time stamp is moved to UTC before formatting, and the format carries no
                // offset. For example, 14:30 at UTC+2 is sent as T12:30:00.
                Add(parameters, EDeviceParamterType.Timestamp, settings.TimeStamp.ToTimeZone(TimeZoneId.Utc).ZonedDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture), null);
            }
            Add(parameters, EDeviceParamterType.AdviceStatus, userSettings.AdvisorEnabled ? "on" : "off", null);
            Add(parameters, EDeviceParamterType.AdviceType, userSettings.UseFixedMealAdvisor ? AdviceTypeFixedMeal : AdviceTypeCarbCounting, null);
            Add(parameters, EDeviceParamterType.UnitBg, userSettings.BgUnit.ToString(), null);
            Add(parameters, EDeviceParamterType.UnitCarbohydrates, userSettings.CarbUnit.ToString(), null);
            // The hypo limit is sent only when it is set, and always in mg/dL.
            if (userSettings.BgTargetHypo != null)
            {
                AddNumber(parameters, EDeviceParamterType.LimitHypo, userSettings.BgTargetHypo.ValueInMgdl());
            }

            // Each helper returns without adding anything when its input is null (or empty, for
            // time blocks), so the header parameters above are sent in any case.
            AddBolusSettings(parameters, settings.BolusSettings);
            AddEffects(parameters, settings.HealthStates, settings.Exercises);
            AddTimeBlocks(parameters, settings.TimeBlocks);

            // ConnectWebServer reads the parameter date of every device, so settings never stamped
            // are dated now.
            var deviceWithSettings = new Device(device.GetSerialNumber(), device.GetDeviceModel(), settings.TimeStamp ?? DateTimeWrapper.Now, new DeviceParameters(parameters));
            return new DeviceSettings(new List<Device> { deviceWithSettings });
        }

        private static void AddBolusSettings(IList<DeviceParameter> parameters, BolusSettings bolusSettings)
        {
            // Settings without bolus values contribute no parameters.
            if (bolusSettings == null)
            {
                return;
            }
            AddNumber(parameters, EDeviceParamterType.MaxBolus, bolusSettings.MaxInsulinDose);
            AddNumber(parameters, EDeviceParamterType.InsulinIncrement, bolusSettings.BolusIncrement);
            AddNumber(parameters, EDeviceParamterType.AdviceMealRise, bolusSettings.MealRise);
            AddNumber(parameters, EDeviceParamterType.AdviceLimitSnack, bolusSettings.SnackSize);
            // Durations are sent as minutes; for example, an acting time of 3 h 30 min gives 210.
            AddNumber(parameters, EDeviceParamterType.AdviceTimeActive, bolusSettings.ActingTime.HasValue ? bolusSettings.ActingTime.Value.TotalMinutes : (double?)null);
            AddNumber(parameters, EDeviceParamterType.AdviceTimeOffset, bolusSettings.OffsetTime.HasValue ? bolusSettings.OffsetTime.Value.TotalMinutes : (double?)null);
            foreach (KeyValuePair<FixedMeal, EDeviceParamterType> meal in FixedMealInsulin)
            {
                double? dose;
                // A meal with no entry is skipped, and one whose dose is null is skipped inside
                // AddNumber.
                if (bolusSettings.FixedMealInsulinDoses.TryGetValue(meal.Key, out dose))
                {
                    AddNumber(parameters, meal.Value, dose);
                }
            }
        }

        /// <summary>
        /// The preset health events keep their own parameters (matched by title); the others are
        /// sent as custom events in list order, as are the exercises. The title is the value and
        /// the effect in percent the number.
        /// </summary>
        private static void AddEffects(IList<DeviceParameter> parameters, IEnumerable<HealthEvent> healthEvents, IEnumerable<ExerciseType> exercises)
        {
            // A health event matching Presets[i] by title goes to presetTypes[i], so the order of
            // these three types must follow the order of HealthEvent.Presets.
            List<string> presetTitles = HealthEvent.Presets.Select(preset => preset.Title).ToList();
            EDeviceParamterType[] presetTypes = { EDeviceParamterType.HealthEventIllness, EDeviceParamterType.HealthEventStress, EDeviceParamterType.HealthEventPremenustrual };
            int custom = 0;
            foreach (HealthEvent healthEvent in healthEvents ?? Enumerable.Empty<HealthEvent>())
            {
                int preset = presetTitles.IndexOf(healthEvent.Title);
                // The custom counter only advances when a custom slot is used. For example, events
                // [preset, "Cold", "Travel"] give the preset's own type, then HealthEventCustom1,
                // then HealthEventCustom2. An eleventh non-preset event gets null and is skipped.
                // A preset title that appears twice is sent twice under the same type.
                EDeviceParamterType type = preset >= 0 ? presetTypes[preset] : (custom < HealthEventCustom.Length ? HealthEventCustom[custom++] : null);
                if (type != null)
                {
                    Add(parameters, type, healthEvent.Title, Format(healthEvent.Effect));
                }
            }

            int index = 0;
            // Take stops at the ninth exercise, so index never runs past ExerciseEventCustom.
            foreach (ExerciseType exercise in (exercises ?? Enumerable.Empty<ExerciseType>()).Take(ExerciseEventCustom.Length))
            {
                Add(parameters, ExerciseEventCustom[index++], exercise.Title, Format(exercise.Effect));
            }
        }

        /// <summary>
        /// Times are sent as minutes after midnight; a block ends where the next one starts, and
        /// the last one where the first one starts.
        /// </summary>
        private static void AddTimeBlocks(IList<DeviceParameter> parameters, IList<TimeBlock> timeBlocks)
        {
            if (timeBlocks == null || timeBlocks.Count == 0)
            {
                return;
            }
            // Blocks are sorted by start time in minutes after midnight, and only the eight
            // earliest are kept; any later ones are dropped.
            List<TimeBlock> blocks = timeBlocks.OrderBy(block => block.DesiredTime.TotalMinutes()).Take(TimeBlockStart.Length).ToList();
            for (int i = 0; i < blocks.Count; i++)
            {
                TimeBlock block = blocks[i];
                // The modulo wraps the last block round to the first. For example, starts of
                // 06:00, 11:00 and 22:00 give the 22:00 block an end of 06:00 (360). A single
                // block ends where it starts.
                Time end = blocks[(i + 1) % blocks.Count].DesiredTime;
                Add(parameters, TimeBlockStart[i], block.DesiredTime.ToString(), Format(block.DesiredTime.TotalMinutes()));
                Add(parameters, TimeBlockEnd[i], end.ToString(), Format(end.TotalMinutes()));
                // The low and high bounds are sent together, and only for a range that is set.
                if (block.TargetRange != null && block.TargetRange.IsSet)
                {
                    AddNumber(parameters, TimeBlockBgLow[i], block.TargetRange.Lower.ValueInMgdl());
                    AddNumber(parameters, TimeBlockBgHigh[i], block.TargetRange.Upper.ValueInMgdl());
                }
                AddNumber(parameters, SensitivityInsulin[i], block.InsulinSensitivityInsulin);
                if (block.InsulinSensitivityBg != null)
                {
                    AddNumber(parameters, SensitivityBg[i], block.InsulinSensitivityBg.ValueInMgdl());
                }
                AddNumber(parameters, CarbRatioInsulin[i], block.CarbRatioInsulin);
                if (block.CarbRatioCarb != null)
                {
                    AddNumber(parameters, CarbRatioCarb[i], block.CarbRatioCarb.ValueInGram());
                }
            }
        }

        /// <summary>
        /// A missing value adds nothing. The cast to decimal throws OverflowException for NaN,
        /// infinity or values outside the decimal range.
        /// </summary>
        private static void AddNumber(IList<DeviceParameter> parameters, EDeviceParamterType type, double? value)
        {
            if (value.HasValue)
            {
                AddNumber(parameters, type, (decimal)value.Value);
            }
        }

        private static void AddNumber(IList<DeviceParameter> parameters, EDeviceParamterType type, decimal value)
        {
            // The same number is written twice, for example 1.5 gives the value "1.5" and, under a
            // culture that uses a decimal comma, the numeric value "1,5".
            Add(parameters, type, value.ToString(CultureInfo.InvariantCulture), Format(value));
        }

        /// <summary>
        /// The number is written in the current culture, the one ConnectWebServer parses it with.
        /// </summary>
        private static string Format(decimal value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Every parameter is built here. Text-only parameters such as the advice status pass null
        /// as their numeric value.
        /// </summary>
        private static void Add(IList<DeviceParameter> parameters, EDeviceParamterType type, string value, string numericValue)
        {
            parameters.Add(new DeviceParameter(null, new rt_DeviceParameterType { Item = type.Value() }, value, numericValue));
        }
    }
}
