/*
 * Saves pictures under a log book entry id. It loads them singly by id, per entry, or all
 * together.
 */
using System.Collections.Generic;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public interface IPictureEntryRespository : IRepository
    {
        void SavePictures(IEnumerable<Picture> pictures, int logbookEntryId);

        Picture GetPicture(int id);

        IEnumerable<Picture> GetPicturesByLogBookEntryId(int logbookEntryId);

        IEnumerable<Picture> GetAllPictures();
    }
}
