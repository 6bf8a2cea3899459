using System.Collections.Generic;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;
using Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels;
using static Telvimex.AccuChekConnect.Core.DomainModel.Picture;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    /// <summary>
    /// The screens the add-entry form opens for its pictures: camera, gallery, photo view and
    /// tagging.
    /// </summary>
    public interface IAddEntryNavigator
    {
        void StartCamera(global::Android.Net.Uri pictureFileUri);

        void StartCameraWithTagging(global::Android.Net.Uri pictureFileUri);

        void StartGallery();

        global::Android.Net.Uri GetUriForPicture();

        void ViewPhoto(AddEntryNavigatorPictureData image);

        void TagPicture(string pictureUri, UriRefreshType uriRefreshType, DataEntryMode mode, IEnumerable<PictureType> pictureTypesInUse, IActivity fromActivity);
    }
}
