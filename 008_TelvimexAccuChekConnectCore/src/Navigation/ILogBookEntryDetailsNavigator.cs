/*
 * Navigation from a logbook entry's details: a pop-up for it, editing it, or viewing its pictures.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Navigation
{
    public interface ILogBookEntryDetailsNavigator : IBaseNavigator
    {
        void ShowPopUp(LogBookEntry entry);
        void EditEntry(LogBookEntry entry);
        void ShowPictures(IList<Picture> pictures);
    }
}
