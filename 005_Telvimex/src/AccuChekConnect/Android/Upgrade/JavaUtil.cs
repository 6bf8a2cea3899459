using System;
using System.Runtime.CompilerServices;

namespace Telvimex.AccuChekConnect.Android.Upgrade
{
    using System;
    using Core;
    using Core.Configuration;
    using Core.DomainModel;
    using static Core.DomainModel.Exercise;
    using static Core.DomainModel.MeterReading;
    using static Core.DomainModel.Picture;
    using Core.DomainModel.Reminders;
    using Core.DomainModel.Units;
    using static Core.DomainModel.WebRecord;
    using Core.Persistence;
    using Core.Persistence.Backup;
    using Core.Upgrade;
    using PclSupport;

    using Java.Util;
    using EnergyLevelType = Core.DomainModel.EnergyLevelType;

    using CarbUnit = Core.DomainModel.Units.CarbUnit;
    using CalorieUnit = Core.DomainModel.Units.CalorieUnit;
    using WeightUnit = Core.DomainModel.Units.WeightUnit;
    using BloodGlucoseUnit = Core.DomainModel.Units.BloodGlucoseUnit;

    using Long = Java.Lang.Long;
    using Integer = Java.Lang.Integer;
    using Double = Java.Lang.Double;
    using Boolean = Java.Lang.Boolean;
    using Exception = System.Exception;
    using TimeZone = Java.Util.TimeZone;
    using TimeSpan = global::System.TimeSpan;
    using IList = System.Collections.IList;

    /// <summary>
    /// Java Utilities for conversion of Java objects to C# objects
    /// </summary>
    public static class JavaUtil
    {
        /// <summary>
        /// A constant for that that represents a not present value in Blue Nile for a long
        /// </summary>
        public const int NotPresentIntValue = -1;

        /// <summary>
        /// A constant for that that represents a not present value in Blue Nile for a float
        /// </summary>
        public const float NotPresentFloatValue = float.NaN;

        /// <summary>
        /// The generic conversion error.
        /// </summary>
        private const string GenericConversionError = "genericConversionUpgradeFailure";

        /// <summary>
        /// Converts the insulin value.
        /// </summary>
        /// <returns>
        /// The insulin value.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        public static InsulinType ConvertInsulinValue(this int target)
        {
            // An id that is not a valid InsulinConfiguration id is treated as coming from the
            // other id scheme and translated with UpgradeAmazonIdToBlueNileId before lookup. Only
            // that one translation is attempted, so an id valid in neither scheme is left to
            // whatever ForId does with it.
            return InsulinConfiguration.IsValidId(target) ? InsulinConfiguration.ForId(target) :
                InsulinConfiguration.ForId(UnitBackupConversions.UpgradeAmazonIdToBlueNileId(target));
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The java object.
        /// </returns>
        /// <param name='target'>
        /// The number to convert
        /// </param>
        public static Long ToJavaLong(this long? target)
        {
            // A null input yields a null Java Long instead of a boxed value, so callers can pass
            // optional values straight to Java APIs.
            return target == null ? null : new Long(target.Value);
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The C# object.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static long Convert(this Long target)
        {
            // A missing Java value is an error here rather than a default of 0, so absent data is
            // reported to analytics instead of being stored as a real reading.
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Long Conversion");
            }

            return target.LongValue();
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>The <see cref="System.Int32"/>.</returns>
        /// <param name="target">Target.</param>
        /// <exception cref="InfoForAnalyticException"></exception>
        public static int Convert(this Integer target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Integer Conversion");
            }

            return target.IntValue();
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The C# object.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static double Convert(this Double target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Double Conversion");
            }

            return target.DoubleValue();
        }

        /// <summary>
        /// Converts the Java Double to a C# Decimal
        /// </summary>
        /// <param name="target">The nullable number to convert</param>
        /// <returns>A C# decimal</returns>
        public static decimal ConvertDecimal(this Double target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Decimal Conversion");
            }

            // Double to decimal conversion throws OverflowException for NaN, infinities or
            // magnitudes beyond decimal's range; those cases are not turned into
            // InfoForAnalyticException.
            return System.Convert.ToDecimal(target.DoubleValue());
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The <see cref="System.Boolean"/>.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static bool Convert(this Boolean target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Boolean Conversion");
            }

