namespace Telvimex.AccuChekConnect.Android.Presentation.StructuredTests.Reports
{
    using Telvimex.AccuChekConnect.Core.DomainModel;

    /// <summary>
    /// A tab of the testing-in-pairs report screen: the parent gives it the test, then asks it to
    /// show it.
    /// </summary>
    public interface ITipTabActivity
    {
        void SetTest(TipTest test);

        void Refresh();
    }
}
