using System;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// The commands for the Remote procedure call service.
    /// </summary>
    public enum RPCCommandType : int
    {
        /// <summary>
        /// Members after Authentication number upward from zero, so inserting a member shifts every
        /// later value.
        /// </summary>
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

    /// <summary>
    /// Numbered 0 to 2 the same as RpcConstants.TargetRangeStatus; NA is 3 and has no constant
    /// there.
    /// </summary>
    public enum TargetRangeStatus : int
    {
        Off,
        Single,
        BeforeAfterMeal,
        NA
    }

    /// <summary>
    /// Numbered from 0 in order; inserting a member shifts every later value.
    /// </summary>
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
        AfterSnack
    }
}