            return target.BooleanValue();
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The C# object.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static DateTimeWrapper Convert(this GregorianCalendar target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid DateTimeWrapper Conversion");
            }

            int year = target.Get(CalendarField.Year);
            int month = 1 + target.Get(CalendarField.Month);
            int day = target.Get(CalendarField.DayOfMonth);
            int hour = target.Get(CalendarField.HourOfDay);
            int minute = target.Get(CalendarField.Minute);
            int second = target.Get(CalendarField.Second);
            int millisecond = target.Get(CalendarField.Millisecond);

            return new DateTimeWrapper(year, month, day, hour, minute, second, millisecond);
        }

        /// <summary>
        /// Converts the target date to a DateTimeWrapper.
        /// </summary>
        /// <param name="date">The date to convert<see cref="Java.Util.GregorianCalendar"/>.</param>
        /// <param name="timeZone">The timeZone to convert<see cref="Java.Util.TimeZone"/>.</param>
        /// <exception cref="InfoForAnalyticException"></exception>
        /// <returns>The converted DateTimeWrapper.</returns>
        public static DateTimeWrapper ConvertDateWithTimeZone(GregorianCalendar date, TimeZone timeZone)
        {
            if (date == null || timeZone == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid DateTimeWrapper Conversion");
            }

            // The fields are read from the calendar as it stands, so they are wall-clock values in
            // whatever zone the calendar holds; the separate timeZone argument is only attached to
            // the result and does not shift these fields.
            int year = date.Get(CalendarField.Year);
            // Same zero-based Java month as in Convert(GregorianCalendar): a value of 0 becomes
            // January (1).
            int month = 1 + date.Get(CalendarField.Month);
            int day = date.Get(CalendarField.DayOfMonth);
            int hour = date.Get(CalendarField.HourOfDay);
            int minute = date.Get(CalendarField.Minute);
            int second = date.Get(CalendarField.Second);
            int millisecond = date.Get(CalendarField.Millisecond);

            // Convert(timeZone) cannot throw here because timeZone was already checked for null
            // above.
            return new DateTimeWrapper(year, month, day, hour, minute, second, millisecond, Convert(timeZone));
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The <see cref="PclSupport.TimeZoneId"/>.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static TimeZoneId Convert(this TimeZone target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid TimeZoneId Conversion");
            }

            return new TimeZoneId(target.ID);
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The A Core.DomainModel.DayStatus.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static DayStatus Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus target)
        {
            // Java enum constants are compared by reference to the bound singletons. Any value not
            // listed, including null, falls through to the analytics exception.
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus.Active)
            {
                return DayStatus.ACTIVE;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus.Invalid)
            {
                return DayStatus.INVALID;
            }

            throw new InfoForAnalyticException("dayStatusConversionUpgradeFailure", "Invalid DayStatus Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.TrendDateRange.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static TrendDateRange Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange target)
        {
            // Each supported range is mapped one to one; a range added on the Java side must be
            // added here too, or the upgrade fails for it.
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange.ThreeDay)
            {
                return Core.DomainModel.TrendDateRange.ThreeDays;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange.SevenDay)
            {
                return Core.DomainModel.TrendDateRange.SevenDays;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange.ThirtyDay)
            {
                return Core.DomainModel.TrendDateRange.ThirtyDays;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange.CustomRange)
            {
                return Core.DomainModel.TrendDateRange.CustomDateRange;
            }

            throw new InfoForAnalyticException("trendDateRangeConversionUpgradeFailure", "Invalid TrendDateRange Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.StructuredTestType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static StructuredTestType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType.None)
            {
                return Core.DomainModel.StructuredTestType.None;
            }

            // The Java constant is spelled Threeday while the domain value is ThreeDay; the two
            // are the same case.
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType.Threeday)
            {
                return Core.DomainModel.StructuredTestType.ThreeDay;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType.Pair)
            {
                return Core.DomainModel.StructuredTestType.Pair;
            }

            throw new InfoForAnalyticException("structuredTestTypeConversionUpgradeFailure", "Invalid StructuredTestType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.StructuredTestStatus.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static StructuredTestStatus Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus.None)
            {
                return Core.DomainModel.StructuredTestStatus.NONE;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus.Scheduled)
            {
                return Core.DomainModel.StructuredTestStatus.Scheduled;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus.Active)
            {
                return Core.DomainModel.StructuredTestStatus.Active;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus.Past)
            {
                return Core.DomainModel.StructuredTestStatus.PAST;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus.Incomplete)
            {
                return Core.DomainModel.StructuredTestStatus.INCOMPLETE;
            }

            throw new InfoForAnalyticException("structuredTestStatusConversionUpgradeFailure", "Invalid StructuredTestStatus Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.StructuredTestReminderType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static StructuredTestReminderType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType.All)
            {
                return Core.DomainModel.StructuredTestReminderType.All;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType.Post)
            {
                return Core.DomainModel.StructuredTestReminderType.Post;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType.None)
            {
                return Core.DomainModel.StructuredTestReminderType.None;
            }

            throw new InfoForAnalyticException("structuredTestReminderTypeConversionUpgradeFailure", "Invalid StructuredTestReminderType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.StructuredTestEventType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static StructuredTestEventType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.Meal)
            {
                return Core.DomainModel.StructuredTestEventType.Meal;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.Exercise)
            {
                return Core.DomainModel.StructuredTestEventType.Exercise;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.HighBg)
            {
                return Core.DomainModel.StructuredTestEventType.HIGH_BG;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.LowBg)
            {
                return Core.DomainModel.StructuredTestEventType.LOW_BG;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.Insulin)
            {
                return Core.DomainModel.StructuredTestEventType.Insulin;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType.None)
            {
                return Core.DomainModel.StructuredTestEventType.NONE;
            }

            throw new InfoForAnalyticException("structuredTestEventTypeConversionUpgradeFailure", "Invalid StructuredTestEventType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The DomainModel.InsulinSlotType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static InsulinSlotType ConvertInsulinSlotType(this Integer target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException("insulinSlotTypeConversionUpgradeFailure", "Invalid InsulinSlotType Conversion");
            }

            // The slot codes start at 1, so 0 and the not-present marker -1 both fall through to
            // the exception.
            int slotType = target.IntValue();
            if (slotType == 1)
            {
                return Core.DomainModel.InsulinSlotType.Basal;
            }

            if (slotType == 2)
            {
                return Core.DomainModel.InsulinSlotType.Bolus;
            }

            if (slotType == 3)
            {
                return Core.DomainModel.InsulinSlotType.Other;
            }

            throw new InfoForAnalyticException("insulinSlotTypeConversionUpgradeFailure", "Invalid InsulinSlotType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.MealSize.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static MealSize Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize.Blank)
            {
                return Core.DomainModel.MealSize.NotSpecified;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize.Fasting)
            {
                return Core.DomainModel.MealSize.None;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize.Small)
            {
                return Core.DomainModel.MealSize.Small;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize.Medium)
            {
                return Core.DomainModel.MealSize.Medium;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize.Large)
            {
                return Core.DomainModel.MealSize.Large;
            }

            throw new InfoForAnalyticException("mealSizeConversionUpgradeFailure", "Invalid MealSize Conversion");
        }

        /// <summary>
        /// Converts the Meter BG Event to a BgEvent
        /// </summary>
        /// <param name="target">The event value to convert</param>
        /// <returns>The equivalent BgEvent</returns>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static BgEvent Convert(this Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType target)
        {
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.BreakfastPre)
            {
                return Core.DomainModel.BgEvent.BreakfastPre;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.BreakfastPost)
            {
                return Core.DomainModel.BgEvent.BreakfastPost;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.LunchPre)
            {
                return Core.DomainModel.BgEvent.LunchPre;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.LunchPost)
            {
                return Core.DomainModel.BgEvent.LunchPost;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.DinnerPre)
            {
                return Core.DomainModel.BgEvent.DinnerPre;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.DinnerPost)
            {
                return Core.DomainModel.BgEvent.DinnerPost;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.Bedtime)
            {
                return Core.DomainModel.BgEvent.Bedtime;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.Fasting)
            {
                return Core.DomainModel.BgEvent.Fasting;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.Other)
            {
                return Core.DomainModel.BgEvent.Other;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.ExercisePre)
            {
                return Core.DomainModel.BgEvent.ExerciseBefore;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.ExercisePost)
            {
                return Core.DomainModel.BgEvent.ExerciseAfter;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.HighBg)
            {
                return Core.DomainModel.BgEvent.HighBg;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.HighBgPost)
            {
                return Core.DomainModel.BgEvent.HighBgAfter;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.LowBg)
            {
                return Core.DomainModel.BgEvent.LowBg;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.LowBgPost)
            {
                return Core.DomainModel.BgEvent.LowBgAfter;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.InsulinPre)
            {
                return Core.DomainModel.BgEvent.InsulinBefore;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.InsulinPost)
            {
                return Core.DomainModel.BgEvent.InsulinAfter;
            }
            if (target == Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType.None)
            {
                return Core.DomainModel.BgEvent.None;
            }

            throw new InfoForAnalyticException("bgEventConversionUpgradeFailure", "Invalid BgEvent Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.IntensityType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static IntensityType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity.None)
            {
                return Core.DomainModel.Exercise.IntensityType.NONE;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity.Low)
            {
                return Core.DomainModel.Exercise.IntensityType.LOW;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity.Medium)
            {
                return Core.DomainModel.Exercise.IntensityType.MEDIUM;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity.High)
            {
                return Core.DomainModel.Exercise.IntensityType.HIGH;
            }

            throw new InfoForAnalyticException("exerciseIntensityTypeConversionUpgradeFailure", "Invalid IntensityType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.OperationType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static OperationType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.Operation target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Operation.New)
            {
                return Core.DomainModel.WebRecord.OperationType.New;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Operation.Edit)
            {
                return Core.DomainModel.WebRecord.OperationType.Update;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.Operation.Delete)
            {
                return Core.DomainModel.WebRecord.OperationType.Delete;
            }

            throw new InfoForAnalyticException("webRecordOperationTypeConversionUpgradeFailure", "Invalid OperationType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.EntryType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static EntryType Convert(this Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType target)
        {
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType.Lbe)
            {
                return Core.DomainModel.WebRecord.EntryType.LogBookEntry;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType.Threeday)
            {
                return Core.DomainModel.WebRecord.EntryType.ThreeDay;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType.Tip)
            {
                return Core.DomainModel.WebRecord.EntryType.TestinInPairs;
            }

            // Bs is the only entry type whose name changes, mapping to Logbook; the others keep
            // their names.
            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType.Bs)
            {
                return Core.DomainModel.WebRecord.EntryType.BolusSettings;
            }

            if (target == Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType.Pics)
            {
                return Core.DomainModel.WebRecord.EntryType.Pictures;
            }

            throw new InfoForAnalyticException("webRecordEntryTypeConversionUpgradeFailure", "Invalid EntryType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.EnergyLevelType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static EnergyLevelType ConvertEnergyLevel(this Integer target)
        {
            if (target == null)
            {
                throw new InfoForAnalyticException("energyLevelConversionUpgradeFailure", "Invalid EnergyLevelType Conversion");
            }

            // Energy levels are stored as the codes 0 to 5, from VeryLow to VeryHigh; any other
            // code, including -1, is rejected. The new scale has five levels, so Fair (2) and Good (3) both become Three.
            if (target.IntValue() == 0)
            {
                return EnergyLevelType.One;
            }

            if (target.IntValue() == 1)
            {
                return EnergyLevelType.Two;
            }

            if (target.IntValue() == 2)
            {
                return EnergyLevelType.Three;
            }

            if (target.IntValue() == 3)
            {
                return EnergyLevelType.Three;
            }

            if (target.IntValue() == 4)
            {
                return EnergyLevelType.Four;
            }

            if (target.IntValue() == 5)
            {
                return EnergyLevelType.Five;
            }

            throw new InfoForAnalyticException("energyLevelConversionUpgradeFailure", "Invalid EnergyLevelType Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Units.BloodPressureUnit.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static BloodPressureUnit ConvertBloodPressureUnit(this int target)
        {
            // Unit codes are positional, starting at 0; the order of these checks must match the
            // codes the older app wrote.
            if (target == 0)
            {
                return Core.DomainModel.Units.BloodPressureUnit.Mmhg;
            }

            if (target == 1)
            {
                return Core.DomainModel.Units.BloodPressureUnit.Kpa;
            }

            throw new InfoForAnalyticException("bloodPressureUnitConversionUpgradeFailure", "Invalid BloodPressureUnit Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Units.BloodGlucoseUnit.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static BloodGlucoseUnit ConvertBloodGlucoseUnit(this int target)
        {
            if (target == 0)
            {
                return Core.DomainModel.Units.BloodGlucoseUnit.Mmoll;
            }

            if (target == 1)
            {
                return Core.DomainModel.Units.BloodGlucoseUnit.Mgdl;
            }

            throw new InfoForAnalyticException("bloodGlucoseUnitConversionUpgradeFailure", "Invalid BloodGlucoseUnit Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Units.CarbUnit.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static CarbUnit ConvertCarbUnit(this int target)
        {
            // Carb unit codes run from 0 to 8; code 8 is BlocksChoMetric even though
            // BlocksChoImperial is 4, so the codes do not follow the names.
            if (target == 0)
            {
                return Core.DomainModel.Units.CarbUnit.Grams;
            }

            if (target == 1)
            {
                return Core.DomainModel.Units.CarbUnit.BE;
            }

            if (target == 2)
            {
                return Core.DomainModel.Units.CarbUnit.KE;
            }

            if (target == 3)
            {
                return Core.DomainModel.Units.CarbUnit.CE_115;
            }

            if (target == 4)
            {
                return Core.DomainModel.Units.CarbUnit.CB;
            }

            if (target == 5)
            {
                return Core.DomainModel.Units.CarbUnit.CE_112;
            }

            if (target == 6)
            {
                return Core.DomainModel.Units.CarbUnit.CE_120;
            }

            if (target == 7)
            {
                return Core.DomainModel.Units.CarbUnit.PTGL;
            }

            if (target == 8)
            {
                return Core.DomainModel.Units.CarbUnit.BW;
            }

            throw new InfoForAnalyticException("carbUnitConversionUpgradeFailure", "Invalid CarbUnit Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Units.CalorieUnit.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static CalorieUnit ConvertCalorieUnit(this int target)
        {
            if (target == 0)
            {
                return Core.DomainModel.Units.CalorieUnit.Calorie;
            }

            // The new app has no kilojoule unit; kJ users get the metric kcal.
            if (target == 1)
            {
                return Core.DomainModel.Units.CalorieUnit.Kcal;
            }

            throw new InfoForAnalyticException("calorieUnitConversionUpgradeFailure", "Invalid CalorieUnit Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Units.WeightUnit.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static WeightUnit ConvertWeightUnit(this int target)
        {
            if (target == 0)
            {
                return Core.DomainModel.Units.WeightUnit.Kg;
            }

            if (target == 1)
            {
                return Core.DomainModel.Units.WeightUnit.Lbs;
            }

            throw new InfoForAnalyticException("weightUnitConversionUpgradeFailure", "Invalid Weight Unit Conversion");
        }

        /// <summary>
        /// Converts the logbook entry field.
        /// </summary>
        /// <returns>
        /// The logbook entry field.
        /// </returns>
        /// <param name="target">Target.</param>
        public static LogBookEntryField ConvertLogbookEntryField(this string target)
        {
            // Matching is by suffix so that any prefix before the key is ignored. The order of
            // checks matters only if one key is a suffix of another; none of these are. A null
            // target throws NullReferenceException, not the analytics error.
            if ((target).EndsWith("entry_meal_info"))
            {
                return LogBookEntryField.MealInfo;
            }

            if ((target).EndsWith("entry_insulin"))
            {
                return LogBookEntryField.Insulin;
            }

            if ((target).EndsWith("entry_exercise"))
            {
                return LogBookEntryField.Exercise;
            }

            if ((target).EndsWith("entry_health_state"))
            {
                return LogBookEntryField.HealthState;
            }

            if ((target).EndsWith("entry_energy_level"))
            {
                return LogBookEntryField.EnergyLevel;
            }

            if ((target).EndsWith("entry_medication"))
            {
                return LogBookEntryField.Medication;
            }

            if ((target).EndsWith("entry_bp"))
            {
                return LogBookEntryField.BloodPressure;
            }

            if ((target).EndsWith("entry_weight"))
            {
                return LogBookEntryField.Weight;
            }

            if ((target).EndsWith("entry_notes"))
            {
                return LogBookEntryField.Notes;
            }

            if ((target).EndsWith("entry_picture"))
            {
                return LogBookEntryField.Picture;
            }

            throw new InfoForAnalyticException("logbookEntryFieldConversionUpgradeFailure", "Invalid LogBookEntryField Conversion");
        }

        /// <summary>
        /// Converts the picture type.
        /// </summary>
        /// <returns>
        /// The picture type.
        /// </returns>
        /// <param name="target">Target.</param>
        public static PictureType ConvertPictureType(this string target)
        {
            // Gallery keys also end with the field name followed by "_gallery", so this method and
            // ConvertLogbookEntryField never match each other's keys. A null target throws
            // NullReferenceException.
            if (target.EndsWith("entry_bg_gallery"))
            {
                return PictureType.Bg;
            }

            if (target.EndsWith("entry_meal_gallery"))
            {
                return PictureType.Meal;
            }

            if (target.EndsWith("entry_insulin_gallery"))
            {
                return PictureType.Insulin;
            }

            if (target.EndsWith("entry_medication_gallery"))
            {
                return PictureType.Medications;
            }

            if (target.EndsWith("entry_exercise_gallery"))
            {
                return PictureType.Exercise;
            }

            if (target.EndsWith("entry_weight_gallery"))
            {
                return PictureType.Weight;
            }

            if (target.EndsWith("entry_bp_gallery"))
            {
                return PictureType.BloodPressure;
            }

            if (target.EndsWith("entry_notes_gallery"))
            {
                return PictureType.Notes;
            }

            throw new InfoForAnalyticException("pictureTypeConversionUpgradeFailure", "Invalid PictureType Conversion");
        }

        /// <summary>
        /// Converts the context flag.
        /// </summary>
        /// <returns>The context flag.</returns>
        /// <param name="target">Target.</param>
        public static ContextFlag? ConvertContextFlag(this string target)
        {
            // The literal text "null", in any casing, means no flag and gives a null result. This
            // differs from "(none)", which maps to ContextFlag.None. A C# null target throws here
            // instead.
            if (target.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // Apart from "null", matching is exact and case-sensitive, so "aftermeal" is rejected.
            switch (target)
            {
                case "AfterMeal":
                    return ContextFlag.AfterMeal;
                case "Bedtime":
                    return ContextFlag.Bedtime;
                case "BeforeMeal":
                    return ContextFlag.BeforeMeal;
                case "Casual":
                    return ContextFlag.Casual;
                case "corrupt_meter_reading":
                    return ContextFlag.CorruptMeterReading;
                case "Fasting":
                    return ContextFlag.Fasting;
                case "(none)":
                    return ContextFlag.None;
                case "ReservedForFuture_use":
                    return ContextFlag.ReservedForFutureUse;
            }

            throw new InfoForAnalyticException("contextFlagConversionUpgradeFailure", "Invalid MeterReading Conversion");
        }

        /// <summary>
        /// Converts the specified target.
        /// </summary>
        /// <returns>
        /// The Core.DomainModel.Reminders.ReminderType.
        /// </returns>
        /// <param name='target'>
        /// Target.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static ReminderType Convert(this Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType target)
        {
            // Java-bound enum constants are reference types, so null is possible here and is
            // reported with the same analytics key as an unknown value.
            if (target == null)
            {
                throw new InfoForAnalyticException("reminderTypeConversionUpgradeFailure", "Invalid Reminder Type Conversion");
            }

            if (target == Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType.Reminder)
            {
                return ReminderType.Reminder;
            }

            if (target == Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType.Tip)
            {
                return ReminderType.Tip;
            }

            if (target == Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType.Threeday)
            {
                return ReminderType.ThreeDay;
            }

            throw new InfoForAnalyticException("reminderTypeConversionUpgradeFailure", "Invalid Reminder Type Conversion");
        }

        /// <summary>
        /// Converts the time span.
        /// </summary>
        /// <returns>
        /// The time span.
        /// </returns>
        /// <param name='input'>
        /// Input.
        /// </param>
        /// <exception cref="InfoForAnalyticException">
        /// The target was not assigned
        /// </exception>
        public static TimeSpan ConvertTimeSpan(this string input)
        {
            // A null or empty input is rejected here, because Split would otherwise return a
            // single empty part and the error would read as a component-count failure.
            if (string.IsNullOrEmpty(input))
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Time Span Field");
            }

            // Only a single colon is accepted, as in "07:30"; an input with seconds such as
            // "07:30:00" gives three parts and is rejected.
            var timeSpanComponents = input.Split(new[] { ":" }, StringSplitOptions.None);
            if (timeSpanComponents.Length != 2)
            {
                throw new InfoForAnalyticException(GenericConversionError, "Invalid Time Span Components");
            }

            // int.Parse throws FormatException or OverflowException rather than
            // InfoForAnalyticException for non-numeric parts. Out-of-range parts are not rejected:
            // "25:90" becomes a TimeSpan of 1 day 2 hours 30 minutes, and negative parts such as
            // "-1:00" are allowed.
            return new TimeSpan(int.Parse(timeSpanComponents[0]), int.Parse(timeSpanComponents[1]), 0);
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not the default value for the UpgradeAssistant
        /// (-1) for a long.
        /// </summary>
        /// <param name="target">The value to be used with the lambda if it is not the Blue Nile defined value</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not the value specified in NotPresentIntValue.</param>
        public static void IfIntFromBlueNile(this long target, Action<long> action)
        {
            // The long -1 is compared with the int constant after widening, so only exactly -1 is
            // skipped; other negative values still run the action.
            if (target != NotPresentIntValue)
            {
                action(target);
            }
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not the default value for the UpgradeAssistant
        /// (-1) for an int.
        /// </summary>
        /// <param name="target">The value to be used with the lambda if it is not the Blue Nile defined value</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not the value specified in NotPresentIntValue.</param>
        public static void IfIntFromBlueNile(this int target, Action<int> action)
        {
            if (target != NotPresentIntValue)
            {
                action(target);
            }
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not the default value for the UpgradeAssistant
        /// (Not a Number) for a float.
        /// </summary>
        /// <param name="target">The value to be used with the lambda if it is not the Blue Nile defined value.</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not the value specified in NotPresentFloatValue.</param>
        public static void IfFloatFromBlueNile(this float target, Action<float> action)
        {
            // NaN cannot be detected with != because NaN never equals itself, so IsNaN is required
            // to recognise the not-present float value.
            if (!float.IsNaN(target))
            {
                action(target);
            }
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not null.
        /// </summary>
        /// <typeparam name="T">The type that the nullable contains.</typeparam>
        /// <param name="target">The value to be used with the lambda if it is not null.</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not null.</param>
        public static void IfNullableFromBlueNile<T>(this T? target, Action<T> action) where T : struct
        {
            // A present value of zero or default(T) still runs the action; only null is skipped.
            if (target != null)
            {
                action(target.Value);
            }
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not null or empty.
        /// </summary>
        /// <param name="target">The value to be used with the lambda if it is not null or empty.</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not null or empty.</param>
        public static void IfStringFromBlueNile(this string target, Action<string> action)
        {
            // Whitespace-only strings count as present and are passed to the action.
            if (!string.IsNullOrEmpty(target))
            {
                action(target);
            }
        }

        /// <summary>
        /// An extension method that lets a method be called with the value that is contained in the value if it is not null.
        /// </summary>
        /// <typeparam name="T">The object type that is tested for null.</typeparam>
        /// <param name="target">The value to be used with the lambda if it is not null.</param>
        /// <param name="action">The lambda <see cref="Action"/> to run if the target is not null.</param>
        public static void IfObjectFromBlueNile<T>(this T target, Action<T> action) where T : class
        {
            if (target != null)
            {
                action(target);
            }
        }
    }
}
