using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Telvimex.AccuChekConnect.Core.Json;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>
    /// Bolus Calculation Input 
    /// The numeric values are stored platform independent in two's complement and big endian.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Data container.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Original field names from bolus calc.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:AccessibleFieldsMustBeginWithUpperCaseLetter", Justification = "Unchanged field names from bolus calc.")]
    [JsonObject(MemberSerialization.OptOut)]
    [DataContract(Name = "ithRecord", Namespace = "")]
    public class BolusCalculatorAdviceInput : IEquatable<BolusCalculatorAdviceInput>
    {
        /// <summary>
        /// Start year relative start to 2000.
        /// </summary>
        public const int StartYearRelativeStart = 2000;

        /// <summary>
        /// Start of Test - abs year, here only give relative start, e.g. 12 for 2012.
        /// </summary>
        [DataMember(Name = "StartYear", Order = 1)]
        public byte StartYear;

        /// <summary>
        /// Start of Test - month
        /// </summary>
        [DataMember(Name = "StartMonth", Order = 2)]
        public byte StartMonth;

        /// <summary>
        /// Start of Test - day
        /// </summary>
        [DataMember(Name = "StartDay", Order = 3)]
        public byte StartDay;

        /// <summary>
        /// Start of Test - hours
        /// </summary>
        [DataMember(Name = "StartHours", Order = 4)]
        public byte StartHours;

        /// <summary>
        /// Start of Test - minutes
        /// </summary>
        [DataMember(Name = "StartMinutes", Order = 5)]
        public byte StartMinutes;

        /// <summary>
        /// Test flags 0x001  insulin equalization +\- estimated error for settings 
        ///            0x002  temporary carb settings active
        ///            0x004  Temporary settings: carb ratio present
        ///            0x008  Temporary settings: insulin sensitivity present
        ///            0x010  use uniform (averaged) basal for insulin calculations
        ///            0x020  use summary (averaged) basal for insulin calculations
        ///            0x040  Test flag: Settings Error incorrect
        ///            0x080  Test flag: Settings Error intermediate
        /// </summary>
        [DataMember(Name = "TestFlags", Order = 6)]
        public byte TestFlags;

        /// <summary>
        /// Type of content as bitmask regarding record contents - used bits:
        /// 0x001  content valid testresult input present
        /// 0x002  content valid carb amount for calculation present
        /// 0x008  content variable concentration present (iCGM)
        /// 0x010  content valid insulin dose user selected for calculation preset
        /// 0x020  meal insulin dose user selected present
        /// 0x040  valid correction insulin dose present
        /// 0x080  valid meal insulin dose present
        /// 0x100  content valid optional settings alternative present
        /// </summary>
        [DataMember(Name = "RecordContents", Order = 7)]
        public ushort RecordContents;

        /// <summary>
        /// Concentration
        /// </summary>
        [DataMember(Name = "Concentration", Order = 8)]
        public float Concentration;

        /// <summary>
        /// Carb Amount
        /// </summary>
        [DataMember(Name = "CarbAmount", Order = 9)]
        public float CarbAmount;

        /// <summary>
        /// Health Percentage
        /// </summary>
        [DataMember(Name = "HealthPercentage", Order = 10)]
        public float HealthPercentage;

        /// <summary>
        /// User Selected Correction Bolus
        /// </summary>
        [DataMember(Name = "UserSelectedCorrectionBolus", Order = 11)]
        public float UserSelectedCorrectionBolus;

        /// <summary>
        /// User Selected Meal Bolus
        /// </summary>
        [DataMember(Name = "UserSelectedMealBolus", Order = 12)]
        public float UserSelectedMealBolus;

        /// <summary>
        /// Confirmed Correction Bolus
        /// </summary>
        [DataMember(Name = "ConfirmedCorrectionBolus", Order = 13)]
        public float ConfirmedCorrectionBolus;

        /// <summary>
        /// Confirmed Meal Bolus
        /// </summary>
        [DataMember(Name = "ConfirmedMealBolus", Order = 14)]
        public float ConfirmedMealBolus;

        /// <summary>
        /// Currently Allowed BG
        /// </summary>
        [DataMember(Name = "CurrentlyAllowedbG", Order = 15)]
        public float CurrentlyAllowedBG;

        /// <summary>
        /// Carb Ratio Insulin
        /// </summary>
        [DataMember(Name = "CarbRatioInsulin", Order = 16)]
        public float CarbRatioInsulin;

        /// <summary>
        /// Carb Ratio Carb
        /// </summary>
        [DataMember(Name = "CarbRatioCarbs", Order = 17)]
        public float CarbRatioCarb;

        /// <summary>
        /// Insulin Sensitivity Insulin
        /// </summary>
        [DataMember(Name = "InsulinSensitivityInsulin", Order = 18)]
        public float InsulinSensitivityInsulin;

        /// <summary>
        /// Insulin Sensitivity BG
        /// </summary>
        [DataMember(Name = "InsulinSensitivitybG", Order = 19)]
        public float InsulinSensitivityBG;

        /// <summary>
        /// Snack Limit
        /// </summary>
        [DataMember(Name = "SnackLimit", Order = 20)]
        public float SnackLimit;

        /// <summary>
        /// Meal Rise
        /// </summary>
        [DataMember(Name = "MealRise", Order = 21)]
        public float MealRise;

        /// <summary>
        /// Acting Time
        /// </summary>
        [DataMember(Name = "ActingTime", Order = 22)]
        public ushort ActingTime;

        /// <summary>
        /// Offset Time
        /// </summary>
        [DataMember(Name = "OffsetTime", Order = 23)]
        public ushort OffsetTime;

        /// <summary>
        /// BG Lower Target
        /// </summary>
        [DataMember(Name = "bG_LowerTarget", Order = 24)]
        public float BGLowerTarget;

        /// <summary>
        /// BG Upper Target
        /// </summary>
        [DataMember(Name = "bG_UpperTarget", Order = 25)]
        public float BGUpperTarget;

        /// <summary>
        /// message Cyclic Redundancy Check
        /// </summary>
        [DataMember(Name = "CRC", Order = 26)]
        public ushort Crc;

        /// <summary>
        /// Test flags as enum.
        /// </summary>
        [JsonIgnore]
        public TestFlags TestFlagsAsEnum
        {
            // The cast does not validate the byte: any value, including bit combinations the enum
            // does not name, passes through as is.
            get { return (TestFlags) TestFlags; }
        }

        /// <summary>
        /// Record contents as enum.
        /// </summary>
        [JsonIgnore]
        public InputRecordContents RecordContentsAsEnum
        {
            // The cast does not validate. RecordContents is a ushort because bit 0x100 is in use,
            // so it does not fit in a byte.
            get { return (InputRecordContents) RecordContents; }
        }

        /// <summary>
        /// Newtonsoft deserialization creates the object through this constructor and then assigns
        /// the fields. Every field starts at zero, so a fresh record has RecordContents 0 and no
        /// content bits set.
        /// </summary>
        public BolusCalculatorAdviceInput()
        {
        }

        /// <summary>
        /// Field-by-field copy. other must not be null, or reading its first field throws
        /// NullReferenceException. Every field is a value type, so the copy shares nothing with
        /// other. A new field must be added here, in Equals and in GetHashCode, or copies stop
        /// comparing equal to their source.
        /// </summary>
        public BolusCalculatorAdviceInput(BolusCalculatorAdviceInput other)
        {
            // The stored year is an offset, not an absolute year: 12 means StartYearRelativeStart
            // + 12 = 2012.
            StartYear = other.StartYear;
            StartMonth = other.StartMonth;
            StartDay = other.StartDay;
            StartHours = other.StartHours;
            StartMinutes = other.StartMinutes;
            TestFlags = other.TestFlags;
            RecordContents = other.RecordContents;
            Concentration = other.Concentration;
            CarbAmount = other.CarbAmount;
            HealthPercentage = other.HealthPercentage;
            UserSelectedCorrectionBolus = other.UserSelectedCorrectionBolus;
            UserSelectedMealBolus = other.UserSelectedMealBolus;
            ConfirmedCorrectionBolus = other.ConfirmedCorrectionBolus;
            ConfirmedMealBolus = other.ConfirmedMealBolus;
            CurrentlyAllowedBG = other.CurrentlyAllowedBG;
            CarbRatioInsulin = other.CarbRatioInsulin;
            CarbRatioCarb = other.CarbRatioCarb;
            InsulinSensitivityInsulin = other.InsulinSensitivityInsulin;
            InsulinSensitivityBG = other.InsulinSensitivityBG;
            SnackLimit = other.SnackLimit;
            MealRise = other.MealRise;
            ActingTime = other.ActingTime;
            OffsetTime = other.OffsetTime;
            BGLowerTarget = other.BGLowerTarget;
            BGUpperTarget = other.BGUpperTarget;
            // The checksum is taken over unchanged from the source record.
            Crc = other.Crc;
        }

        /// <summary>
        /// Equals
        /// </summary>
        public bool Equals(BolusCalculatorAdviceInput other)
        {
            // A null argument is never equal. This check has to run before any field of other is
            // read.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The floats use Equals rather than ==, so NaN matches NaN and a record holding NaN
            // still equals its own copy. No tolerance is applied, so values that differ only in
            // the last bit compare unequal. Crc takes part, so records with the same data but
            // different checksums are not equal.
            return StartYear == other.StartYear && StartMonth == other.StartMonth && StartDay == other.StartDay
                   && StartHours == other.StartHours && StartMinutes == other.StartMinutes
                   && TestFlags == other.TestFlags && RecordContents == other.RecordContents
                   && Concentration.Equals(other.Concentration) && CarbAmount.Equals(other.CarbAmount)
                   && HealthPercentage.Equals(other.HealthPercentage)
                   && UserSelectedCorrectionBolus.Equals(other.UserSelectedCorrectionBolus)
                   && UserSelectedMealBolus.Equals(other.UserSelectedMealBolus)
                   && ConfirmedCorrectionBolus.Equals(other.ConfirmedCorrectionBolus)
                   && ConfirmedMealBolus.Equals(other.ConfirmedMealBolus)
                   && CurrentlyAllowedBG.Equals(other.CurrentlyAllowedBG)
                   && CarbRatioInsulin.Equals(other.CarbRatioInsulin) && CarbRatioCarb.Equals(other.CarbRatioCarb)
                   && InsulinSensitivityInsulin.Equals(other.InsulinSensitivityInsulin)
                   && InsulinSensitivityBG.Equals(other.InsulinSensitivityBG) && SnackLimit.Equals(other.SnackLimit)
                   && MealRise.Equals(other.MealRise) && ActingTime == other.ActingTime
                   && OffsetTime == other.OffsetTime && BGLowerTarget.Equals(other.BGLowerTarget)
                   && BGUpperTarget.Equals(other.BGUpperTarget) && Crc == other.Crc;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The types must match exactly. Through this overload, an instance of a derived class
            // never equals a base instance, even though the typed overload compares fields only.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // The cast cannot fail here because the type check above has passed.
            return Equals((BolusCalculatorAdviceInput) obj);
        }

        public override int GetHashCode()
        {
            // unchecked makes the repeated multiply by 397 wrap on overflow instead of throwing
            // when overflow checking is enabled. The fields are public and mutable, so the hash
            // changes if an instance is modified while it is stored in a hashed collection.
            unchecked
            {
                // Order matters: each step multiplies the running value by 397 before the XOR, so
                // swapping two lines changes every hash. Equal records hash alike only while this
                // list covers the same fields as Equals.
                var hashCode = StartYear.GetHashCode();
                hashCode = (hashCode*397) ^ StartMonth.GetHashCode();
                hashCode = (hashCode*397) ^ StartDay.GetHashCode();
                hashCode = (hashCode*397) ^ StartHours.GetHashCode();
                hashCode = (hashCode*397) ^ StartMinutes.GetHashCode();
                hashCode = (hashCode*397) ^ TestFlags.GetHashCode();
                hashCode = (hashCode*397) ^ RecordContents.GetHashCode();
                hashCode = (hashCode*397) ^ Concentration.GetHashCode();
                hashCode = (hashCode*397) ^ CarbAmount.GetHashCode();
                hashCode = (hashCode*397) ^ HealthPercentage.GetHashCode();
                hashCode = (hashCode*397) ^ UserSelectedCorrectionBolus.GetHashCode();
                hashCode = (hashCode*397) ^ UserSelectedMealBolus.GetHashCode();
                hashCode = (hashCode*397) ^ ConfirmedCorrectionBolus.GetHashCode();
                hashCode = (hashCode*397) ^ ConfirmedMealBolus.GetHashCode();
                hashCode = (hashCode*397) ^ CurrentlyAllowedBG.GetHashCode();
                hashCode = (hashCode*397) ^ CarbRatioInsulin.GetHashCode();
                hashCode = (hashCode*397) ^ CarbRatioCarb.GetHashCode();
                hashCode = (hashCode*397) ^ InsulinSensitivityInsulin.GetHashCode();
                hashCode = (hashCode*397) ^ InsulinSensitivityBG.GetHashCode();
                hashCode = (hashCode*397) ^ SnackLimit.GetHashCode();
                hashCode = (hashCode*397) ^ MealRise.GetHashCode();
                hashCode = (hashCode*397) ^ ActingTime.GetHashCode();
                hashCode = (hashCode*397) ^ OffsetTime.GetHashCode();
                hashCode = (hashCode*397) ^ BGLowerTarget.GetHashCode();
                hashCode = (hashCode*397) ^ BGUpperTarget.GetHashCode();
                hashCode = (hashCode*397) ^ Crc.GetHashCode();
                return hashCode;
            }
        }
    }
}
