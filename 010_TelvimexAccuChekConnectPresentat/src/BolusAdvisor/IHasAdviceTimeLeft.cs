/*
 * Exposes an optional remaining advice time with property change notification.
 */
using System;
using System.ComponentModel;

namespace Telvimex.AccuChekConnect.Presentation.BolusAdvisor
{
    public interface IHasAdviceTimeLeft : INotifyPropertyChanged
    {
        TimeSpan? AdviceTimeLeft { get; }
    }
}
