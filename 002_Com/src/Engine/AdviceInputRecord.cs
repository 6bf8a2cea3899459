/*
 * Holds one input record for the bolus engine as plain managed fields behind Java-style getters
 * and setters, plus four public fields that Java reads by name. The copy constructor duplicates
 * every field, including the stored CRC. Has and IsFlagged test bits of the contents and flags
 * values, and StartTime turns the packed date parts into a DateTime. BuildByteArray lays the
 * covered fields out in a fixed order for RecordCrc. GetCalculatedCrc recomputes the checksum from
 * the current values, while GetCrc returns whatever SetCrc last stored, so the two can be
 * compared.
 */
using System;
using System.Collections.Generic;

namespace Com.Telvimex.Reusable.Application.Engine
{
    /// <summary>
    /// Java side of com.telvimex.reusable.application.AdvRec_Or_HistoryRec_IN: one input record of
    /// the bolus engine, either the current advice record or a history record. Values are in mg/dL,
    /// grams, units of insulin and minutes. Served under the Java name by the JNI table, so the
    /// binding wrapper of the same name reaches these members by Java name and signature.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN")]
    public sealed class AdviceInputRecord
    {
        /// <summary>
        /// The start year is stored as an offset from this base, so a stored 24 stands for 2024 in
        /// StartTime.
        /// </summary>
        public const int StartYearRelativeStart = 2000;

        // TestFlags bits, as the binding's TEST_FLAG_* constants.
        public const sbyte TestFlagMetersRangeHi = 2;
        public const sbyte TestFlagMetersRangeLo = 4;
        /// <summary>
        /// Each flag is a distinct bit and they combine with |; flags 6 set both meter range bits,
        /// and IsFlagged(TestFlagHypoRange) is then false.
        /// </summary>
        public const sbyte TestFlagHypoRange = 32;

        // RecordContents bits, as the binding's RECORD_CONTENTS_* constants.
        public const short RecordContentsConcentration = 1;
        public const short RecordContentsCarbAmount = 2;
        /// <summary>
        /// Contents bits work the same way: 3 means concentration and carb amount are present and
        /// health percentage is not, as Has reports.
        /// </summary>
        public const short RecordContentsHealthPercentage = 4;

        /// <summary>
        /// Date parts are signed bytes to match Java's byte type; StartTime reads them back as
        /// unsigned.
        /// </summary>
        private sbyte _startYear;
        private sbyte _startMonth;
        private sbyte _startDay;
        private sbyte _startHours;
        private sbyte _startMinutes;
        private sbyte _testFlags;
        private short _recordContents;
        private float _concentration;
        private float _carbAmount;
        private float _healthPercentage;
        private float _userSelectedCorrectionBolus;
        private float _userSelectedMealBolus;
        private float _confirmedCorrectionBolus;
        private float _confirmedMealBolus;
        private float _carbRatioInsulin;
        private float _carbRatioCarb;
        private float _insulinSensitivityInsulin;
        private float _snackLimit;
        private float _mealRise;
        private short _actingTime;
        private short _offsetTime;
        /// <summary>
        /// The stored CRC; no setter in this class updates it when other fields change.
        /// </summary>
        private short _crc;

        // Fields the Java class exposes by name.
        public float bG_lower_target;
        public float bG_upper_target;
        public float currently_allowed_bG;
        public float insulin_sensitivity_bG;

        public AdviceInputRecord()
        {
        }

