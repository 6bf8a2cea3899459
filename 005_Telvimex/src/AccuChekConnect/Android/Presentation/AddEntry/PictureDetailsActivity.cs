using System.ComponentModel;
using Android.App;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry
{
    /// <summary>
    /// One photo of an entry, large, with its tag.
    /// </summary>
    [Activity]
    public class PictureDetailsActivity : ActivityBase
    {
        private PictureDetailViewModel _viewModel;

        public PictureDetailViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<PictureDetailViewModel>()); }
        }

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
            return ViewModel;
        }

        protected override MenuViewModel GetMenuItems()
        {
            return MenuHelper.MenuIrrelevant();
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.picture_details);
        }

        /// <summary>
        /// The picture reaches the view model with the navigation data, on resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            FindViewById<TextView>(Resource.Id.picture_details_tag).Text = ViewModel.PictureTag;
            if (ViewModel.Picture != null)
            {
                FindViewById<ImageView>(Resource.Id.picture_details_image).SetImageBitmap(PictureHelper.GetDetailThumbnail(ViewModel.Picture, this));
            }
        }
    }
}
