using System;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.JavaHelpers;
using Telvimex.AccuChekConnect.Android.Platform;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using Telvimex.AccuChekConnect.Presentation.Menu;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry
{
    /// <summary>
    /// Shows a new photo and the tags it can get (the parts of the entry it shows); picking a tag
    /// returns the photo with its tag to the add-entry screen. The tags offered follow the data
    /// entry mode the navigator hands over.
    /// </summary>
    [Activity]
    public class PictureTaggingActivity : ActivityBase
    {
        private const string PictureUriExtra = "entry_picture_uri";
        private const string RefreshTypeExtra = "entry_picture_refresh_type";
        private const string PictureTypeExtra = "entry_picture";

        private PicturesViewModel _viewModel;
        private ListView _tagsList;

        public PicturesViewModel ViewModel
        {
            get { return _viewModel ?? (_viewModel = CreateViewModel<PicturesViewModel>()); }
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
            SetContentView(Resource.Layout.picture_tagging);
            _tagsList = FindViewById<ListView>(Resource.Id.picture_tagging_tags);
            _tagsList.ItemClick += (sender, args) => ReturnTaggedPicture(ViewModel.PictureTypeValues[args.Position].Value);

            UriRefreshType refreshType;
            Enum.TryParse(Intent.GetStringExtra(RefreshTypeExtra), out refreshType);
            var preview = Picture.OfType(PictureType.Notes, refreshType, Intent.GetStringExtra(PictureUriExtra));
            FindViewById<ImageView>(Resource.Id.picture_tagging_image).SetImageBitmap(PictureHelper.GetDetailThumbnail(preview, this));
        }

        /// <summary>
        /// The tags are known once the data entry mode has reached the view model, which happens
        /// on resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            _tagsList.Adapter = new GenericAdapter<PickerItem<PictureType>>(this, ViewModel.PictureTypeValues.ToList(), Resource.Layout.TextPickerListItem,
                (view, item) => view.FindViewById<TextView>(Resource.Id.image_pick_list_item_text).Text = item.Display);
        }

        private void ReturnTaggedPicture(PictureType pictureType)
        {
            var result = new Intent();
            result.PutExtra(PictureUriExtra, Intent.GetStringExtra(PictureUriExtra));
            result.PutExtra(RefreshTypeExtra, Intent.GetStringExtra(RefreshTypeExtra));
            result.PutExtra(PictureTypeExtra, pictureType.ToString());
            SetResult(Result.Ok, result);
            Finish();
        }
    }
}
