/*
 * Holds the picture and its tag handed to the picture detail screen. The explicit SetData copies
 * both from the navigation data, and both stay settable afterwards.
 */
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Android.Presentation.AddEntry;

namespace Telvimex.AccuChekConnect.Presentation.AddEntry.ViewModels
{
    public class PictureDetailViewModel : ScreenViewModel, IAcceptData<AddEntryNavigatorPictureData>
    {
        public string PictureTag { get; set; }
        public Picture Picture { get; set; }

        #region IAcceptData<AddEntryNavigatorPictureData>

        void IAcceptData<AddEntryNavigatorPictureData>.SetData(AddEntryNavigatorPictureData other)
        {
            PictureTag = other.PictureTag;
            Picture = other.Picture;
        }

        #endregion
    }
}
