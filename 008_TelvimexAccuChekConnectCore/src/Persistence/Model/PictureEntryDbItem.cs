/*
 * Links a picture path to a logbook entry by LogBookEntryId and SlotId. String and string name the
 * same type, so AssociatedEntry is an ordinary text column.
 */
using System;
using SQLite;

namespace Telvimex.AccuChekConnect.Core.Persistence.Model
{
    public class PictureEntryDbItem : IDbItem
    {
        /// <summary>
        /// Auto generated number used as database table index 
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int LogBookEntryId { get; set; }

        public string SlotId { get; set; }

        public string PicturePath { get; set; }

        public String AssociatedEntry { get; set; }

        public string PicturePathRefreshType { get; set; }
    }
}
