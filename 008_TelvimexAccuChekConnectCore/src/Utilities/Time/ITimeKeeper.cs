/*
 * Declares the time service. Initialize takes a flag saying whether it runs at boot, and GetNow
 * returns a NowTime. The Save methods record entry times keyed by uuid, either from a meter with
 * its MAC address or from manual input, and SaveManualEntry reports a bool. HistoryReset and
 * TimeSourceChanged notify listeners.
 */
using System;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.AccuChekConnect.Core.DomainModel;

namespace Telvimex.AccuChekConnect.Core.Utilities.Time
{
    public interface ITimeKeeper
    {
        event EventHandler HistoryReset;
        event EventHandler TimeSourceChanged;
        void Initialize(bool onBoot);
        void PhoneTimeChanged();
        void EnableBypassMode(bool enable);
        bool IsBypassModeEnabled();
        NowTime GetNow();
        void GetDeltaForest();
        void ReceiveTimeUpdate(TimeSourceUpdate update);
        void HandleRTCFailure(string key);
        void DeleteEntryTime(string uuid);
        void SaveMeterEntry(string uuid, long entryGMT, MacAddress fromMacAddress);
        bool SaveManualEntry(string uuid, long entryGMT, long entryET, long entryNowTimeSnapshot);
        void SaveManualRecommendationEntryTime(EntryTime entryTime);
    }
}
