namespace Telvimex.AccuChekConnect.Core.DomainModel.Calc
{
    /// <summary>A log book entry with recommendation.</summary>
    public class LogBookEntryWithRecommendation
    {
        /// <summary>Initializes a new instance of the LogBookEntryWithRecommendation class.</summary>
        /// <param name="entry">The entry.</param>
        /// <param name="action">The action.</param>
        /// <param name="settings">The settings.</param>
        public LogBookEntryWithRecommendation(LogBookEntry entry, RecommendationAction action,
            RecommendationSettings settings)
        {
            // All members are get-only and set only here, so an instance cannot change after
            // construction.
            LogBookEntry = entry;
            RecommendationAction = action;
            RecommendationSettings = settings;
        }

        /// <summary>Initialises a new instance of the LogBookEntryWithRecommendation class.</summary>
        /// <param name="entry">The entry.</param>
        /// <param name="action">The action.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="entryTime">The entry time.</param>
        public LogBookEntryWithRecommendation(LogBookEntry entry, RecommendationAction action,
            RecommendationSettings settings, EntryTime entryTime)
            : this(entry, action, settings)
        {
            // With the three-argument constructor, EntryTime stays null.
            EntryTime = entryTime;
        }

        /// <summary>Gets the log book entry.</summary>
        /// <value>The log book entry.</value>
        public LogBookEntry LogBookEntry { get; }

        /// <summary>Gets the recommendation action.</summary>
        /// <value>The recommendation action.</value>
        public RecommendationAction RecommendationAction { get; }

        /// <summary>Gets the recommendation settings.</summary>
        /// <value>The recommendation settings.</value>
        public RecommendationSettings RecommendationSettings { get; }

        /// <summary>Gets the entry time.</summary>
        /// <value>The entry time.</value>
        public EntryTime EntryTime { get; }
    }
}
