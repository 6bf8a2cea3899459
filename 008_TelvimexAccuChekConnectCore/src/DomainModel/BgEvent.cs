namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// What a blood glucose reading was taken around. Before and After variants of one event share
    /// a BgEventGroup; the names are stored in the database.
    /// </summary>
    public enum BgEvent
    {
        None,
        BreakfastBefore,
        BreakfastAfter,
        LunchBefore,
        LunchAfter,
        DinnerBefore,
        DinnerAfter,
        SnackBefore,
        SnackAfter,
        Bedtime,
        Fasting,
        ExerciseBefore,
        ExerciseAfter,
        InsulinBefore,
        InsulinAfter,
        HighBg,
        HighBgAfter,
        LowBg,
        LowBgAfter,
        Other
    }
}
