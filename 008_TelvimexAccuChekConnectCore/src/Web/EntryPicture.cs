namespace Telvimex.AccuChekConnect.Core.Web
{
    /// <summary>
    /// One picture ready for upload: its bytes, its file path (which gives the format) and the key
    /// "entry uuid_associated entry_slot" that SendPictureTask splits to address it.
    /// </summary>
    public class EntryPicture
    {
        public byte[] PictureInBytes { get; set; }

        public string LogbookEntryUuid { get; set; }

        public string FilePath { get; set; }
    }
}
