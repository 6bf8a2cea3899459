/*
 * Holds the TipTest shown on the reports screen, builds its header title and owns the screen's
 * default menu. SetData stores the test, then derives the title from it. ReloadTest fetches the
 * test again by the current test's id and sends it back through the virtual SetData, so subclasses
 * refresh as well.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Presentation.Converters;
using Telvimex.AccuChekConnect.Presentation.Menu;
using Telvimex.AccuChekConnect.Presentation.Reports;
using Telvimex.AccuChekConnect.Localization.App;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class TestingInPairsReportsViewModel : ScreenViewModel, IAcceptData<TipTest>
    {
        private readonly IStructuredTestRepository _structuredTestRepository;

        private string _tipEventTypeTitle;

        public string TipEventTypeTitle
        {
            get { return _tipEventTypeTitle; }
            set { RaiseAndSetIfChanged(ref _tipEventTypeTitle, value); }
        }

        public TipTest Test { get; private set; }
        public MenuViewModel MenuViewModel { get; private set; }
        public TestingInPairsReportsViewModel(IMenuViewModelFactory menuViewModelFactory, IStructuredTestRepository structuredTestRepository)
        {
            _structuredTestRepository = structuredTestRepository;
            MenuViewModel = menuViewModelFactory.Create(DefaultMenuItems);
        }

        /// <summary>
        /// The title uses the event subtype when there is one, and falls back to the converted
        /// event type only when the subtype is null. For example, subtype "Lunch" gives
        /// "{TipHeader} Lunch", with a single space between the two parts.
        /// </summary>
        public virtual void SetData(TipTest test)
        {
            Test = test;
            string tipEventTypeString = Test.GetEventSubtype();
            if (tipEventTypeString == null)
            {
                tipEventTypeString = StructuredTestEventTypeToStringConverter.Convert(Test.GetEventType().Value);
            }
            string eventType = tipEventTypeString;

            TipEventTypeTitle = $"{AppResources.TipHeader} {eventType}";
        }

        /// <summary>
        /// Requires Test to be set already, since its id drives the lookup. The explicit cast
        /// throws InvalidCastException if the stored test with that id is not a TipTest.
        /// </summary>
        public void ReloadTest()
        {
            var updatedTest = (TipTest)_structuredTestRepository.GetStructuredTest(Test.GetId());
            SetData(updatedTest);
        }
    }
}
