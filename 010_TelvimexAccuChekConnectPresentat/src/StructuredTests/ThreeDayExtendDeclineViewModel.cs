/*
 * Holds an error message handed in through IAcceptData<string> for display. It offers one command
 * that opens the three day profile from the dialog via the reports navigator.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Navigation;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayExtendDeclineViewModel : ScreenViewModel, IAcceptData<string>
    {
        public string ErrorMessage { get; set; }
        public ICommand ScheduleThreeDayCommand { get; private set; }

        public ThreeDayExtendDeclineViewModel(IReportsNavigator navigator)
        {
            ScheduleThreeDayCommand = new DelegateCommand(navigator.ShowThreeDayProfileFromDialog);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IAcceptData&lt;string&gt;.
        /// </summary>
        void IAcceptData<string>.SetData(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
