using System;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.Persistence.Model;
using  DomainWebRecord = Telvimex.AccuChekConnect.Core.DomainModel.WebRecord;

namespace Telvimex.AccuChekConnect.Core.Persistence.Converters
{
    /// <summary>
    /// Converter class for converting a DomainWebRecord to a <see cref="WebRecordDbItem"/> and vice versa.
    /// </summary>
    public class WebRecordModelConverter
    {
        /// <summary>
        /// Converts a DomainWebRecord to a <see cref="WebRecordDbItem"/>.
        /// </summary>
        /// <returns>The persistence model.</returns>
        /// <param name="domainModel">The domain model.</param>
        public WebRecordDbItem ConvertToPersistenceModel(DomainWebRecord domainModel)
        {
            // Enum names are stored as text. Renaming OperationType or EntryType members makes old
            // rows unreadable.
            return new WebRecordDbItem
                {
                    Id = domainModel.Id,
                    Type = domainModel.Type.ToString(),
                    Uuid = domainModel.Uuid,
                    Operation = domainModel.Operation.ToString(),
                    Timestamp = domainModel.Timestamp.TimeInMillisSinceJan1970,
                };
        }

        /// <summary>
        /// Converts a <see cref="WebRecordDbItem"/> to a DomainWebRecord.
        /// </summary>
        /// <returns>The domain model.</returns>
        /// <param name="dbItem">The persistence model.</param>
        public DomainWebRecord ConvertToDomainModel(WebRecordDbItem dbItem)
        {
            if (dbItem == null)
            {
                return null;
            }

            // Enum.Parse is case-sensitive and throws for null or unknown names, so a bad
            // Operation or Type value fails the whole read.
            var dbitemType =
                (DomainWebRecord.OperationType)Enum.Parse(typeof(DomainWebRecord.OperationType), dbItem.Operation);

            var domainWebRecord = new DomainWebRecord(
                (DomainWebRecord.EntryType)Enum.Parse(typeof(DomainWebRecord.EntryType), dbItem.Type),
                dbItem.Uuid, dbitemType)
            {
                // The stored Id is copied back so that later updates target the same row.
                Id = dbItem.Id,
                Timestamp = new DateTimeWrapper(dbItem.Timestamp)
            };

            return domainWebRecord;
        }
    }
}
