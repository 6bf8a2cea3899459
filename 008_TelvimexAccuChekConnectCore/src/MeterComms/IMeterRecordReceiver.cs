/*
 * Receives what a meter session produces. Readings arrive through RecordMeasurements together with
 * a map of meal-time flags keyed by int. The meter is identified by MacAddress everywhere except
 * RegisterMeter, which takes the address as a plain string. Connection, disconnection, completion,
 * clock failure and time updates each come in as separate calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Devices;
using Telvimex.AccuChekConnect.Core.DomainModel.Meter;
using Telvimex.AccuChekConnect.Core.DomainModel.Time;
using Telvimex.BLELib.Profile.Core;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    /// <summary>
    /// Turns what a meter sends into meter readings and logbook entries.
    /// </summary>
    public interface IMeterRecordReceiver
    {
        bool HasAnyRecordsForMeter(MacAddress macAddress);
        bool IsMeterInfoAvailable(MacAddress macAddress);
        RegisteredMeter GetMeterInfo(MacAddress macAddress);
        void ScheduleUnitsMismatchNotification(string notificationMessage);
        Task<RecordedRecordsResults> RecordMeasurements(MacAddress fromMacAddress, List<GlucoseMeasurement> currentMeasurements, Dictionary<int, RpcMealTime> mealTimeFlags);
        void RegisterMeter(string macAddress, string manufacturer, string modelNumber, string serialNumber, MeterType meterType, string firmwareVersion);
        void OnDeviceConnected(MacAddress macAddress);
        /// <summary>
        /// Unlike OnDeviceConnected, the disconnect and completion calls carry no address.
        /// </summary>
        void OnDeviceDisconnected();
        void OnDeviceCommunicationCompleted();
        void RtcFailureDetected();
        void ReceiveTimeUpdate(TimeSourceUpdate refTime);
    }
}
