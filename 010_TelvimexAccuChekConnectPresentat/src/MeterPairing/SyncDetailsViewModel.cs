/*
 * Builds the summary shown after pairing. SyncDetailsData carries the auto-send and time-sync
 * flags into the screen through SetData or a JSON state restore. MessageText combines those flags
 * with the comms handler's target-range result into newline-separated lines, recomputed on each
 * read so they reflect the handler's status at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Telvimex.AccuChekConnect.Core;
using Telvimex.AccuChekConnect.Core.Extensions;
using Telvimex.AccuChekConnect.Core.MeterComms;
using Telvimex.AccuChekConnect.Localization.App;
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Presentation.MeterPairing
{
    /// <summary>
    /// Plain data carrier; the empty constructor gives JSON deserialization a way to create it.
    /// </summary>
    public class SyncDetailsData
    {
        public bool AutoSendEnabled { get; set; }
        public bool SyncTimeEnabled { get; set; }

        public SyncDetailsData()
        {
        }

        public SyncDetailsData(bool autoSendEnabled, bool syncTimeEnabled)
        {
            AutoSendEnabled = autoSendEnabled;
            SyncTimeEnabled = syncTimeEnabled;
        }
    }

    public class SyncDetailsViewModel : ScreenViewModel, IAcceptData<SyncDetailsData>, ISerializeState
    {
        private readonly IPlatformCommsHandler _commsHandler;
        private SyncDetailsData _data;

        public SyncDetailsViewModel(IPlatformCommsHandler commsHandler)
        {
            _commsHandler = commsHandler;
        }

        private TargetRangeSyncStatus TargetRangesSynced
        {
            get { return _commsHandler.TargetRangeSuccess; }
        }

        /// <summary>
        /// Copies the field to a local once, so the null check and the read see the same object;
        /// missing data counts as disabled.
        /// </summary>
        private bool AutoSendEnabled
        {
            get
            {
                var data = _data;
                return data != null && data.AutoSendEnabled;
            }
        }

        private bool SyncTimeEnabled
        {
            get
            {
                var data = _data;
                return data != null && data.SyncTimeEnabled;
            }
        }

        public string NavBarTitleText
        {
            get { return AppResources.SettingsPair; }
        }

        public string TitleText
        {
            get { return AppResources.SyncDetailsTitle; }
        }

        public string MessageText
        {
            get { return string.Join("\n", CollectSyncDetails()); }
        }

        /// <summary>
        /// Yields two or three lines in a fixed order: an optional target-range line, then
        /// auto-send, then time sync. A range status other than Succeeded or Failed adds no line.
        /// Example: a Failed status with no data set gives the bulleted range failure, the
        /// auto-send failure and the time-sync failure.
        /// </summary>
        private IEnumerable<string> CollectSyncDetails()
        {
            if (TargetRangesSynced == TargetRangeSyncStatus.Succeeded)
            {
                var syncTargetRangesEntry = AppResources.TargetRangesSyncedText;
                yield return syncTargetRangesEntry;
            }
            else if (TargetRangesSynced == TargetRangeSyncStatus.Failed)
            {
                // Only this entry gets the bullet prefix and a space.
                var syncTargetRangeFailedEntry = AppResources.FirstLevelBulletpoint + " " + AppResources.SyncTargetRangeFailTitle;
                yield return syncTargetRangeFailedEntry;
            }

            if (AutoSendEnabled)
            {
                yield return AppResources.AutoSendActivatedText;
            }
            else
            {
                yield return AppResources.AutoSendFailureText;
            }
            if (SyncTimeEnabled)
            {
                yield return AppResources.SyncTimeActivatedText;
            }
            else
            {
                yield return AppResources.SyncTimeFailureText;
            }
        }

        public void SetData(SyncDetailsData data)
        {
            _data = data;
        }

        /// <summary>
        /// These are explicit interface members, reachable only through ISerializeState. With no
        /// data set, the saved JSON is the literal null.
        /// </summary>
        string ISerializeState.GetSerializedState()
        {
            return JsonConvert.SerializeObject(_data);
        }

        void ISerializeState.DeserializeStateFrom(string serializedState)
        {
            JsonConvert.DeserializeObject<SyncDetailsData>(serializedState)
                .Maybe(data => SetData(data));
        }
    }
}
