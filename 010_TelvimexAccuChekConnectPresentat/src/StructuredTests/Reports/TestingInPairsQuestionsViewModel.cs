/*
 * Binds three free-text answers of a TipTest to properties and writes each edit straight through
 * to storage. A setter stores the value on the test, saves the whole test through the repository,
 * then raises change notification. SetData must run before any of these properties is read or set,
 * because every getter and setter dereferences Test.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.StructuredTests.Reports
{
    public class TestingInPairsQuestionsViewModel : ScreenViewModel
    {
        private readonly IStructuredTestRepository _structuredTestRepository;

        public TipTest Test { private set; get; }

        /// <summary>
        /// Each assignment saves the full test, even when the value is unchanged. Notification is
        /// raised only after the save returns.
        /// </summary>
        public string Response1
        {
            set
            {
                Test.SetResponse1(value);
                SaveData();
                RaisePropertyChanged(nameof(Response1));
            }
            get { return Test.GetResponse1(); }
        }

        public string Response2
        {
            set
            {
                Test.SetResponse2(value);
                SaveData();
                RaisePropertyChanged(nameof(Response2));
            }
            get { return Test.GetResponse2(); }
        }

        public string Response3
        {
            set
            {
                Test.SetResponse3(value);
                SaveData();
                RaisePropertyChanged(nameof(Response3));
            }
            get { return Test.GetResponse3(); }
        }

        public TestingInPairsQuestionsViewModel(IStructuredTestRepository structuredTestRepository)
        {
            _structuredTestRepository = structuredTestRepository;
        }

        /// <summary>
        /// RaiseAllPropertiesChanged makes bindings read all three responses again from the newly
        /// assigned test.
        /// </summary>
        public void SetData(TipTest test)
        {
            Test = test;
            RaiseAllPropertiesChanged();
        }

        private void SaveData()
        {
            _structuredTestRepository.SaveStructuredTest(Test);
        }
    }
}
