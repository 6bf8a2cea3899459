using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Autofac;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.PhotoGallery
{
    /// <summary>
    /// The photos of an entry, one under the other. The navigator hands the pictures over as the
    /// screen's navigation data; this screen has no view model to take them, so it takes them
    /// from the activity tracker.
    /// </summary>
    [Activity]
    public class PhotoGalleryActivity : ActivityBase
    {
        private List<Picture> _pictures = new List<Picture>();

        protected override bool HasActionBarBackButton
        {
            get { return true; }
        }

        protected override string LabelTitle
        {
            get { return AppResources.EntryPicture; }
        }

        protected override INotifyPropertyChanged GetViewModel()
        {
            return null;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var tracker = ContainerScope.Resolve<IActivityTracker>();
            var pictures = tracker.Data as IEnumerable<Picture>;
            if (pictures != null)
            {
                _pictures = pictures.ToList();
                tracker.Data = null;
            }

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.photo_gallery);
            FindViewById<ListView>(Resource.Id.photo_gallery_pictures).Adapter = new GenericAdapter<Picture>(this, _pictures, Resource.Layout.photo_gallery_item,
                (view, picture) => view.FindViewById<ImageView>(Resource.Id.photo_gallery_item_image).SetImageBitmap(PictureHelper.GetDetailThumbnail(picture, this)));
        }
    }
}