        /// <summary>
        /// Copies every field, stored CRC included; a null other throws NullReferenceException at
        /// the first read.
        /// </summary>
        public AdviceInputRecord(AdviceInputRecord other)
        {
            _startYear = other._startYear;
            _startMonth = other._startMonth;
            _startDay = other._startDay;
            _startHours = other._startHours;
            _startMinutes = other._startMinutes;
            _testFlags = other._testFlags;
            _recordContents = other._recordContents;
            _concentration = other._concentration;
            _carbAmount = other._carbAmount;
            _healthPercentage = other._healthPercentage;
            _userSelectedCorrectionBolus = other._userSelectedCorrectionBolus;
            _userSelectedMealBolus = other._userSelectedMealBolus;
            _confirmedCorrectionBolus = other._confirmedCorrectionBolus;
            _confirmedMealBolus = other._confirmedMealBolus;
            _carbRatioInsulin = other._carbRatioInsulin;
            _carbRatioCarb = other._carbRatioCarb;
            _insulinSensitivityInsulin = other._insulinSensitivityInsulin;
            _snackLimit = other._snackLimit;
            _mealRise = other._mealRise;
            _actingTime = other._actingTime;
            _offsetTime = other._offsetTime;
            _crc = other._crc;
            bG_lower_target = other.bG_lower_target;
            bG_upper_target = other.bG_upper_target;
            currently_allowed_bG = other.currently_allowed_bG;
            insulin_sensitivity_bG = other.insulin_sensitivity_bG;
        }

        public sbyte GetStartYear() { return _startYear; }
        public void SetStartYear(sbyte value) { _startYear = value; }
        public sbyte GetStartMonth() { return _startMonth; }
        public void SetStartMonth(sbyte value) { _startMonth = value; }
        public sbyte GetStartDay() { return _startDay; }
        public void SetStartDay(sbyte value) { _startDay = value; }
        public sbyte GetStartHours() { return _startHours; }
        public void SetStartHours(sbyte value) { _startHours = value; }
        public sbyte GetStartMinutes() { return _startMinutes; }
        public void SetStartMinutes(sbyte value) { _startMinutes = value; }
        public sbyte GetTestFlags() { return _testFlags; }
        public void SetTestFlags(sbyte value) { _testFlags = value; }
        public short GetRecordContents() { return _recordContents; }
        public void SetRecordContents(short value) { _recordContents = value; }
        public float GetConcentration() { return _concentration; }
        public void SetConcentration(float value) { _concentration = value; }
        public float GetCarbAmount() { return _carbAmount; }
        public void SetCarbAmount(float value) { _carbAmount = value; }
        public float GetHealthPercentage() { return _healthPercentage; }
        public void SetHealthPercentage(float value) { _healthPercentage = value; }
        public float GetUserSelectedCorrectionBolus() { return _userSelectedCorrectionBolus; }
        public void SetUserSelectedCorrectionBolus(float value) { _userSelectedCorrectionBolus = value; }
        public float GetUserSelectedMealBolus() { return _userSelectedMealBolus; }
        public void SetUserSelectedMealBolus(float value) { _userSelectedMealBolus = value; }
        public float GetConfirmedCorrectionBolus() { return _confirmedCorrectionBolus; }
        public void SetConfirmedCorrectionBolus(float value) { _confirmedCorrectionBolus = value; }
        public float GetConfirmedMealBolus() { return _confirmedMealBolus; }
        public void SetConfirmedMealBolus(float value) { _confirmedMealBolus = value; }
        /// <summary>
        /// Backed by the public field currently_allowed_bG, so writes by field name and through
        /// this setter change the same value. The insulin sensitivity and target accessors below
        /// work the same way.
        /// </summary>
        public float GetCurrentlyAllowedbG() { return currently_allowed_bG; }
        public void SetCurrentlyAllowedbG(float value) { currently_allowed_bG = value; }
        public float GetCarbRatioInsulin() { return _carbRatioInsulin; }
        public void SetCarbRatioInsulin(float value) { _carbRatioInsulin = value; }
        public float GetCarbRatioCarb() { return _carbRatioCarb; }
        public void SetCarbRatioCarb(float value) { _carbRatioCarb = value; }
        public float GetInsulinSensitivityInsulin() { return _insulinSensitivityInsulin; }
        public void SetInsulinSensitivityInsulin(float value) { _insulinSensitivityInsulin = value; }
        public float GetInsulinSensitivitybG() { return insulin_sensitivity_bG; }
        public void SetInsulinSensitivitybG(float value) { insulin_sensitivity_bG = value; }
        public float GetSnackLimit() { return _snackLimit; }
        public void SetSnackLimit(float value) { _snackLimit = value; }
        public float GetMealRise() { return _mealRise; }
        public void SetMealRise(float value) { _mealRise = value; }
        public short GetActingTime() { return _actingTime; }
        public void SetActingTime(short value) { _actingTime = value; }
        public short GetOffsetTime() { return _offsetTime; }
        public void SetOffsetTime(short value) { _offsetTime = value; }
        public float GetbGLowerTarget() { return bG_lower_target; }
        public void SetbGLowerTarget(float value) { bG_lower_target = value; }
        public float GetbGUpperTarget() { return bG_upper_target; }
        public void SetbGUpperTarget(float value) { bG_upper_target = value; }
        public short GetCrc() { return _crc; }
        /// <summary>
        /// Stores the value as given, without checking it against GetCalculatedCrc.
        /// </summary>
        public void SetCrc(short value) { _crc = value; }

