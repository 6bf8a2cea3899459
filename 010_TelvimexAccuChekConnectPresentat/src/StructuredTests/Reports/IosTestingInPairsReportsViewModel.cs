/*
 * Shows a TIP report screen made of three child view models: questions, sharing and table. The
 * constructor receives the children, and each SetData call hands the same TipTest to all of them.
 * The base SetData runs first and sets Test and the header title. After that, every child gets the
 * same instance, so answers edited through the questions child change the object this screen
 * holds.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class IosTestingInPairsReportsViewModel : TestingInPairsReportsViewModel
    {
        public TestingInPairsQuestionsViewModel TipQuestionsViewModel { get; private set; }
        public TestingInPairsSharingViewModel TipSharingViewModel { get; private set; }
        public TestingInPairsTableViewModel TipTableViewModel { get; private set; }

        public IosTestingInPairsReportsViewModel(IMenuViewModelFactory menuViewModelFactory,
                                                 IStructuredTestRepository structuredTestRepository,
                                                 TestingInPairsQuestionsViewModel tipQuestionsViewModel,
                                                 TestingInPairsSharingViewModel tipSharingViewModel,
                                                 TestingInPairsTableViewModel tipTableViewModel)
            : base(menuViewModelFactory, structuredTestRepository)
        {
            TipQuestionsViewModel = tipQuestionsViewModel;
            TipSharingViewModel = tipSharingViewModel;
            TipTableViewModel = tipTableViewModel;
        }

        /// <summary>
        /// The base ReloadTest calls SetData virtually, so a reload also comes through here. This
        /// refreshes all three children with the reloaded test, not just the header.
        /// </summary>
        public override void SetData(TipTest test)
        {
            base.SetData(test);
            TipQuestionsViewModel.SetData(test);
            TipSharingViewModel.SetData(test);
            TipTableViewModel.SetData(test);
        }
    }
}
