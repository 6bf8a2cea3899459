/*
 * Maps logbook-entry actions to screens: each method starts one activity through the NavigatorBase
 * helpers and hands it the entry, edit data or pictures as the last argument. Nothing is stored
 * here; the base class holds the activity tracker and home helper passed in.
 */
using System.Collections.Generic;
using Telvimex.ObleVo.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.ObleVo.Android.Presentation.Logbook;
using Telvimex.AccuChekConnect.Android.Presentation.PhotoGallery;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Navigation;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Android.Presentation.Logbook;

namespace Telvimex.ObleVo.Android.Navigation
{
    public class LogBookEntryDetailsNavigator : NavigatorBase, ILogBookEntryDetailsNavigator
    {
        public LogBookEntryDetailsNavigator(IActivityTracker activityTracker,
            IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ShowPopUp(LogBookEntry entry)
        {
            StartActivity(typeof(LogBookEntryPopUpActivity), null, false, entry);
        }

        public void EditEntry(LogBookEntry entry)
        {
            // Editing opens the same AddEntryActivity used for adding, so the entry is sent inside
            // an EditEntryData tagged DataEntryMode.Edit rather than on its own.
            var data = new EditEntryData(DataEntryMode.Edit, entry);
            StartActivity(typeof(AddEntryActivity), null, false, data);
        }

        public void ShowPictures(IList<Picture> pictures)
        {
            StartActivity(typeof(PhotoGalleryActivity), null, false, pictures);
        }
    }
}
