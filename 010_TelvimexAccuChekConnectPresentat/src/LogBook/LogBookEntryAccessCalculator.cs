using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Presentation.LogBook
{
    /// <summary>
    /// Decides what the user may do with a logbook entry from the list and its pop-up.
    /// </summary>
    public class LogBookEntryAccessCalculator
    {
        /// <summary>
        /// Every entry opens in the edit screen, which itself locks the fields that a
        /// recommendation or a meter reading fixes.
        /// </summary>
        public bool CanEdit(LogBookEntry entry)
        {
            return entry != null;
        }

        /// <summary>
        /// Entries tied to a bolus recommendation must stay, as LogBookEntryViewModel.TryDeleteEntry
        /// refuses them.
        /// </summary>
        public bool CanDelete(LogBookEntry entry)
        {
            return entry != null && !entry.HasRecommendation;
        }

        /// <summary>
        /// A meter reading (a value or a HI/LO flag) that the user has not yet confirmed.
        /// </summary>
        public bool CanVerify(LogBookEntry entry)
        {
            return entry != null && entry.FromMeter && !entry.Verified
                   && (entry.BgValue.HasBgValue || entry.MeterReading.HasHiOrLoFlag);
        }
    }
}
