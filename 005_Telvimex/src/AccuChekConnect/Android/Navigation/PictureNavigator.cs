/*
 * Opens the photo gallery for a set of pictures, copying the sequence into a List first.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Android.Presentation;
using Telvimex.AccuChekConnect.Android.Presentation.PhotoGallery;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    public class PictureNavigator : NavigatorBase, IPictureNavigator
    {
        public PictureNavigator(IActivityTracker activityTracker, IHomeNavigationHelper homeNavigationHelper)
            : base(activityTracker, homeNavigationHelper)
        {
        }

        public void ViewPhotos(IEnumerable<Picture> pictures)
        {
            // ToList enumerates the sequence once and produces the same list payload that
            // HomeNavigator.ShowPictureGallery builds; a null argument throws.
            List<Picture> result = pictures.ToList();
            StartActivity(typeof(PhotoGalleryActivity), data: result);
        }
    }
}
