using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Presentation.AddEntry
{
    /// <summary>
    /// The picture and its tag that the add-entry navigator hands to the picture details screen.
    /// </summary>
    public class AddEntryNavigatorPictureData
    {
        public Picture Picture { get; set; }

        public string PictureTag { get; set; }
    }
}
