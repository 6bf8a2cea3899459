using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Telvimex.AccuChekConnect.Android.Navigation;
using Telvimex.AccuChekConnect.Localization.App;
using Telvimex.AccuChekConnect.Presentation.ViewModels;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry.CustomViews
{
    /// <summary>
    /// Picture section of the add-entry form: a photo taken with the camera or one chosen from the
    /// device, each then tagged with the part of the entry it shows.
    /// </summary>
    public class PictureWidget : BindableLinearLayout
    {
        private Button _cameraButton;
        private Button _galleryButton;

        protected PictureWidget(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public PictureWidget(Context context)
            : base(context)
        {
            SetUpView();
        }

        public PictureWidget(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            SetUpView();
        }

        void SetUpView()
        {
            Orientation = Orientation.Vertical;
            EntryWidgetViews.AddTitle(this, AppResources.EntryPicture);
            _cameraButton = EntryWidgetViews.AddButton(this, AppResources.EntryPicture);
            _galleryButton = EntryWidgetViews.AddButton(this, AppResources.EntryAnotherTag);
        }

        public void Initialize(AddEntryViewModel viewModel, IAddEntryNavigator navigator, Action<global::Android.Net.Uri, UriRefreshType> onCameraStarting)
        {
            // The URI goes to the caller before the camera starts, so the result can be matched to
            // it and tagged when the camera returns.
            _cameraButton.Click += delegate
            {
                var uri = navigator.GetUriForPicture();
                onCameraStarting(uri, UriRefreshType.Absolute);
                navigator.StartCameraWithTagging(uri);
            };
            _galleryButton.Click += delegate { navigator.StartGallery(); };
        }
    }
}
