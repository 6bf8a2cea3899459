namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    using DomainModel;
    using Model;

    /// <summary>
    ///  Provides methods for transferring data between picture entries and their database representation.
    /// </summary>
    public class PictureEntryModelConverter
    {
        /// <summary>
        /// Converts a picture domain entry and log book entry ID to a picture database model object.
        /// </summary>
        /// <param name="picture">Picture domain model object to convert</param>
        /// <param name="logBookEntryId">Log book entry ID to use</param>
        /// <returns>Picture database model object</returns>
        public PictureEntryDbItem ConvertToPersistenceModel(Picture picture, int logBookEntryId)
        {
            // The log book entry ID comes from the caller, not from the picture, so the picture is
            // linked to whichever entry is being saved. Both enums are stored by name.
            var pictureEntryDbItem = new PictureEntryDbItem
                            {
                                Id = picture.Id,
                                LogBookEntryId = logBookEntryId,
                                PicturePath = picture.PicturePath,
                                AssociatedEntry = picture.AssociatedEntry.ToString(),
                                SlotId = picture.SlotId,
                                PicturePathRefreshType = picture.PicturePathRefreshType.ToString(),
                            };
            return pictureEntryDbItem;
        }

        /// <summary>
        /// Converts a picture model object of the persistence library to a domain form.
        /// </summary>
        /// <param name="dbItem">Picture model object from the persistence layer to convert</param>
        /// <returns>Picture model object for domain layer</returns>
        public Picture ConvertToDomainModel(PictureEntryDbItem dbItem)
        {
            if (dbItem == null)
            {
                return null;
            }

            // AssociatedEntry and PicturePathRefreshType are parsed by name; a null or unknown
            // value throws, so renaming a PictureType or UriRefreshType member breaks existing
            // rows.
            var picture = new Picture
                              {
                                  Id = dbItem.Id,
                                  LogBookEntryId = dbItem.LogBookEntryId,
                                  AssociatedEntry = (Picture.PictureType)
                                                    System.Enum.Parse(typeof(Picture.PictureType), dbItem.AssociatedEntry),
                                  PicturePath = dbItem.PicturePath,
                                  SlotId = dbItem.SlotId,
                                  PicturePathRefreshType = (Picture.UriRefreshType)
                                                           System.Enum.Parse(typeof(Picture.UriRefreshType),
                                                                             dbItem.PicturePathRefreshType)
                              };
            return picture;
        }
    }
}
