/*
 * Navigation from the home screen to the diary, trend reports, settings, online account, entry
 * editing, notices and the picture gallery.
 */
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Web;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface IHomeNavigator : IBaseNavigator
    {
        void ShowDiary();
        void ShowTrendReports();
        void ShowSevenDayTrendGraph();
        void ShowSevenDayTrendStatistics();
        void ShowOnlineAccount();
        void ActivateOnlineAccount(AccountActivationCode activationCode);
        void ShowSettings(bool shouldClearHistory = false);
        void ShowEditEntry(LogBookEntry entry);
        void ShowRetirementNotification();
        void ShowConnectOnlineDiscontinuationNotification();
        /// <summary>
        /// The gallery is given file paths as strings, not the Picture objects that the entry
        /// details navigator passes.
        /// </summary>
        void ShowPictureGallery(System.Collections.Generic.IEnumerable<string> picturePaths);
    }
}
