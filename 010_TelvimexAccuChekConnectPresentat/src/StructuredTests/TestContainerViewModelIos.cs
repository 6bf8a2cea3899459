/*
 * Adds the structured test tab to open first. It defaults to the TIP test and is replaced when a
 * value is passed in through IAcceptData.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests
{
    public class TestContainerViewModelIos : TestContainerViewModel, IAcceptData<StructuredTestType>
    {
        public StructuredTestType InitialTab { get; private set; }

        public TestContainerViewModelIos(IMenuViewModelFactory menuViewModelFactory)
            : base(menuViewModelFactory)
        {
            InitialTab = StructuredTestType.TipTest;
        }

        /// <summary>
        /// Explicit interface implementation, so it can be called only through an
        /// IAcceptData&lt;StructuredTestType&gt; reference, not through the class type.
        /// </summary>
        void IAcceptData<StructuredTestType>.SetData(StructuredTestType initialTab)
        {
            InitialTab = initialTab;
        }
    }
}
