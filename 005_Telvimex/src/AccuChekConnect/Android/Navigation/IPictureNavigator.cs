using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Android.Navigation
{
    /// <summary>
    /// Opens the photo gallery on a set of pictures.
    /// </summary>
    public interface IPictureNavigator
    {
        void ViewPhotos(IEnumerable<Picture> pictures);
    }
}
