/*
 * Decides whether the online-discontinuation prompt should appear. Nothing is due until the clock
 * from ITimeKeeper passes a fixed local moment; after that the prompt is due at most once per
 * PROMPT_FREQUENCY, timed from a last-shown time kept in user settings storage. A call that
 * returns true also stores the current UTC time as the new last-shown time, so a caller that gets
 * true is expected to show the prompt then.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Utilities.Time;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public class ConnectOnlineDiscontinuationManager : IConnectOnlineDiscontinuationManager
    {
        /// <summary>
        /// Fourteen days; once discontinued, a prompt is due again only after this much time has
        /// passed since the stored last-shown time.
        /// </summary>
        public static readonly TimeSpan PROMPT_FREQUENCY = new TimeSpan(14, 0, 0, 0);
        public static readonly DateTime DAY_OF_DISCONTINUATION_DATETIME_LOCAL = new DateTime(2023, 1, 1, 0, 0, 0, DateTimeKind.Local);

        private readonly ITimeKeeper _timeKeeper;
        private readonly IUserSettingsStorage _settingsStorage;

        public static GmtTimeReference DAY_OF_DISCONTINUATION
        {
            get
            {
                return new GmtTimeReference(new DateTimeWrapper(DAY_OF_DISCONTINUATION_DATETIME_LOCAL, TimeZoneId.Local).TimeInMillisSinceJan1970, 0L);
            }
        }

        public ConnectOnlineDiscontinuationManager(ITimeKeeper timeKeeper, IUserSettingsStorage settingsStorage)
        {
            _timeKeeper = timeKeeper;
            _settingsStorage = settingsStorage;
        }

        private bool HasDiscontinued
        {
            get
            {
                long? currentGmt = _timeKeeper.GetNow().GmtTime;
                long? discontinueGmt = DAY_OF_DISCONTINUATION.GmtTime;

                // Lifted comparison on long?: if either value is null the result is false, so an
                // unknown current time counts as not yet discontinued. Equal times also count as
                // not yet.
                return currentGmt > discontinueGmt;
            }
        }

        public bool PromptReminderRequired()
        {
            if (!HasDiscontinued)
                return false;

            var currentGmtDateTime = new DateTimeWrapper(_timeKeeper.GetNow().GmtTime.Value, TimeZoneId.Utc);
            var lastShown = _settingsStorage.GetDateTime("online_discontinuation_page_last_shown", DateTimeWrapper.LocalEpoch);
            // When nothing is stored, the difference is measured from DateTimeWrapper.LocalEpoch.
            // Example: last shown on day 0, a call on day 10 gives 10 < 14 and returns false; a
            // call on day 15 passes and stores day 15 as the new last-shown time.
            if (currentGmtDateTime.Subtract(lastShown) < PROMPT_FREQUENCY)
            {
                return false;
            }

            _settingsStorage.SetDateTime("online_discontinuation_page_last_shown", currentGmtDateTime);
            return true;
        }
    }
}
