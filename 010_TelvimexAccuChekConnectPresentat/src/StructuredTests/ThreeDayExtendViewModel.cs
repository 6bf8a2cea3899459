/*
 * Asks whether to extend an active three day test after one of its days has expired. The expired
 * Day must arrive through SetData before either command runs. Confirming asks the scheduler to
 * extend the test for that day and goes back on success. A failed extension, or declining, stops
 * the active three day test and shows the stopped dialog with a reason message.
 */
using System.Windows.Input;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.StructuredTesting;
using Telvimex.AccuChekConnect.Localization.Errors;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class ThreeDayExtendViewModel : ScreenViewModel, IAcceptData<Day>
    {
        public ICommand ConfirmExtendThreeDayCommand { get; private set; }
        public ICommand DeclineExtendThreeDayCommand { get; private set; }

        private readonly ITestScheduler _testScheduler;
        private readonly IApplicationNavigator _navigator;

        private Day _expiredDay;
        
        public ThreeDayExtendViewModel(ITestScheduler testScheduler, IApplicationNavigator navigator)
        {
            _testScheduler = testScheduler;
            _navigator = navigator;

            ConfirmExtendThreeDayCommand = new DelegateCommand(Confirm);
            DeclineExtendThreeDayCommand = new DelegateCommand(Decline);
        }

        public void SetData(Day expiredDay)
        {
            _expiredDay = expiredDay;
        }
        
        private void Confirm()
        {
            // ExtendActiveThreeDay reports whether the extension succeeded. When it returns false,
            // the test is stopped with the expired reason.
            if (_testScheduler.ExtendActiveThreeDay(_expiredDay))
            {
                _navigator.GoBack();
            }
            else 
            {
                StopTestWithReason(ErrorResources.ErrorThreeDayExpired);
            }
        }

        private void Decline()
        {
            StopTestWithReason(ErrorResources.ErrorThreeDayTestWontComplete);
        }

        /// <summary>
        /// Stops the test before showing the dialog that explains why.
        /// </summary>
        private void StopTestWithReason(string reason)
        {
            _testScheduler.StopActiveThreeDay();
            _navigator.ShowThreeDayStoppedDialog(reason);
        }
    }
}
