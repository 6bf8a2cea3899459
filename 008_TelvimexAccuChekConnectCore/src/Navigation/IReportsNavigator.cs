/*
 * Declares navigation to the report screens and their dialogs on top of the base navigator.
 */
namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IReportsNavigator : IBaseNavigator
    {
        void ShowTrends();
        void ShowLogBook();
        /// <summary>
        /// This overload takes the id of an entry to show.
        /// </summary>
        void ShowLogBook(int idToShow);
        void ShowThreeDayProfile();
        void ShowThreeDayProfileFromDialog();
        void ShowTestingInPairs();
        void ShowCustomDateRangeDialog();
        void ShowBgEntryDetailsDialog(int id);
        void ShowHealthEventDialog(int id);
    }
}
