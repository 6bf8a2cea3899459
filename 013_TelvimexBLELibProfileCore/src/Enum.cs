/*
 * Defines RPC command kinds, target range statuses and meal time ids as int enums. Members without
 * an initializer count up from the member before them, so SetTimeDateFormat and AfterSnack are
 * both 13. Alias members reuse existing values, so each alias compares equal to the member it
 * names.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// The commands for the Remote procedure call service.
    /// </summary>
    public enum RPCCommandType : int
    {
        Authentication = 0,
        ReadAutoSend,
        SetAutoSend,
        ReadTimeSync,
        SetTimeSync,
        ReadTimeOffset,
        ReadGlucoseUnit,
        ReadPatternDetection,
        DisablePatternDetection,
        ReadTargetRangeSettings,
        SetTargetRangeSettings,
        ReadManagedBaseTimeOffset,
        GetTimeDateFormat,
        SetTimeDateFormat,
    }

    public enum TargetRangeStatus : int
    {
        Off,
        Single,
        BeforeAfterMeal,
        NA,
        /// <summary>
        /// Active takes Single's value, 1, so both names store the same number.
        /// </summary>
        Active = Single
    }

    public enum RpcMealTimeId : int
    {
        NoEntry = 0,
        BeforeMeal,
        AfterMeal,
        Bedtime,
        Fasting,
        Other,
        BeforeBreakfast,
        BeforeLunch,
        BeforeDinner,
        BeforeSnack,
        AfterBreakfast,
        AfterLunch,
        AfterDinner,
        AfterSnack,

        // The names the app's core (008) reads the same ids under.
        RPC_MEAL_TIME_ID_UNSPECIFIED = NoEntry,
        /// <summary>
        /// Because these aliases share values, ToString on such a value may return either name.
        /// </summary>
        RPC_MEAL_TIME_ID_BEFORE_MEAL = BeforeMeal,
        RPC_MEAL_TIME_ID_AFTER_MEAL = AfterMeal,
        RPC_MEAL_TIME_ID_BEDTIME = Bedtime,
        RPC_MEAL_TIME_ID_FASTING = Fasting,
        RPC_MEAL_TIME_ID_OTHER = Other,
        RPC_MEAL_TIME_ID_BEFORE_BREAKFAST = BeforeBreakfast,
        RPC_MEAL_TIME_ID_BEFORE_LUNCH = BeforeLunch,
        RPC_MEAL_TIME_ID_BEFORE_DINNER = BeforeDinner,
        RPC_MEAL_TIME_ID_BEFORE_SNACK = BeforeSnack,
        RPC_MEAL_TIME_ID_AFTER_BREAKFAST = AfterBreakfast,
        RPC_MEAL_TIME_ID_AFTER_LUNCH = AfterLunch,
        RPC_MEAL_TIME_ID_AFTER_DINNER = AfterDinner,
        RPC_MEAL_TIME_ID_AFTER_SNACK = AfterSnack
    }
}
