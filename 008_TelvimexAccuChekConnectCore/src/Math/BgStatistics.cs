using System;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.DomainModel;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Math
{
    /// <summary>
    /// Calculation of BG Statistics.
    /// </summary>
    public class BgStatistics : BaseStatistics
    {
        /// <summary>
        /// Ctor passing user settings and BG range calculator to the base statistics.
        /// </summary>
        /// <param name="userSettings">User settings.</param>
        /// <param name="bgRangeCalculator">Bg range calculator.</param>
        public BgStatistics(IUserSettings userSettings, IBgRangeCalculator bgRangeCalculator)
            : base(userSettings, bgRangeCalculator)
        {
        }

        /// <summary>
        /// Sets data for computation.
        /// </summary>
        /// <param name="entries">Logbook entries.</param>
        /// <param name="numberOfDays">Number of days.</param>
        public void SetData(IEnumerable<LogBookEntry> entries, int numberOfDays)
        {
            // Hands the entries and day count straight to the base class. How readings are
            // classified is decided there, by the user settings and range calculator passed in
            // through the constructor.
            SetEntries(entries, numberOfDays);
        }
    }
}
