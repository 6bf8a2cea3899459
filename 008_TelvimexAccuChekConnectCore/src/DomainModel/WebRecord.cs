using Telvimex.AccuChekConnect.Core.Web.Api;

namespace Telvimex.AccuChekConnect.Core.DomainModel
{
    /// <summary>
    /// Site/server sync queue class.
    /// </summary>
    /// <seealso cref="IWebData" />
    public class WebRecord : IWebData
    {
        /// <summary>
        /// Enumeration of site sync queue entry types.
        /// </summary>
        public enum EntryType
        {
            /// <summary>
            /// Numeric values are fixed explicitly; they may be stored or sent, so existing numbers
            /// must not change.
            /// </summary>
            LogBookEntry = 0,
            ThreeDay = 1,
            TestinInPairs = 2,
            BolusSettings = 3,
            Pictures = 4
        }

        /// <summary>
        /// Enumeration of site sync queue entry operation types.
        /// </summary>
        public enum OperationType
        {
            /// <summary>
            /// Fixed numbers for the same reason; add new operations with new values only.
            /// </summary>
            New = 0,
            Update = 1,
            Delete = 2
        }

        /// <summary>
        /// Gets or sets the queue entry identifier.
        /// </summary>
        /// <value>The queue entry identifier.</value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the entry.
        /// </summary>
        /// <value>The type of the entry.</value>
        public EntryType Type { get; set; }

        /// <summary>
        /// Gets or sets the UUID of the item being synchronized.
        /// </summary>
        /// <value>The uuid.</value>
        public string Uuid { get; set; }

        /// <summary>
        /// Gets or sets the type of the operation on the item being synchronized.
        /// </summary>
        /// <value>The type of the operation.</value>
        public OperationType Operation { get; set; }

        /// <summary>
        /// Gets or sets the timestamp when the record was added.
        /// </summary>
        /// <value>The timestamp when the record was added.</value>
        public DateTimeWrapper Timestamp { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebRecord"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="uuid">The UUID.</param>
        /// <param name="operation">The operation.</param>
        public WebRecord(EntryType type, string uuid, OperationType operation)
        {
            // Zero marks a record not yet given a queue id.
            Id = 0;
            Type = type;
            Uuid = uuid;
            Operation = operation;
            // Taken at construction, so the queue time is when the record was created, not when it
            // is stored or sent.
            Timestamp = DateTimeWrapper.Now;
        }
    }
}
