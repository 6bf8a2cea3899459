/*
 * Meal time view model contract: four settable Time properties that raise property change
 * notifications.
 */
using System.ComponentModel;
using Telvimex.AccuChekConnect.Core;

namespace Telvimex.AccuChekConnect.Presentation
{
    /// <summary>
    /// ViewModel interface for the SetMealTimesCompositeDialogBuilder.
    /// </summary>
    public interface ISetMealTimesViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Each of the four times is read and written independently of the others.
        /// </summary>
        Time BreakfastTime { get; set; }

        Time LunchTime { get; set; }

        Time DinnerTime { get; set; }

        Time Bedtime { get; set; }
    }
}
