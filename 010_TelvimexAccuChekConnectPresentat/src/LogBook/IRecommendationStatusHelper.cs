/*
 * Helpers for deciding whether advice for a log book entry is still valid. They give the current
 * time, an entry's time and its remaining advice time, and check whether an entry time lies within
 * range of now.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public interface IRecommendationStatusHelper
    {
        TimeSpan MinutesInPastAdviceIsValid { get; }

        NowTime GetNowTime();

        EntryTime GetEntryTime(LogBookEntry logBookEntry);

        TimeSpan CalculateRemainingAdviceTime(LogBookEntry logBookEntry);

        bool IsEntryForRecommendation(LogBookEntry logBookEntry);

        bool IsEntryWithinAdviceTimeRange(EntryTime entryTime, NowTime nowTime);
    }
}