        internal bool Has(short contentsBit)
        {
            // Non-zero means at least one bit of contentsBit is set, so a combined mask asks
            // whether any of its parts is present.
            return (_recordContents & contentsBit) != 0;
        }

        internal bool IsFlagged(sbyte testFlag)
        {
            // The & is done in int after widening; the flag constants 2, 4 and 32 all lie below
            // the sign bit.
            return (_testFlags & testFlag) != 0;
        }

        /// <summary>
        /// The record's start time, or null when its date parts name no valid date.
        /// </summary>
        internal DateTime? StartTime
        {
            get
            {
                try
                {
                    // Each part is cast to byte, so a negative sbyte maps above 127: -100 gives
                    // 156, a year of 2156. Month 0, day 31 in a 30-day month or hour 24 makes the
                    // constructor throw, which becomes null.
                    return new DateTime(StartYearRelativeStart + (byte)_startYear, (byte)_startMonth, (byte)_startDay,
                        (byte)_startHours, (byte)_startMinutes, 0);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The record in the byte order its CRC covers: date parts and flags, contents, the values,
        /// times and targets, each little endian. The CRC itself is not part of it.
        /// </summary>
        public sbyte[] BuildByteArray()
        {
            // The six single-byte fields lead the buffer in this order; changing the order changes
            // every CRC.
            var bytes = new List<sbyte> { _startYear, _startMonth, _startDay, _startHours, _startMinutes, _testFlags };
            RecordCrc.Add(bytes, _recordContents);
            // The float order is fixed: the public fields currently_allowed_bG and
            // insulin_sensitivity_bG sit among the private ones, not at the end.
            foreach (float value in new[]
            {
                _concentration, _carbAmount, _healthPercentage, _userSelectedCorrectionBolus, _userSelectedMealBolus,
                _confirmedCorrectionBolus, _confirmedMealBolus, currently_allowed_bG, _carbRatioInsulin, _carbRatioCarb,
                _insulinSensitivityInsulin, insulin_sensitivity_bG, _snackLimit, _mealRise
            })
            {
                RecordCrc.Add(bytes, value);
            }
            // The two times follow the floats, and the two targets come last.
            RecordCrc.Add(bytes, _actingTime);
            RecordCrc.Add(bytes, _offsetTime);
            RecordCrc.Add(bytes, bG_lower_target);
            RecordCrc.Add(bytes, bG_upper_target);
            return bytes.ToArray();
        }

        public short GetCalculatedCrc()
        {
            // unchecked keeps only the low 16 bits, so a calculated 0xFFFF becomes -1 instead of
            // throwing in a checked build.
            return unchecked((short)RecordCrc.Calculate(BuildByteArray()));
        }
    }
}
