/*
 * Holds the previous app's bolus settings, advanced bolus settings, time blocks and health states
 * or exercises as read-only objects. Each class keeps private fields and exposes chosen ones
 * through expression-bodied getters, with no setter or constructor shown, so code that uses these
 * classes reads the values and never changes them. Most numbers are nullable, so every such getter
 * hands back either a value or null, and a reader must handle both.
 */
using System.Collections.Generic;
using GregorianCalendar = Java.Util.GregorianCalendar;

// The previous app's settings objects, as its Java serialization wrote them: the fields keep the
// Java field names (the bindings name BolusSettings' and BolusAdvancedSettings' "m" fields), the
// getters are the ones the upgrade reads.
namespace Com.Telvimex.Peers
{
    /// <summary>Java side of com.telvimex.acconnect.application.domainmodel.calc.BolusSettings.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/calc/BolusSettings")]
    public sealed class BolusSettings
    {
        /// <summary>
        /// No getter exposes mId, so readers of these objects never see the row id.
        /// </summary>
        private int mId;
        /// <summary>
        /// Carb ratio and insulin sensitivity each come as a unit and value pair; either half may
        /// be null on its own.
        /// </summary>
        private double? mCarbRatioUnitDefault;
        private double? mCarbRatioValueDefault;
        private double? mInsulinSensitivityUnitsDefault;
        private double? mInsulinSensitivityValueDefault;
        private double? mTargetRangeLowerDefault;
        private double? mTargetRangeUpperDefault;
        private double? mMealRise;
        private double? mMaxInsulinDose;
        /// <summary>
        /// Three states: true, false, or null when no value is held.
        /// </summary>
        private bool? mCompletedBasicSetup;
        /// <summary>
        /// The time stamp is the only non-numeric BolusSettings value, handed out as the same
        /// calendar object.
        /// </summary>
        private GregorianCalendar mTimeStamp;

        public double? CarbRatioUnitDefault => mCarbRatioUnitDefault;
        public double? CarbRatioValueDefault => mCarbRatioValueDefault;
        public double? InsulinSensitivityUnitsDefault => mInsulinSensitivityUnitsDefault;
        public double? InsulinSensitivityValueDefault => mInsulinSensitivityValueDefault;
        public double? TargetRangeLowerDefault => mTargetRangeLowerDefault;
        public double? TargetRangeUpperDefault => mTargetRangeUpperDefault;
        public double? MealRise => mMealRise;
        public double? MaxInsulinDose => mMaxInsulinDose;
        public bool? CompletedBasicSetup => mCompletedBasicSetup;
        public GregorianCalendar TimeStamp => mTimeStamp;
    }

    /// <summary>Java side of com.telvimex.acconnect.application.domainmodel.calc.BolusAdvancedSettings.</summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings")]
    public sealed class BolusAdvancedSettings
    {
        private int mId;
        /// <summary>
        /// Acting and offset times are strings here, whereas AdviceInputRecord gives them to the
        /// engine as shorts of minutes.
        /// </summary>
        private string mActingTime;
        private string mOffsetTime;
        private double? mBolusIncrement;
        /// <summary>
        /// A plain int, never null: when it is unset it reads 0.
        /// </summary>
        private int mBolusInsulinId;
        private double? mSnackSize;
        /// <summary>
        /// Unlike BolusSettings, no getter exposes this time stamp.
        /// </summary>
        private GregorianCalendar mTimeStamp;

        public string ActingTime => mActingTime;
        public string OffsetTime => mOffsetTime;
        public double? BolusIncrement => mBolusIncrement;
        public int BolusInsulinId => mBolusInsulinId;
        public double? SnackSize => mSnackSize;
    }

    /// <summary>
    /// Java side of com.telvimex.acconnect.application.domainmodel.calc.TimeBlock: the start as
    /// minutes since midnight, the target range, carb ratio and insulin sensitivity.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/calc/TimeBlock")]
    public sealed class TimeBlock
    {
        /// <summary>
        /// Not nullable, so every block has a start, which is 0 when unset.
        /// </summary>
        private int mTime;
        private double? mTargetRangeLower;
        private double? mTargetRangeUpper;
        private double? mCarbRatioUnits;
        private double? mCarbRatioBaseValue;
        private double? mInsulinSensitivityUnits;
        private double? mInsulinSensitivityBaseValue;

        public int Time => mTime;
        public double? TargetRangeLower => mTargetRangeLower;
        public double? TargetRangeUpper => mTargetRangeUpper;
        public double? CarbRatioUnits => mCarbRatioUnits;
        public double? CarbRatioBaseValue => mCarbRatioBaseValue;
        public double? InsulinSensitivityUnits => mInsulinSensitivityUnits;
        public double? InsulinSensitivityBaseValue => mInsulinSensitivityBaseValue;
    }

    /// <summary>
    /// Java side of com.telvimex.acconnect.application.domainmodel.HealthStatesExercises: one
    /// health state or exercise with its effect on the advice.
    /// </summary>
    [Java.Interop.JavaPeer("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises")]
    public sealed class HealthStatesExercises
    {
        private int mId;
        private string mTitle;
        /// <summary>
        /// A nullable whole number, unlike the double values of the other classes.
        /// </summary>
        private int? mEffect;
        private GregorianCalendar mTimestamp;
        /// <summary>
        /// No getter turns the type into anything else; readers get the field's object as it is.
        /// </summary>
        private HeEventType mType;

        public string Title => mTitle;
        public int? Effect => mEffect;
        public GregorianCalendar Timestamp => mTimestamp;
        public HeEventType Type => mType;
    }
}
