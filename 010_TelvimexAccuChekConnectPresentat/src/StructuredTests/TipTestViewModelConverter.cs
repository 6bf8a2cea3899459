/*
 * Builds a new TipTest from the setup form's values, stamped with the current time as its start
 * date and with status Scheduled. Subtype, duration and threshold are copied only when the helper
 * says the event type uses them, so form values left over from another type never reach the test.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public static class TipTestViewModelConverter
    {
        public static TipTest FromViewModel(IHasTipTestViewModel viewModel)
        {
            var tipTest = new TipTest();
            tipTest.SetEventType(viewModel.EventType);
            tipTest.SetEventTime(viewModel.EventTime);
            tipTest.SetReminderType(viewModel.TestReminderFrequency);
            tipTest.SetStartDate(DateTimeWrapper.Now);
            tipTest.SetStatus(StructuredTestStatus.Scheduled);

            // For example, Meal copies only the subtype, AboveTargetBg copies duration and
            // threshold, and Exercise copies subtype and duration.
            if (TipTestViewModelHelper.TipHasSubtype(viewModel.EventType))
            {
                tipTest.SetEventSubtype(viewModel.EventSubtype);
            }

            if (TipTestViewModelHelper.TipHasDuration(viewModel.EventType))
            {
                tipTest.SetEventDuration(viewModel.EventDuration);
            }

            if (TipTestViewModelHelper.TipHasThreshold(viewModel.EventType))
            {
                tipTest.SetBgThreshold(viewModel.BgThreshold);
            }

            return tipTest;
        }
    }
}
