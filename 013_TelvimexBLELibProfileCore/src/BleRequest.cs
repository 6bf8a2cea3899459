/*
 * Describes one request to the meter: its Type, an optional argument list, and the processor group
 * derived from the type at construction. All three fields are DataContract members, so a request
 * can be serialized with its group included. The parameterless constructor leaves the arguments
 * null and the type at its first member, Authenticate. GetGroupTypeFromRequestType is the single
 * table that maps each type to the RPC, DIS, RACP, DACP or battery-status family.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContractAttribute]
    public class BleRequest
    {
        #region fields
        /// <summary>
        /// Members are numbered in declaration order, so inserting one shifts every later value,
        /// while the aliases below are defined by name and follow automatically. Because an alias
        /// shares its target's value, switching on either name reaches the same case.
        /// </summary>
        public enum Type
        {
            Authenticate,
            GetTimeDateFormat,
            SetTimeDateFormat,
            GetFirstRecord,
            GetLastRecord,
            GetRecord,
            GetAllRecords,
            GetRecordRange,
            GetManufacturer,
            GetSerialNumber,
            GetModelNumber,
            GetHardwareRevision,
            GetFirmwareRevision,
            GetSoftwareRevision,
            GetSystemID,
            GetRegDataCertList,
            GetPnpId,
            GetBaseTime,
            GetUnitOfMeasure,
            GetTimeSync,
            GetAutoSend,
            EnableTimeSync,
            DisableTimeSync,
            EnableAutoSend,
            DisableAutoSend,
            GetPatternDetection,
            DisablePatternDetection,
            GetTargetRangeSettings,
            SetTargetRangeSettings,
            GetAllErrorRecords,
            GetLastErrorRecord,
            GetManagedBaseTimeOffset,
            GetBatteryStatus,
            GetFirstMealRecord,
            GetLastMealRecord,
            GetMealRecord,
            GetAllMealRecords,
            GetMealRecordRange,
            /// <summary>
            /// Disconnect appears in no group, so it maps to RequestTypeGroup.Invalid.
            /// </summary>
            Disconnect,

            // The names the app's core (008) reads the same requests under.
            Manufacturer = GetManufacturer,
            ModelNumber = GetModelNumber,
            SerialNumber = GetSerialNumber,
            FirmwareRevision = GetFirmwareRevision,
            BaseTime = GetBaseTime,
            GlucoseUnitOfMeasure = GetUnitOfMeasure,
            FirstRecord = GetFirstRecord,
            LastRecord = GetLastRecord,
            AllRecords = GetAllRecords,
            RecordRange = GetRecordRange,
            Record = GetRecord,
            FirstMealTimeRecord = GetFirstMealRecord,
            LastMealTimeRecord = GetLastMealRecord,
            AllMealTimeRecords = GetAllMealRecords,
            MealTimeRecordRange = GetMealRecordRange,
            MealTimeRecord = GetMealRecord
        }

        [DataMemberAttribute]
        List<object> argsList;
        [DataMemberAttribute]
        Type requestType;
        [DataMemberAttribute]
        RequestTypeGroup groupType;

        #endregion fields

        #region publicMethods

        /// <summary>
        /// The group is derived here once and then stored; nothing recomputes it later.
        /// </summary>
        public BleRequest(Type type, List<object> args)
        {
            requestType = type;
            argsList = args;
            groupType = GetGroupTypeFromRequestType(requestType);
        }

        /// <summary>
        /// Passes null, so GetArguments returns null for requests built this way; processors that
        /// need arguments test for that.
        /// </summary>
        public BleRequest(Type type) : this(type, null)
        {
        }

        public BleRequest()
        {
        }

        /// <summary>
        /// Returns the stored list itself, so changes a caller makes to it are seen by this
        /// request.
        /// </summary>
        public List<object> GetArguments()
        {
            return argsList;
        }

        public Type GetRequestType()
        {
            return requestType;
        }

        public RequestTypeGroup GetGroupType()
        {
            return groupType;
        }

        /// <summary>
        /// Example: GetRecordRange, or its alias RecordRange, returns RACP; GetAllMealRecords
        /// returns RPC, not RACP, because the RPC processor is the one that fetches meal records;
        /// GetAllErrorRecords returns DACP. Any value not listed, including Disconnect or an
        /// out-of-range integer cast to Type, falls to Invalid.
        /// </summary>
        public static RequestTypeGroup GetGroupTypeFromRequestType(Type requestType)
        {
            switch (requestType)
            {
                case Type.Authenticate:
                case Type.GetTimeDateFormat:
                case Type.SetTimeDateFormat:
                case Type.GetBaseTime:
                case Type.GetUnitOfMeasure:
                case Type.GetTimeSync:
                case Type.GetAutoSend:
                case Type.EnableTimeSync:
                case Type.DisableTimeSync:
                case Type.EnableAutoSend:
                case Type.DisableAutoSend:
                case Type.GetPatternDetection:
                case Type.DisablePatternDetection:
                case Type.GetTargetRangeSettings:
                case Type.SetTargetRangeSettings:
                case Type.GetManagedBaseTimeOffset:
                case Type.GetFirstMealRecord:
                case Type.GetLastMealRecord:
                case Type.GetMealRecord:
                case Type.GetAllMealRecords:
                case Type.GetMealRecordRange:
                    return RequestTypeGroup.RPC;

                case Type.GetManufacturer:
                case Type.GetSerialNumber:
                case Type.GetModelNumber:
                case Type.GetHardwareRevision:
                case Type.GetFirmwareRevision:
                case Type.GetSoftwareRevision:
                case Type.GetSystemID:
                case Type.GetRegDataCertList:
                case Type.GetPnpId:
                    return RequestTypeGroup.DIS;

                case Type.GetFirstRecord:
                case Type.GetLastRecord:
                case Type.GetRecord:
                case Type.GetAllRecords:
                case Type.GetRecordRange:
                    return RequestTypeGroup.RACP;

                case Type.GetAllErrorRecords:
                case Type.GetLastErrorRecord:
                    return RequestTypeGroup.DACP;

                case Type.GetBatteryStatus:
                    return RequestTypeGroup.BATTERY_STATUS;

                default:
                    return RequestTypeGroup.Invalid;
            }
        }
        #endregion
    }
}
