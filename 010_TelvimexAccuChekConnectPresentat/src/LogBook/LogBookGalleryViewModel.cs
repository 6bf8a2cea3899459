/*
 * Holds the pictures passed in through SetData for the gallery screen, along with a menu built
 * from four fixed items. Pictures stays null until SetData is called, and the list reference is
 * stored as given.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Presentation.Menu;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    public class LogBookGalleryViewModel : ViewModelBase, IAcceptData<IList<Picture>>
    {
        public IList<Picture> Pictures { get; private set; }
        public MenuViewModel MenuViewModel { get; private set; }

        public LogBookGalleryViewModel(MenuViewModelFactory menuViewModelFactory)
        {
            MenuViewModel = menuViewModelFactory.Create(
                MenuItem.PushToWeb,
                MenuItem.PullFromMeter,
                MenuItem.Settings,
                MenuItem.Instructions
            );
        }

        public void SetData(IList<Picture> pictures)
        {
            Pictures = pictures;
        }
    }
}
