/*
 * Holds the string keys used for fields in backup data. Each constant is a key whose value is the
 * text actually written or read. Renaming a constant is harmless, but changing its value changes
 * the key, so backups written with the old value would no longer match.
 */
namespace Telvimex.AccuChekConnect.Core.Persistence.Backup
{
    /// <summary>
    /// The class is not static but has only constants, so there is never any instance state.
    /// </summary>
    public class DataConstants
    {
        #region Common Strings
        public const string Timezone = "TimeZone";
        public const string ValueId = "ValueId";
        public const string ValueQualifier = "ValueQualifier";
        public const string Value = "Value";
        public const string Type = "Type";
        public const string DayStatus = "DayStatus";
        public const string GroupStatus = "GroupStatus";
        public const string MemberQualifier = "MemberQualifier";
        public const string GroupQualifier = "GroupQualifier";
        public const string TypeQualifier = "TypeQualifier";
        public const string Before = "Before";
        public const string After = "After";
        public const string Event = "Event";
        /// <summary>
        /// This value and TestingInPairs contain spaces, unlike most keys.
        /// </summary>
        public const string ThreeDay = "Three Day";
        public const string TestingInPairs = "Testing in Pairs";
        public const string Carbs = "Carbs";
        public const string Calories = "Calories";
        public const string Mealsize = "MealSize";
        public const string StructuredTest = "StructuredTest";
        public const string Id = "Id";
        public const string DoseQualifier = "DoseQualifier";
        public const string InsulinId = "InsulinId";
        public const string InsulinSlot = "InsulinSlot";
        public const string Insulin = "Insulin";
        public const string Dose = "Dose";
        public const string Prescription = "Prescription";
        /// <summary>
        /// The value is "bG", with a lower-case b, so lookups must keep that casing.
        /// </summary>
        public const string Bg = "bG";
        public const string LogbookUuid = "LogBook_UUID";
        public const string FromMeter = "FromMeter";
        public const string BloodPressure = "BloodPressure";
        public const string Weight = "Weight";
        /// <summary>
        /// The value differs from the constant name, as does HealthState below, so search by value
        /// to find uses in backup data.
        /// </summary>
        public const string EnergyLevel = "QEL";
        public const string Exercise = "Exercise";
        public const string HealthState = "QHS";
        /// <summary>
        /// The constant is named in the plural, but the value is the singular "Note".
        /// </summary>
        public const string Notes = "Note";
        public const string Intensity = "Intensity";
        public const string Duration = "Duration";
        public const string EventType = "EventType";
        public const string Response1 = "Response1";
        public const string Response2 = "Response2";
        public const string Response3 = "Response3";
        /// <summary>
        /// This key uses upper-case words joined by underscores, unlike the other keys.
        /// </summary>
        public const string HcpCodeValidated = "HCP_CODE_VALIDATED";
        public const string AdviceTotalInject = "AdviceTotalInject";
        public const string AdviceBgInject = "AdviceBGInject";
        public const string AdviceCarbInject = "AdviceCarbInject";
        public const string AdviceCarbEat = "AdviceCarbEat";
        public const string ActualInject = "ActualInject";
        public const string ActualEat = "ActualEat";
        public const string EffectType = "EffectType";
        public const string EffectLabel = "EffectLabel";
        public const string EffectAmount = "EffectAmount";
        /// <summary>
        /// The value leaves off the "Advice" prefix that the constant name carries.
        /// </summary>
        public const string AdviceFastActingInsulin = "FastActingInsulin";
        public const string MacAddress = "MacAddress";
        public const string SequenceNumber = "SequenceNumber";
        /// <summary>
        /// These four keys name the flags stored with each meter reading.
        /// </summary>
        public const string MeterReadingLowFlag = "LowFlag";
        public const string MeterReadingHighFlag = "HighFlag";
        public const string MeterReadingControlFlag = "ControlFlag";
        public const string MeterReadingMeasurementContextFlag = "MeasurementContextFlag";
        /// <summary>
        /// These keys name the device details of a registered meter.
        /// </summary>
        public const string MeterManufacturer = "Manufacturer";
        public const string MeterModelNumber = "ModelNumber";
        public const string MeterSerialNumber = "SerialNumber";
        public const string MeterHardwareRevision = "HardwareRevision";
        public const string MeterFirmwareRevision = "FirmwareRevision";
        public const string MeterSoftwareRevision = "SoftwareRevision";
        public const string MeterRegisteredWithWeb = "RegisteredWithWeb";
        public const string MeterType = "MeterType";
        public const string Advicetype = "AdviceType";
        public const string Canceled = "Canceled";
        public const string BolusAdviceMode = "BolusAdviceMode";

        /// <summary>
        /// These are keys for the bolus advice data and the fixed meal type.
        /// </summary>
        public const string FixedMealDoseBolusAdvice = "FixedMealDoseBolusAdvice";
        public const string CarbCountingBolusAdvice = "CarbCountingBolusAdvice";
        public const string FixedMealType = "FixedMealType";

        // Diagnostic settings
        public const string UserSettingsMeterDeltas = "MeterDeltas";
        /// <summary>
        /// The constant names say TimeKeeper while the values say TimeSource. These values are the
        /// keys that appear in the data.
        /// </summary>
        public const string UserSettingsTimeKeeperGmt = "TimeSourceGMT";
        public const string UserSettingsTimeKeeperEt = "TimeSourceET";
        public const string UserSettingsTimeKeeperKey = "TimeSourceKey";
        #endregion
    }
}
