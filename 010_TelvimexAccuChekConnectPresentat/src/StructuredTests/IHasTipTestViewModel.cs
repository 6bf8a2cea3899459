/*
 * Settable fields of a structured test tip: event type and subtype, event time, duration, blood
 * glucose threshold and reminder frequency.
 */
using System;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public interface IHasTipTestViewModel
    {
        StructuredTestEventType EventType { get; set; }

        string EventSubtype { get; set; }

        Time EventTime { get; set; }

        TimeSpan EventDuration { get; set; }

        Bg BgThreshold { get; set; }

        StructuredTestReminderType TestReminderFrequency { get; set; }
    }
}
