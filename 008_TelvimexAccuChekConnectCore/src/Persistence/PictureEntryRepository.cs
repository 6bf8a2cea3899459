/*
 * Persists the pictures attached to a log book entry. Inside a WithinTransaction callback,
 * SavePictures makes the stored set for one entry match the given list. It deletes stored pictures
 * whose ids are absent from the list, then numbers the remaining pictures within each
 * AssociatedEntry group. It upserts each one and copies the database Id and LogBookEntryId back
 * onto the Picture. The read methods convert PictureEntryDbItem rows with
 * PictureEntryModelConverter.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Converters;
using Telvimex.AccuChekConnect.Core.Persistence.Model;

namespace Telvimex.AccuChekConnect.Core.Persistence
{
    public class PictureEntryRepository : BaseRepository<PictureEntryDbItem>, IPictureEntryRespository
    {
        private readonly PictureEntryModelConverter _pictureEntryModelConverter;

        public PictureEntryRepository(IDatabaseConnectionFactory connectionFactory, PictureEntryModelConverter pictureEntryModelConverter) : base(connectionFactory)
        {
            _pictureEntryModelConverter = pictureEntryModelConverter;
        }

        public void SavePictures(IEnumerable<Picture> pictures, int logbookEntryId)
        {
            WithinTransaction(connection =>
            {
                var picturesToSave = pictures.ToList();
                var pictureIdsToSave = picturesToSave.Select(picture => picture.Id);

                var picturesInDb = GetPicturesByLogBookEntryId(logbookEntryId);
                var idsInDb = picturesInDb.Select(existingPicture => existingPicture.Id);

                // Only ids present in the database but missing from the new list are removed here;
                // the rest are handled by the upsert loop below.
                var idsToBeDeleted = idsInDb.Except(pictureIdsToSave);
                foreach (var id in idsToBeDeleted)
                {
                    connection.Delete<PictureEntryDbItem>(id);
                }

                // OrderBy is stable, so pictures keep their input order inside each
                // AssociatedEntry group.
                var orderedPictures = picturesToSave.OrderBy(p => p.AssociatedEntry);

                var numberInSlot = 1;
                Picture.PictureType? previousAssociatedEntry = null;
                foreach (var picture in orderedPictures)
                {
                    if (picture.AssociatedEntry != previousAssociatedEntry)
                    {
                        numberInSlot = 1;
                        previousAssociatedEntry = picture.AssociatedEntry;
                    }

                    // SlotId counts 1 to 3 within a group and every later picture gets X; a group
                    // of five gets 1, 2, 3, X, X.
                    picture.SlotId = numberInSlot < 4 ? numberInSlot.ToString() : "X";
                    numberInSlot++;
                    var dbItem = _pictureEntryModelConverter.ConvertToPersistenceModel(picture, logbookEntryId);
                    Upsert(dbItem);
                    picture.Id = dbItem.Id;
                    picture.LogBookEntryId = dbItem.LogBookEntryId;

                }
            });
        }

        public Picture GetPicture(int id)
        {
            return _pictureEntryModelConverter.ConvertToDomainModel(GetById(id));
        }
        public IEnumerable<Picture> GetPicturesByLogBookEntryId(int logbookEntryId)
        {
            // Converts every row of the table to a Picture and only then keeps those whose
            // LogBookEntryId matches, returning an array.
            return WithConnection(connection => connection.Table<PictureEntryDbItem>()
                .Select(_pictureEntryModelConverter.ConvertToDomainModel)
                .Where(entry => entry.LogBookEntryId == logbookEntryId).ToArray());
        }

        public IEnumerable<Picture> GetAllPictures()
        {
            return WithConnection(connection => connection.Table<PictureEntryDbItem>()
                .Select(_pictureEntryModelConverter.ConvertToDomainModel).ToArray());
        }
    }
}
