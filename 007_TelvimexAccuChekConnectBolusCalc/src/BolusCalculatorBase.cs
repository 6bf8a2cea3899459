/*
 * Wraps a platform bolus calculator engine. Logbook entries are turned into advice input records
 * in the user's blood glucose and carb units, checked with rule sets and CRCs, and passed in as
 * one current record plus up to 150 history records. The engine's output is then post-processed
 * with rounding, caps and range limits. Callers must call SetUnits, SetBolusSettings and
 * ResetCalculator and set CurrentDateTime and Hypo before building records or computing. Without
 * them, unit casts, the rounding helper or the history list are null, or the compute calls throw.
 * The current record, its fixed-meal kind, the history list and the two cap flags carry state from
 * record setup through computing to ApplyRecommendation. Problems are reported through the
 * ErrorMessage event as well as by exceptions or false returns.
 */
namespace Telvimex.AccuChekConnect.BolusCalculator
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BolusCalculator.Model;
    using Autofac;
    using Telvimex.AccuChekConnect.Core.DomainModel.Calc;
    using Telvimex.AccuChekConnect.Core.DomainModel.Units;
    using Telvimex.AccuChekConnect.Core.Persistence;
    using Telvimex.AccuChekConnect.Core;
    using Telvimex.AccuChekConnect.Core.DomainModel;
    using Telvimex.Logging;

    /// <summary>
    /// Base class for platform-specific calculators. Subclasses supply the engine and can override
    /// the rule and flag steps marked virtual.
    /// </summary>
    public abstract class BolusCalculatorBase : IDisposable
    {
        /// <summary>
        /// Engine that holds the records and computes advice. Dispose disposes it, so this object
        /// owns it after construction.
        /// </summary>
        private readonly IPlatformBolusCalculator _platformBolusCalculator;
        /// <summary>
        /// Defaults handed to each new BolusRecommendationHelper built in SetBolusSettings.
        /// </summary>
        private readonly UserSettingsDefaults _defaults;
        
        /// <summary>
        /// Rounding helper, rebuilt on every SetBolusSettings call and null until the first one.
        /// ApplyHistoryInputRules and ApplyOutputRules depend on it.
        /// </summary>
        private BolusRecommendationHelper mBolusHelper;
        private BolusSettings mBolusSettings;
        private List<TimeBlock> mTimeBlocks;
        /// <summary>
        /// Local copy of every history record accepted for the engine. It is created only by
        /// ResetCalculator, so adding history before a reset would hit a null list.
        /// </summary>
        private List<LogBookEntryWithRecommendation> mHistoryRecs;
        /// <summary>
        /// Timestamp of the current entry. ApplyOutputRules uses it to look up the lower target
        /// range for that time of day.
        /// </summary>
        private DateTimeWrapper mCurrentEntryTime;

        /// <summary>
        /// Nullable until SetUnits is called. The unit shifters cast it to the non-nullable enum,
        /// which throws InvalidOperationException while it is still null.
        /// </summary>
        private CarbUnit? _carbUnit;
        private BloodGlucoseUnit? _bgUnit;

        /// <summary>
        /// Epoch-millisecond timestamps of the last advisor enable and disable. BeforeAdvisorActive
        /// compares record times against them.
        /// </summary>
        private long? mAdvisorLastEnabled;
        private long? mAdvisorLastDisabled;

        /// <summary>
        /// Set when ApplyOutputRules caps the total bolus at MaxBolusWarningLimit. While set,
        /// ApplyRecommendation never treats an injection as the accepted recommendation. Only
        /// ResetCalculator clears it.
        /// </summary>
        private bool mBolusReduced;
        /// <summary>
        /// Set when a carb suggestion is clamped to MaxCarbs. While set, ApplyRecommendation does
        /// not count matching carbs as accepted. Only ResetCalculator clears it.
        /// </summary>
        private bool mCarbsCapped;

        /// <summary>
        /// Copied from the entry at the start of SetBolusAdviceCurrentRecord, even when that call
        /// later returns false. ApplyOutputRules and CorrectCarbSuggestionRange read it.
        /// </summary>
        private FixedMeal _currentRecordFixedMealType;
        private bool _isCurrentRecordFixedMeal;

        /// <summary>
        /// SetHistoryRecords rejects a whole batch larger than this without adding any of it.
        /// </summary>
        public const int MaxAllowedActiveHistoryRecords = 150;
        /// <summary>
        /// Upper bound on the total bolus after output rules. Totals above it are reduced to it.
        /// </summary>
        public const int MaxBolusWarningLimit = 50;
        /// <summary>
        /// Carb suggestions are clamped to MinCarbs..MaxCarbs in CorrectCarbSuggestionRange.
        /// </summary>
        public const int MinCarbs = 12;
        public const int MaxCarbs = 240;
        public const ushort FixedMealHypoCarbs = 12;

        /// <summary>
        /// HasRequiredSettings only checks that this is non-null.
        /// </summary>
        public long? CurrentDateTime { get; set; }

        /// <summary>
        /// Hypo threshold in mg/dL, compared with the entry's mg/dL value whatever the display unit
        /// is. While null, the lifted comparison is false and no TestInHypo flag is set.
        /// </summary>
        public decimal? Hypo { get; set; }

        /// <summary>
        /// Validated input record most recently accepted by SetBolusAdviceCurrentRecord.
        /// ApplyOutputRules writes the chosen boluses and the allowed BG back into it.
        /// </summary>
        public BolusCalculatorAdviceInput CurrentRecord { get; protected set; }

        /// <summary>
        /// Raised for engine errors, overflow, capped boluses and doses above the user's maximum.
        /// Some of these are followed by an exception, some are not.
        /// </summary>
        public event EventHandler<ErrorMessageEventArgs> ErrorMessage;

        /// <summary>
        /// Only stores its dependencies. Units, settings and the history list must be set by later
        /// calls.
        /// </summary>
        protected BolusCalculatorBase(IPlatformBolusCalculator platformBolusCalculator, UserSettingsDefaults defaults)
        {
            _platformBolusCalculator = platformBolusCalculator;
            _defaults = defaults;
        }

        public void Dispose()
        {
            _platformBolusCalculator.Dispose();
        }

        /// <summary>
        /// Stores the units that every later unit shift converts into.
        /// </summary>
        public void SetUnits(BloodGlucoseUnit bgUnit, CarbUnit carbUnit)
        {
            _bgUnit = bgUnit;
            _carbUnit = carbUnit;
        }

        /// <summary>
        /// Replacing the settings also rebuilds the rounding helper, so the rounding used always
        /// matches the latest settings.
        /// </summary>
        public void SetBolusSettings(BolusSettings bs, List<TimeBlock> timeblocks)
        {
            mBolusSettings = bs;
            mTimeBlocks = timeblocks;

            mBolusHelper = new BolusRecommendationHelper(bs, _defaults);
        }

        public void SetAdvisorEnabledDisabledTimestamps(long? advisorLastEnabled, long? advisorLastDisabled)
        {
            mAdvisorLastEnabled = advisorLastEnabled;
            mAdvisorLastDisabled = advisorLastDisabled;
        }

        /// <summary>
        /// Gate for both compute methods. For example, a calculator with units and settings set but
        /// Hypo still null fails this check, and the compute call throws. Time blocks are not
        /// checked here.
        /// </summary>
        protected virtual bool HasRequiredSettings()
        {
            return CurrentDateTime != null && mBolusSettings != null && Hypo != null && _carbUnit != null
                   && _bgUnit != null;
        }

        /// <summary>
        /// Clears the current record, the history list and both cap flags, and resets both record
        /// slots in the engine, so local state and engine state start empty together.
        /// </summary>
        public void ResetCalculator()
        {
            CurrentRecord = new BolusCalculatorAdviceInput();
            mHistoryRecs = new List<LogBookEntryWithRecommendation>();

            mBolusReduced = false;
            mCarbsCapped = false;

            _platformBolusCalculator.ResetBolusAdviceHistoryRecords();
            _platformBolusCalculator.ResetBolusAdviceCurrentRecord();
        }

        /// <summary>
        /// Asks the engine for a carb suggestion into outputData, then validates and post-processes
        /// it. The engine's code is returned, though it is zero whenever the method returns without
        /// throwing.
        /// </summary>
        public virtual ushort ComputeCarbohydrateSuggestion(BolusCalculatorAdviceOutput outputData)
        {
            if (!HasRequiredSettings())
            {
                throw new BolusCalculatorGeneralException("Missing required settings to compute a recommendation");
            }

            ushort error = _platformBolusCalculator.ComputeCarbohydrateSuggestion(outputData);

            HandleResultFromBolusCalculator(outputData, error);

            return error;
        }

        /// <summary>
        /// Logs the engine result, checks the output CRC, applies the output rules and throws on
        /// any failure. ComputeRecommendedTotalBolus runs the same steps inline.
        /// </summary>
        private void HandleResultFromBolusCalculator(BolusCalculatorAdviceOutput outputData, ushort result)
        {
            Logger.Log<BolusCalculatorBase>("ComputeCarbohydrateSuggestion Returned: " + BolusCalculatorConstants.InputErrors.GetError(result));
            Logger.Log<BolusCalculatorBase>("Output (Before): " + outputData.ToString());

            // The CRC is recomputed over the output as returned. A mismatch is treated like an
            // engine error.
            bool isCrcValid = BolusCalculatorHelper.CalculateCrc(outputData) == outputData.Crc;
            Logger.Log<BolusCalculatorBase>("CRC matches:" + isCrcValid);

            // An error code and a bad CRC raise the same event code before throwing, so listeners
            // cannot tell them apart.
            if (result != 0 || !isCrcValid)
            {
                OnErrorMessage(BolusCalculatorError.I_ERROR_CODE_RETURNED);
                throw new BolusCalculatorGeneralException("ComputeCarbohydrateSuggestion either returned an error or its output did not validate");
            }

            // This step mutates outputData and CurrentRecord. It fails only when MaxAllowedBG
            // cannot be converted into the user's unit.
            if (!ApplyOutputRules(outputData, CurrentRecord))
            {
                OnErrorMessage(BolusCalculatorError.I_ERROR_CODE_RETURNED);
                throw new BolusCalculatorGeneralException("ComputeCarbohydrateSuggestion output could not be converted to the user's units");
            }

            Logger.Log<BolusCalculatorBase>("Output (After): " + outputData.ToString());
        }

        /// <summary>
        /// Same flow as ComputeCarbohydrateSuggestion, but asks the engine for a total bolus
        /// recommendation.
        /// </summary>
        public virtual ushort ComputeRecommendedTotalBolus(BolusCalculatorAdviceOutput outputData)
        {
            if (!HasRequiredSettings())
            {
                throw new BolusCalculatorGeneralException("Missing required settings to compute a recommendation");
            }

            ushort recommendedTotalBolusError = _platformBolusCalculator.ComputeRecommendedTotalBolus(outputData);

            Logger.Log<BolusCalculatorBase>("ComputeRecommendedTotalBolus Returned: " + BolusCalculatorConstants.InputErrors.GetError(recommendedTotalBolusError));
            Logger.Log<BolusCalculatorBase>("Output (Before): " + outputData.ToString());

            // CRC check on the engine output, done before any output rule changes the values it
            // covers.
            bool isCrcValid = BolusCalculatorHelper.CalculateCrc(outputData) == outputData.Crc;
            Logger.Log<BolusCalculatorBase>("CRC matches:" + isCrcValid);

            if (recommendedTotalBolusError != 0 || !isCrcValid)
            {
                OnErrorMessage(BolusCalculatorError.I_ERROR_CODE_RETURNED);
                throw new BolusCalculatorGeneralException("ComputeRecommendedTotalBolus either returned an error or its output did not validate");
            }

            if (!ApplyOutputRules(outputData, CurrentRecord))
            {
                OnErrorMessage(BolusCalculatorError.I_ERROR_CODE_RETURNED);
                throw new BolusCalculatorGeneralException("ComputeRecommendedTotalBolus output could not be converted to the user's units");
            }

            Logger.Log<BolusCalculatorBase>("Output (After): " + outputData.ToString());

            return recommendedTotalBolusError;
        }

        /// <summary>
        /// Builds a fresh input record from the entry: time, meter flags, universal rules, then
        /// current-record rules. It hands the record to the engine only when all of them pass.
        /// Returns true only when the engine returns zero. A false return before that point leaves
        /// CurrentRecord and mCurrentEntryTime unchanged.
        /// </summary>
        public bool SetBolusAdviceCurrentRecord(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, EntryTime entryTime, bool meterFlagLO, bool meterFlagHI)
        {
            if (entry == null || entryTime == null)
            {
                return false;
            }

            // Stored before any validation, so a rejected entry still changes the fixed-meal state
            // that later output rules use.
            _isCurrentRecordFixedMeal = entry.Meal.IsFixedMeal;
            _currentRecordFixedMealType = entry.Meal.FixedMealType;

            var advIn = new BolusCalculatorAdviceInput();

            // Time is set first because HandleZeroInputValues, inside the universal rules,
            // rebuilds a timestamp from these start fields to look up time-block settings.
            SetTime(entry, entryTime, advIn);

            // Flags must be set before the universal rules, whose ValidateInputFlags reads the LO
            // and hypo flags.
            ApplyCurrentAdviceFlags(entry, meterFlagHI, meterFlagLO, advIn);

            if (!ApplyUniversalInputRules(entry, action, settings, advIn))
            {
                return false;
            }

            if (!ApplyCurrentAdvInRules(advIn))
            {
                return false;
            }

            // The CRC is sealed only after all rule steps have changed the record.
            advIn.Crc = BolusCalculatorHelper.CalculateCrc(advIn);

            // By now HandleZeroInputValues has already filled these fields from the settings. Any
            // that are still zero got a zero from a settings lookup or unit shift.
            if (AreAnyInputValuesZero(advIn))
            {
                // The purpose of returning false here is to have the controller supply defaults
                // and come back in here, at which point other rules bypass adding user results
                // So this wasted loop through is needed to set defaults from the controller
                return false;
            }

            // Committed only after every check has passed.
            CurrentRecord = advIn;
            mCurrentEntryTime = entry.Timestamp;

            Logger.Log<BolusCalculatorBase>("Current (Before): " + advIn.ToString());

            return _platformBolusCalculator.SetBolusAdviceCurrentRecord(CurrentRecord) == 0;
        }

        /// <summary>
        /// Processes every entry even after a failure, so one bad record does not stop the others.
        /// The result is false if any record failed. More than 150 entries are rejected outright
        /// with nothing added.
        /// </summary>
        public bool SetHistoryRecords(IList<LogBookEntryWithRecommendation> entries)
        {
            if (entries.Count > MaxAllowedActiveHistoryRecords)
            {
                return false;
            }

            bool returnCode = true;
            foreach (var active in entries)
            {
                if (!SetBolusAdviceHistoryRecords(active.LogBookEntry, active.RecommendationAction, active.RecommendationSettings, active.EntryTime))
                {
                    returnCode = false;
                } 
            }

            return returnCode;
        }

        /// <summary>
        /// Two paths. A stored CalcInput is verified by CRC, filled and re-timed. Without one, a
        /// record is synthesized from the entry using the universal and history rules. A record is
        /// added both locally and to the engine only if its final CRC matches.
        /// </summary>
        protected bool SetBolusAdviceHistoryRecords(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, EntryTime entryTime)
        {
            var advIn = new BolusCalculatorAdviceInput();

            if (action?.CalcInput != null)
            {
                advIn = action.CalcInput;
                ushort tempCrc = BolusCalculatorHelper.CalculateCrc(advIn);
                // The stored CRC must be checked before SetTime, because SetTime rewrites fields
                // the CRC covers. The CRC is then recomputed afterwards.
                if (advIn.Crc != tempCrc)
                {
                    Logger.Log<BolusCalculatorBase>("input_data.Crc = " + advIn.Crc.ToString("X4"));
                    Logger.Log<BolusCalculatorBase>("calculated.Crc = " + tempCrc.ToString("X4"));
                    Logger.Log<BolusCalculatorBase>("SetBolusAdviceHistoryRecords crc check failed before updating the record time.");
                    return false;
                }

                // Fills zero settings fields and checks the flags. The universal rules are not
                // re-run on stored input.
                if (!ApplyValidateExistingHistoryInputRules(entry, action, settings, advIn))
                {
                    return false;
                }

                SetTime(entry, entryTime, advIn);

                advIn.Crc = BolusCalculatorHelper.CalculateCrc(advIn);
            }
            else
            {
                // This is used if we want to add synthesized history data
                SetTime(entry, entryTime, advIn);

                // A new action linked to the entry by its Uuid. It is stored with the synthesized
                // record in the history list.
                action = new RecommendationAction();
                action.LogbookEntryUUID = entry.Uuid;

                if (!ApplyUniversalInputRules(entry, action, settings, advIn))
                {
                    return false;
                }

                // Derives user-selected meal and correction boluses from the entry, because a
                // synthesized record has no stored calculator input.
                if (!ApplyHistoryInputRules(entry, action, settings, advIn))
                {
                    return false;
                }

                advIn.Crc = BolusCalculatorHelper.CalculateCrc(advIn);
            }

            Logger.Log<BolusCalculatorBase>("History: " + advIn.ToString());

            if (advIn.Crc == BolusCalculatorHelper.CalculateCrc(advIn))
            {
                // The record is added to the local list before the engine call.
                // GetUpdatedHistoryRecords therefore includes it even if the engine then returns
                // non-zero.
                action.CalcInput = advIn;
                mHistoryRecs.Add(new LogBookEntryWithRecommendation(entry, action, settings));
                
                ushort result = _platformBolusCalculator.SetBolusAdviceHistoryRecords(advIn);
                Logger.Log<BolusCalculatorBase>("SetBolusAdviceHistoryRecords returned: " + result);

                return result == 0;
            }

            return false;
        }

        /// <summary>
        /// Takes the date and time from entryTime, read in the entry's time zone. The year is
        /// stored as a byte offset from StartYearRelativeStart, which HandleZeroInputValues adds
        /// back.
        /// </summary>
        private void SetTime(LogBookEntry entry, EntryTime entryTime, BolusCalculatorAdviceInput advIn)
        {
            var d = entryTime.GetCombinedTime();
            var cal = new DateTimeWrapper(d, entry.Timestamp.TimeZone);
            advIn.StartMinutes = (byte)cal.Minute;
            advIn.StartHours = (byte)cal.HourOfDay;
            advIn.StartDay = (byte)(cal.DayOfMonth);
            advIn.StartMonth = (byte)cal.Month;
            advIn.StartYear = (byte)(cal.Year - BolusCalculatorAdviceInput.StartYearRelativeStart);
        }

        /// <summary>
        /// Current-record rules. When BG sits between the lower target and the midpoint of the
        /// targets with no carbs, both targets collapse to that midpoint. For example, with targets
        /// 80 and 120 and a BG of 95, both become 100. The record is rejected if it already carries
        /// any insulin, confirmed dose, allowed BG, LO flag, hypo symptoms or sensitive-food tags.
        /// </summary>
        protected virtual bool ApplyCurrentAdvInRules(BolusCalculatorAdviceInput advIn)
        {
            var currentBg = (advIn.BGUpperTarget + advIn.BGLowerTarget) / 2;

            if (advIn.Concentration <= currentBg && (advIn.Concentration >= advIn.BGLowerTarget) &&  advIn.CarbAmount == 0)
            {
                advIn.BGLowerTarget = currentBg;
                advIn.BGUpperTarget = currentBg;
            }

            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.InsulinSuggestion))
            {
                // Does not really make sense for a current record
                return false;
            }

            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.UserSelectedCorrectionBolus)
                || advIn.UserSelectedCorrectionBolus != 0.0f)
            {
                // Current Record has user selected correction bolus
                return false;
            }

            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.UserSelectedMealBolus)
                || advIn.UserSelectedMealBolus != 0.0f)
            {
                // Current Record has user selected meal bolus
                return false;
            }

            if (advIn.ConfirmedCorrectionBolus != 0.0f)
            {
                // Current Record has confirmed correction bolus
                return false;
            }

            if (advIn.ConfirmedMealBolus != 0.0f)
            {
                // Current Record has confirmed meal bolus
                return false;
            }

            if (advIn.CurrentlyAllowedBG != 0.0f)
            {
                // Current Record has currently allowed bg
                return false;
            }

            if (advIn.UserSelectedCorrectionBolus != 0.0f
                || advIn.UserSelectedMealBolus != 0.0f)
            {
                Logger.Log<BolusCalculatorBase>("Current Record has insulin!");
                return false;
            }

            if (advIn.TestFlagsAsEnum.HasFlag(TestFlags.BGMeterFlagLo))
            {
                Logger.Log<BolusCalculatorBase>("Current Record is flagged as LO!");
                return false;
            }

            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.HypoSymptoms))
            {
                // Does not make sense for a current record
                return false;
            }

            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.AdditionalSensitiveFoodTags))
            {
                // Does not make sense for a current record
                return false;
            }

            // Recomputed because the target collapse above may have changed covered fields.
            advIn.Crc = BolusCalculatorHelper.CalculateCrc(advIn);

            return true;
        }

        /// <summary>
        /// A meter LO reading sets only the LO flag and skips the hypo check. Otherwise a BG below
        /// Hypo in mg/dL sets TestInHypo. The HI flag is added independently and can coexist with
        /// either.
        /// </summary>
        protected virtual void ApplyCurrentAdviceFlags(LogBookEntry entry, bool hiFlag, bool loFlag, BolusCalculatorAdviceInput advIn)
        {
            // check to see if meter low
            if (loFlag)
            {
                advIn.TestFlags |= (byte)TestFlags.BGMeterFlagLo;
            }
            else
            {
                // check if test is in hypo, and if so, add the hypo flag
                if (entry.BgValue.HasBgValue && entry.BgValue.DomainValue.ValueInMgdl() < Hypo)
                {
                    advIn.TestFlags |= (byte)TestFlags.TestInHypo;
                }
            }

            if (hiFlag)
            {
                advIn.TestFlags |= (byte)TestFlags.BGMeterFlagHi;
            }
        }

        /// <summary>
        /// Converts the entry's raw mg/dL BG and gram carbs into the user's units and sets the
        /// matching content flags. It then sets the health percentage from the action's effect,
        /// fills zero settings fields, and checks the flags. Returns false on any failed unit shift
        /// or flag conflict.
        /// </summary>
        protected virtual bool ApplyUniversalInputRules(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, BolusCalculatorAdviceInput inputData)
        {
            // Concentration
            if (entry.BgValue.HasBgValue)
            {
                float? ret = BloodGlucoseUnitShifter.UnitShift((float)entry.BgValue.DomainValue.RawValueInMgdl(), (BloodGlucoseUnit)_bgUnit);

                if (ret == null)
                {
                    return false;
                }

                inputData.Concentration = (float)ret;
                inputData.RecordContents |= (ushort)InputRecordContents.BGValue;
            }

            // CarbAmount
            if (entry.Meal.CarbAmount != null)
            {
                float? ret = CarbsUnitShifter.UnitShift((float)entry.Meal.CarbAmount.ValueInGram(), (CarbUnit)_carbUnit);

                // When any fixed-meal insulin dose is configured, carbs of a non-fixed meal are
                // forced to zero. The zero is assigned before the null check, so a failed carb
                // conversion is then not treated as a failure.
                if (!entry.Meal.IsFixedMeal && IsFmdbaEnabled(settings))
                {
                    ret = 0;
                }

                if (ret == null)
                {
                    return false;
                }

                inputData.CarbAmount = (float)ret;
                // Nutritional factors are flagged for every carb entry except a fixed meal of type
                // CorrectionBolus. This includes carbs that were forced to zero above.
                if (!entry.Meal.IsFixedMeal || entry.Meal.FixedMealType != FixedMeal.CorrectionBolus)
                {
                    inputData.RecordContents |= (ushort)InputRecordContents.NutritionalFactors;
                }
            }

            // HealthPercentage
            if (action != null)
            {
                // A missing action or effect gives 0, and no HealthPercentage content flag is set.
                if (action.Effect != null)
                {
                    inputData.HealthPercentage = (float)action.Effect;
                    inputData.RecordContents |= (ushort)InputRecordContents.HealthPercentage;
                }
                else
                {
                    inputData.HealthPercentage = 0;
                }
            }
            else
            {
                inputData.HealthPercentage = 0;
            }

            HandleZeroInputValues(entry, action, settings, inputData);

            return ValidateInputFlags(inputData);
        }

        /// <summary>
        /// Uses the bolus settings stored with the record when present, otherwise the current ones.
        /// Enabled means at least one fixed-meal dose is configured.
        /// </summary>
        private bool IsFmdbaEnabled(RecommendationSettings settings)
        {
            return (settings?.BolusSettings ?? mBolusSettings).FixedMealInsulinDoses.Any(pair => pair.Value != null);
        }


        /// <summary>
        /// Rule set for stored history input. It only fills zero settings and checks flags, and
        /// leaves the recorded values alone.
        /// </summary>
        private bool ApplyValidateExistingHistoryInputRules(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, BolusCalculatorAdviceInput input_data)
        {
            return HandleZeroInputValues(entry, action, settings, input_data) && ValidateInputFlags(input_data);
        }

        /// <summary>
        /// LO and in-hypo records may not claim an insulin suggestion. Every other combination
        /// passes.
        /// </summary>
        private bool ValidateInputFlags(BolusCalculatorAdviceInput inputData)
        {
            // If there was a dialog for hypo, then there should be no Insulin suggested in the record
            if (inputData.TestFlagsAsEnum.HasFlag(TestFlags.BGMeterFlagLo)
                || inputData.TestFlagsAsEnum.HasFlag(TestFlags.TestInHypo))
            {
                if (inputData.RecordContentsAsEnum.HasFlag(InputRecordContents.InsulinSuggestion))
                {
                    Logger.Log<BolusCalculatorBase>("RecordContents unexpectedly included Insulin");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// If any of the nine checked settings fields is zero, all eight lookups are re-derived
        /// from the current settings at the record's own time and overwrite existing values. Carb
        /// ratio, sensitivity and targets depend on time blocks; meal rise, snack limit, acting
        /// time and offset time do not. A failed unit shift returns false, leaving earlier fields
        /// already overwritten.
        /// </summary>
        private bool HandleZeroInputValues(LogBookEntry entry, RecommendationAction action, RecommendationSettings settings, BolusCalculatorAdviceInput input_data)
        {
            if (AreAnyInputValuesZero(input_data))
            {
                // Rebuilds the record's local time from the byte fields written by SetTime,
                // reversing the year offset.
                var timestamp = new DateTimeWrapper((int)input_data.StartYear + BolusCalculatorAdviceInput.StartYearRelativeStart, (int)input_data.StartMonth, (int)input_data.StartDay,
                    (int)input_data.StartHours, (int)input_data.StartMinutes, 0);

                // CarbRatioInsulin
                input_data.CarbRatioInsulin = BolusSettingsHelper.GetCarbRatioUnit(timestamp, mBolusSettings, mTimeBlocks);

                // CarbRatioCarb
                float carbRatioCarb = BolusSettingsHelper.GetCarbRatioValue(timestamp, mBolusSettings, mTimeBlocks);
                if (!UnitShiftCarbRatioCarbs(input_data, carbRatioCarb))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftCarbRatioCarbs failed");
                    return false;
                }

                // InsulinSensitivityInsulin
                input_data.InsulinSensitivityInsulin = BolusSettingsHelper.GetInsulinSensitivityUnit(timestamp, mBolusSettings, mTimeBlocks);

                // InsulinSensitivityBG
                float insulinSensitivityBG = BolusSettingsHelper.GetInsulinSensitivityValue(timestamp, mBolusSettings, mTimeBlocks);
                if (!UnitShiftInsulinSensitivitybG(input_data, insulinSensitivityBG))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftInsulinSensitivitybG failed");
                    return false;
                }

                // BGLowerTarget
                float bgLowerTarget = BolusSettingsHelper.GetLowerTargetRange(timestamp, mBolusSettings, mTimeBlocks);
                if (!UnitShiftbGLowerTarget(input_data, bgLowerTarget))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftbGLowerTarget failed");
                    return false;
                }

                // BGUpperTarget
                float bgUpperTarget = BolusSettingsHelper.GetUpperTargetRange(timestamp, mBolusSettings, mTimeBlocks);
                if (!UnitShiftbGUpperTarget(input_data, bgUpperTarget))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftbGUpperTarget failed");
                    return false;
                }

                // MealRise
                float mealRise = BolusSettingsHelper.GetMealRise(mBolusSettings);
                if (!UnitShiftMealRise(input_data, mealRise))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftMealRise failed");
                    return false;
                }

                // SnackLimit
                float snackLimit = BolusSettingsHelper.GetSnackLimit(mBolusSettings);
                if (!UnitShiftSnackLimit(input_data, snackLimit))
                {
                    Logger.Log<BolusCalculatorBase>("UnitShiftSnackLimit failed");
                    return false;
                }

                // ActingTime
                input_data.ActingTime = BolusSettingsHelper.GetActingTime(mBolusSettings);

                // OffsetTime
                input_data.OffsetTime = BolusSettingsHelper.GetOffsetTime(mBolusSettings);
                    
                // For a record dated while the advisor was off, the settings object is pointed at
                // the current bolus settings and time blocks.
                if (BeforeAdvisorActive(timestamp))
                {
                    if (settings == null)
                    {
                        settings = new RecommendationSettings();
                    }
                    settings.BolusSettings = mBolusSettings;
                    settings.TimeBlocks = mTimeBlocks;
                }
            }

            return true;
        }

        /// <summary>
        /// Each UnitShift helper converts a settings value into the user's unit. On a null result
        /// it returns false and leaves the field untouched.
        /// </summary>
        private bool UnitShiftCarbRatioCarbs(BolusCalculatorAdviceInput input_data, float carbRatioCarb)
        {
            float? ret = CarbRatioCarbUnitShifter.UnitShift(carbRatioCarb, (CarbUnit) _carbUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.CarbRatioCarb = (float)ret;
            return true;
        }

        private bool UnitShiftInsulinSensitivitybG(BolusCalculatorAdviceInput input_data, float insulinSensitivtybG)
        {
            float? ret = InsulinSensitivityBgUnitShifter.UnitShift(insulinSensitivtybG, (BloodGlucoseUnit) _bgUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.InsulinSensitivityBG = (float)ret;
            return true;
        }

        /// <summary>
        /// Target values come from the settings in a form the blood glucose shifter converts into
        /// the user's unit, like the meal rise below.
        /// </summary>
        private bool UnitShiftbGLowerTarget(BolusCalculatorAdviceInput input_data, float? bGLowerTarget)
        {
            float? ret = BloodGlucoseUnitShifter.UnitShift(bGLowerTarget, (BloodGlucoseUnit) _bgUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.BGLowerTarget = (float)ret;
            return true;
        }

        private bool UnitShiftbGUpperTarget(BolusCalculatorAdviceInput input_data, float? bGUpperTarget)
        {
            float? ret = BloodGlucoseUnitShifter.UnitShift(bGUpperTarget, (BloodGlucoseUnit)_bgUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.BGUpperTarget = (float)ret;
            return true;
        }

        private bool UnitShiftMealRise(BolusCalculatorAdviceInput input_data, float mealRise)
        {
            float? ret = BloodGlucoseUnitShifter.UnitShift(mealRise, (BloodGlucoseUnit)_bgUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.MealRise = (float)ret;
            return true;
        }

        /// <summary>
        /// The snack limit is a carb amount, so it goes through the carb shifter rather than the BG
        /// one.
        /// </summary>
        private bool UnitShiftSnackLimit(BolusCalculatorAdviceInput input_data, float? snackLimit)
        {
            float? ret = CarbsUnitShifter.UnitShift(snackLimit, (CarbUnit)_carbUnit);
            if (ret == null)
            {
                return false;
            }
            input_data.SnackLimit = (float)ret;
            return true;
        }


        /// <summary>
        /// Only acts when the action has no stored CalcInput. The meal bolus comes from the
        /// configured fixed-meal dose, or otherwise from carbs times the insulin/carb ratio,
        /// rounded. Whatever the logged dose exceeds that becomes the correction. For example, 60
        /// carbs at 1 unit per 10 gives 6 units. A logged 8 units makes a correction of 2, while a
        /// logged 4 clamps it to 0.
        /// </summary>
        protected virtual bool ApplyHistoryInputRules(LogBookEntry entry, RecommendationAction  action, RecommendationSettings settings, BolusCalculatorAdviceInput input_data)
        {
            // no input data in the action
            if (action?.CalcInput == null)
            {
                float prevCalcCarbBolus = entry.Meal.IsFixedMeal ? (float) mBolusSettings.GetInsulinDose(entry.Meal.FixedMealType) : input_data.CarbAmount * (input_data.CarbRatioInsulin / input_data.CarbRatioCarb);

                float prevCalcUserSelectedMealBolus = mBolusHelper.ApplyRoundingRules(prevCalcCarbBolus);
                input_data.UserSelectedMealBolus = prevCalcUserSelectedMealBolus;

                float tempPrevCalcUserSelectedBolusDifference = (entry.Insulin.Dose == null ? 0 : (float)entry.Insulin.Dose) - prevCalcUserSelectedMealBolus;
                if (tempPrevCalcUserSelectedBolusDifference < 0)
                {
                    input_data.UserSelectedCorrectionBolus = 0;
                }
                else
                {
                    input_data.UserSelectedCorrectionBolus = tempPrevCalcUserSelectedBolusDifference;
                }

                // Content flags are set or cleared to match the derived values. A zero meal or
                // correction must not stay flagged.
                if (IsCorrectionBolusValid(input_data))
                {
                    input_data.RecordContents |= (ushort)InputRecordContents.UserSelectedCorrectionBolus;
                }
                else
                {
                    input_data.RecordContents &= unchecked((ushort)~InputRecordContents.UserSelectedCorrectionBolus);
                }

                if (IsMealBolusValid(input_data))
                {
                    input_data.RecordContents |= (ushort)InputRecordContents.UserSelectedMealBolus;
                }
                else
                {
                    input_data.RecordContents &= unchecked((ushort)~InputRecordContents.UserSelectedMealBolus);
                }
            }

            return true;
        }

        /// <summary>
        /// Post-processes engine output in order: zero the correction when BG is already in target,
        /// set fixed-meal doses, round, clamp, and convert the max allowed BG. It then zeroes
        /// everything on overflow and caps the total at 50. Returns false only when MaxAllowedBG
        /// cannot be converted.
        /// </summary>
        private bool ApplyOutputRules(BolusCalculatorAdviceOutput outputData, BolusCalculatorAdviceInput input_data)
        {
            Logger.Log<BolusCalculatorBase>("ApplyOutputRules!");

            var lowerTargetRange = BolusSettingsHelper.GetLowerTargetRange(mCurrentEntryTime, mBolusSettings, mTimeBlocks);
            // No correction when the engine's max allowed BG equals the target, BG is between the
            // lower target and that target, and no carbs were entered.
            if (outputData.MaxAllowedBG == outputData.CurrentTarget
                && input_data.Concentration <= outputData.CurrentTarget
                && input_data.Concentration >= lowerTargetRange
                && input_data.CarbAmount == 0)
            {
                outputData.RecommendedCorrectionBolus = 0;
            }

            // We do this after we have made sure that any history components are zeroed out
            if (CurrentRecord != null && _isCurrentRecordFixedMeal)
            {
                // For a fixed meal, the meal bolus is the configured dose scaled by the engine's
                // meal value when a meal bolus was suggested, or the plain dose otherwise. For
                // example, a dose of 4 with an engine value of 0.5 gives 2, and with no meal
                // suggestion it gives 4.
                float ratio = outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.MealBolusSuggested) ? outputData.RecommendedMealBolus : 1;
                outputData.RecommendedMealBolus = (float) mBolusSettings.GetInsulinDose(_currentRecordFixedMealType)*ratio;
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.TotalBolusSuggested))
            {
               // The total is rebuilt from the unrounded parts, then rounded once.
               outputData.RecommendedTotalBolus = mBolusHelper.ApplyRoundingRules(outputData.RecommendedCorrectionBolus + outputData.RecommendedMealBolus);
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.CorrectionBolusSuggested))
            {
                // The rounded correction is also written into the current record as the
                // user-selected correction.
                outputData.RecommendedCorrectionBolus = mBolusHelper.ApplyRoundingRules(outputData.RecommendedCorrectionBolus);
                input_data.UserSelectedCorrectionBolus = outputData.RecommendedCorrectionBolus;
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.MealBolusSuggested))
            {
                // The meal is derived as total minus rounded correction, so the displayed parts
                // add up to the rounded total.
                outputData.RecommendedMealBolus = outputData.RecommendedTotalBolus - mBolusHelper.ApplyRoundingRules(outputData.RecommendedCorrectionBolus);
                input_data.UserSelectedMealBolus = outputData.RecommendedMealBolus;
            }

            if (outputData.RecommendedTotalBolus < 0)
            {
                outputData.RecommendedTotalBolus = 0;
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.CarbSuggestion))
            {
                outputData.CarbSuggestion = CorrectCarbSuggestionRange(outputData.CarbSuggestion);
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.CurrentlyAllowedBG))
            {
                CurrentRecord.CurrentlyAllowedBG = outputData.CurrentlyAllowedBG;
            }

            if (outputData.RecordContentsAsEnum.HasFlag(OutRecordContents.MaxAllowedBG))
            {
                float? ret = BloodGlucoseUnitShifter.UnitShift(outputData.MaxAllowedBG, (BloodGlucoseUnit)_bgUnit);
                if (ret == null)
                {
                    return false;
                }
                // Rounded half away from zero after conversion, so 7.5 becomes 8.
                outputData.MaxAllowedBG = (float)Math.Round((float)ret, MidpointRounding.AwayFromZero);
            }

            // Values above 999 zero every suggestion and raise an overflow event. Processing
            // continues, and the method still returns true.
            if (outputData.CurrentDeltaBG > 999
                || outputData.CurrentlyAllowedBG > 999
                || outputData.MaxAllowedBG > 999)
            {
                OnErrorMessage(BolusCalculatorError.I_ALLOWED_BG_CALC_OVERFLOW);
                outputData.RecommendedCorrectionBolus = 0;
                outputData.RecommendedMealBolus = 0;
                outputData.RecommendedTotalBolus = 0;
                outputData.CarbSuggestion = 0;
            }

            // The excess is taken from the meal part first. For example, total 56 with meal 20 and
            // correction 36 becomes meal 14, correction 36, total 50. If the excess is larger than
            // the meal, the meal becomes 0 and the correction becomes 50.
            if (outputData.RecommendedTotalBolus > MaxBolusWarningLimit)
            {
                OnErrorMessage(BolusCalculatorError.I_BOLUS_CALC_EXCEEDED);

                float tempMeal = outputData.RecommendedMealBolus;
                float tempCorrection = outputData.RecommendedCorrectionBolus;
                float difference = outputData.RecommendedTotalBolus - MaxBolusWarningLimit;

                tempMeal -= difference;
                if (tempMeal < 0)
                {
                    tempMeal = 0;
                    tempCorrection = MaxBolusWarningLimit;
                }

                outputData.RecommendedMealBolus = tempMeal;
                outputData.RecommendedCorrectionBolus = tempCorrection;
                outputData.RecommendedTotalBolus = MaxBolusWarningLimit;
                mBolusReduced = true;

                Logger.Log<BolusCalculatorBase>("Bolus Recommendation Capped");
            }

            // MaxInsulinDose logic
            if (((OutRecordContents) outputData.RecordContents).HasFlag(OutRecordContents.TotalBolusSuggested))
            {
                // Warns when the total exceeds the user's maximum dose but not the hard cap of 50,
                // a total of exactly 50 included.
                if (outputData.RecommendedTotalBolus > mBolusSettings.MaxInsulinDose
                    && outputData.RecommendedTotalBolus <= MaxBolusWarningLimit)
                {
                    OnErrorMessage(BolusCalculatorError.I_MAX_BOLUS_HIGH);
                }
            }

            return true;
        }

        /// <summary>
        /// Records what the user actually injected and ate into the current input. Content flags
        /// are then recomputed from the resulting values, and the CRC is resealed. Passing null for
        /// either amount leaves that part of the input unchanged.
        /// </summary>
        public void ApplyRecommendation(BolusCalculatorAdviceInput @in, BolusCalculatorAdviceOutput @out, float? actualInject, float? actualCarbs)
        {
            if (actualInject != null)
            {
                // Exact float equality with the recommended total counts as accepted, unless the
                // total was capped earlier.
                if (@out.RecommendedTotalBolus == actualInject && !mBolusReduced)
                {
                    ApplyRecommendationInjectAccepted(@in, @out);
                    @in.RecordContents |= (ushort)InputRecordContents.InsulinSuggestion;
                }
                else
                {
                    ApplyRecommendationInjectNotAccepted(@in, @out, (float)actualInject);
                    @in.RecordContents &= unchecked((ushort)~InputRecordContents.InsulinSuggestion);
                }
            }

            if (actualCarbs != null)
            {
                if (@out.CarbSuggestion == actualCarbs && !mCarbsCapped)
                {
                    @in.RecordContents |= (ushort)InputRecordContents.InsulinSuggestion;
                }
                else
                {
                    @in.RecordContents &= unchecked((ushort)~InputRecordContents.InsulinSuggestion);
                }
                // Only positive carb amounts replace the record's carbs. A zero leaves the earlier
                // amount in place.
                if (actualCarbs > 0)
                {
                    @in.CarbAmount = (float)actualCarbs;
                    @in.RecordContents |= (ushort)InputRecordContents.NutritionalFactors;
                }
            }

            if (IsCorrectionBolusValid(@in))
            {
                @in.RecordContents |= (ushort)InputRecordContents.UserSelectedCorrectionBolus;
            }
            else
            {
                @in.RecordContents &= unchecked((ushort)~InputRecordContents.UserSelectedCorrectionBolus);
            }

            if (IsMealBolusValid(@in))
            {
                @in.RecordContents |= (ushort)InputRecordContents.UserSelectedMealBolus;
            }
            else
            {
                @in.RecordContents &= unchecked((ushort)~InputRecordContents.UserSelectedMealBolus);
            }

            float total = @in.UserSelectedCorrectionBolus + @in.UserSelectedMealBolus;
            // Because && binds tighter than ||, this reads as either unconfirmed with
            // user-selected insulin above zero, or confirmed with confirmed insulin above zero. It
            // decides the final state of the InsulinSuggestion flag whatever was set above.
            if (!@in.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed) && total > 0
                || @in.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed) && @in.ConfirmedCorrectionBolus + @in.ConfirmedMealBolus > 0)
            {
                @in.RecordContents |= (ushort)InputRecordContents.InsulinSuggestion;
            }
            else
            {
                @in.RecordContents &= unchecked((ushort)~InputRecordContents.InsulinSuggestion);
            }

            // Resealed last, because every step above may change covered fields.
            @in.Crc = BolusCalculatorHelper.CalculateCrc(@in);
            Logger.Log<BolusCalculatorBase>("Current (After): " + @in.ToString());
        }

        /// <summary>
        /// Reads the confirmed value when the Confirmed flag is set, otherwise the user-selected
        /// one. Any non-zero correction counts, including a negative one, while meals must be
        /// positive.
        /// </summary>
        protected internal bool IsCorrectionBolusValid(BolusCalculatorAdviceInput advIn)
        {
            if (!advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed)
                && advIn.UserSelectedCorrectionBolus != 0)
            {
                return true;
            }
            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed)
                && advIn.ConfirmedCorrectionBolus != 0)
            {
                return true;
            }
            return false;
        }

        protected internal bool IsMealBolusValid(BolusCalculatorAdviceInput advIn)
        {
            if (!advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed)
                && advIn.UserSelectedMealBolus > 0)
            {
                return true;
            }
            if (advIn.RecordContentsAsEnum.HasFlag(InputRecordContents.Confirmed)
                && advIn.ConfirmedMealBolus > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the recommended parts unchanged into the user-selected fields.
        /// </summary>
        protected internal void ApplyRecommendationInjectAccepted(BolusCalculatorAdviceInput @in, BolusCalculatorAdviceOutput @out)
        {
            @in.UserSelectedCorrectionBolus = @out.RecommendedCorrectionBolus;
            @in.UserSelectedMealBolus = @out.RecommendedMealBolus;
        }

        /// <summary>
        /// Splits a changed injection against the recommendation. For example, with meal 4,
        /// correction 2 and total 6: injecting 8 gives correction 4 and meal 4, injecting 1 gives
        /// correction 1 and meal 0, and injecting 5 gives meal 3 and correction 2. An injection
        /// equal to the total matches no case and leaves the fields unchanged.
        /// </summary>
        protected internal void ApplyRecommendationInjectNotAccepted(BolusCalculatorAdviceInput @in, BolusCalculatorAdviceOutput @out, float totalInject)
        {
            // Total is more that recommended substitute the new correction bolus
            if (totalInject > @out.RecommendedTotalBolus)
            {
                @in.UserSelectedCorrectionBolus = totalInject - @out.RecommendedMealBolus;
                @in.UserSelectedMealBolus = @out.RecommendedMealBolus;
            }

            // Total is less than the correction bolus (Normall this would come from the snacktime calc)
            if (totalInject < @out.RecommendedCorrectionBolus)
            {
                @in.UserSelectedCorrectionBolus = totalInject;
                @in.UserSelectedMealBolus = 0;
            }

            // If inbetween
            if (totalInject < @out.RecommendedTotalBolus
                && totalInject >= @out.RecommendedCorrectionBolus)
            {
                @in.UserSelectedMealBolus = totalInject - @out.RecommendedCorrectionBolus;
                @in.UserSelectedCorrectionBolus = @out.RecommendedCorrectionBolus;
            }
        }

        /// <summary>
        /// Checks the nine settings-derived fields that must be non-zero before a record is usable.
        /// The snack limit is not among them.
        /// </summary>
        protected internal bool AreAnyInputValuesZero(BolusCalculatorAdviceInput input_data)
        {
            if (input_data.CarbRatioInsulin == 0f)
            {
                return true;
            }
            if (input_data.CarbRatioCarb == 0f)
            {
                return true;
            }
            if (input_data.InsulinSensitivityInsulin == 0f)
            {
                return true;
            }
            if (input_data.InsulinSensitivityBG == 0f)
            {
                return true;
            }
            if (input_data.MealRise == 0f)
            {
                return true;
            }
            if (input_data.ActingTime == 0)
            {
                return true;
            }
            if (input_data.OffsetTime == 0)
            {
                return true;
            }
            if (input_data.BGLowerTarget == 0f)
            {
                return true;
            }
            if (input_data.BGUpperTarget == 0f)
            {
                return true;
            }

            return false;
        }

        public void SetCurrentEntryTime(DateTimeWrapper currentEntryTime)
        {
            mCurrentEntryTime = currentEntryTime;
        }

        /// <summary>
        /// True when the time falls before the last enable and either the advisor was never
        /// disabled or the time is at or after the last disable. For example, enabled at 1000 and
        /// disabled at 500: a time of 700 gives true and 400 gives false. Without an enable
        /// timestamp it is always false.
        /// </summary>
        protected internal bool BeforeAdvisorActive(DateTimeWrapper cal)
        {
            long time = cal.TimeInMillisSinceJan1970;

            if (mAdvisorLastEnabled != null && mAdvisorLastDisabled == null && time < mAdvisorLastEnabled)
            {
                return true;
            }

            if (mAdvisorLastEnabled != null && mAdvisorLastDisabled != null && time < mAdvisorLastEnabled && time >= mAdvisorLastDisabled)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fixed meals always get MinCarbs. Otherwise values are clamped to 12..240, and the upper
        /// clamp sets mCarbsCapped. In-range values use Math.Round's default to-even midpoint rule,
        /// so 100.5 becomes 100.
        /// </summary>
        protected internal int CorrectCarbSuggestionRange(float carbs)
        {
            if (_isCurrentRecordFixedMeal)
            {
                return MinCarbs;
            }

            if (carbs < MinCarbs)
            {
                return MinCarbs;
            }

            if (carbs > MaxCarbs)
            {
                mCarbsCapped = true;
                return MaxCarbs;
            }

            return (int) Math.Round(carbs);
        }

        public float GetActiveInsulin(BolusCalculatorAdviceInput advIn, BolusCalculatorAdviceOutput advOut)
        {
            // Negated product of the correction delta and the insulin-per-BG sensitivity ratio.
            // For example, a delta of -80 with 1 unit per 40 gives 2 units.
            return -(advOut.CorrectionDeltaBG * (advIn.InsulinSensitivityInsulin / BloodGlucoseUnitShifter.UnitShift(advIn.InsulinSensitivityBG, (BloodGlucoseUnit)_bgUnit).Value));
        }

        /// <summary>
        /// Returns the live list field, which is null until ResetCalculator has run.
        /// </summary>
        public IList<LogBookEntryWithRecommendation> GetUpdatedHistoryRecords()
        {
            return mHistoryRecs;
        }

        protected virtual void OnErrorMessage(BolusCalculatorError errorMessage)
        {
            // Copies the delegate first, so an unsubscribe between the null check and the call
            // cannot cause a null invoke.
            var handler = ErrorMessage;
            handler?.Invoke(this, new ErrorMessageEventArgs(errorMessage));
        }
    }
}
