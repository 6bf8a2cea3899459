/*
 * Builds BleRequest objects, one method per kind of device query or setting change, so callers
 * never pick request types or pack arguments themselves. Most methods pass only a BleRequest.Type.
 * Those that need input box it into a List<Object> in a fixed order. SetTargetRangeSettings
 * instead returns a SetTargetRangeSettingRequest subclass that carries its values as typed
 * properties. Each call returns a new object, and no method validates its arguments.
 */
using System;
using System.Collections.Generic;
using Telvimex.BLELib.Profile.Core.Services.RPCService.Request;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Factory method
    /// </summary>
    public class RequestFactory
    {
        /// <summary>
        /// Takes no arguments; SetTimeDateFormat below is the method that carries a format.
        /// </summary>
        public BleRequest GetTimeDateFormat()
        {
            return new BleRequest(BleRequest.Type.GetTimeDateFormat);
        }

        /// <summary>
        /// The format enum is boxed into the argument list as its only element.
        /// </summary>
        public BleRequest SetTimeDateFormat(TimeDateFormat format)
        {
            return new BleRequest(BleRequest.Type.SetTimeDateFormat, new List<Object>
            {
                format
            });
        }
        
        /// <summary>
        /// First, last and all records are separate request types with no arguments, unlike
        /// GetRecord and GetRecordRange, which carry sequence numbers.
        /// </summary>
        public BleRequest GetFirstRecord()
        {
            return new BleRequest(BleRequest.Type.GetFirstRecord);
        }

        public BleRequest GetLastRecord()
        {
            return new BleRequest(BleRequest.Type.GetLastRecord);
        }

        public BleRequest GetAllRecords()
        {
            return new BleRequest(BleRequest.Type.GetAllRecords);
        }

        /// <summary>
        /// The sequence number goes in as a boxed int, the list's single element; no range or sign
        /// check is made here.
        /// </summary>
        public BleRequest GetRecord(int seqNo)
        {
            var args = new List<Object>
            {
                seqNo
            };

            return new BleRequest(BleRequest.Type.GetRecord, args);
        }

        /// <summary>
        /// Argument order matters: index 0 is fromSeqNo and index 1 is toSeqNo. GetRecordRange(5,
        /// 9) yields [5, 9], and a reversed pair such as (9, 5) is passed on as [9, 5] without
        /// swapping.
        /// </summary>
        public BleRequest GetRecordRange(int fromSeqNo, int toSeqNo)
        {
            var args = new List<Object>
            {
                fromSeqNo,
                toSeqNo
            };

            return new BleRequest(BleRequest.Type.GetRecordRange, args);
        }

        /// <summary>
        /// Each device information query from here through GetPnpId is a bare request type with no
        /// arguments.
        /// </summary>
        public BleRequest GetManufacturer()
        {
            return new BleRequest(BleRequest.Type.GetManufacturer);
        }

        public BleRequest GetSerialNumber()
        {
            return new BleRequest(BleRequest.Type.GetSerialNumber);
        }

        public BleRequest GetModelNumber()
        {
            return new BleRequest(BleRequest.Type.GetModelNumber);
        }

        public BleRequest GetHardwareRevision()
        {
            return new BleRequest(BleRequest.Type.GetHardwareRevision);
        }

        public BleRequest GetFirmwareRevision()
        {
            return new BleRequest(BleRequest.Type.GetFirmwareRevision);
        }

        public BleRequest GetSoftwareRevision()
        {
            return new BleRequest(BleRequest.Type.GetSoftwareRevision);
        }

        public BleRequest GetSystemID()
        {
            return new BleRequest(BleRequest.Type.GetSystemID);
        }

        public BleRequest GetRegDataCertList()
        {
            return new BleRequest(BleRequest.Type.GetRegDataCertList);
        }

        public BleRequest GetPnpId()
        {
            return new BleRequest(BleRequest.Type.GetPnpId);
        }

        public BleRequest GetBaseTime()
        {
            return new BleRequest(BleRequest.Type.GetBaseTime);
        }

        public BleRequest GetUnitOfMeasure()
        {
            return new BleRequest(BleRequest.Type.GetUnitOfMeasure);
        }

        public BleRequest GetTimeSync()
        {
            return new BleRequest(BleRequest.Type.GetTimeSync);
        }

        public BleRequest GetAutoSend()
        {
            return new BleRequest(BleRequest.Type.GetAutoSend);
        }

        /// <summary>
        /// Enable and disable are separate request types with no arguments, not one type with a
        /// flag; auto send follows the same pattern.
        /// </summary>
        public BleRequest EnableTimeSync()
        {
            return new BleRequest(BleRequest.Type.EnableTimeSync);
        }

        public BleRequest DisableTimeSync()
        {
            return new BleRequest(BleRequest.Type.DisableTimeSync);
        }

        public BleRequest EnableAutoSend()
        {
            return new BleRequest(BleRequest.Type.EnableAutoSend);
        }

        public BleRequest DisableAutoSend()
        {
            return new BleRequest(BleRequest.Type.DisableAutoSend);
        }

        public BleRequest GetPatternDetection()
        {
            return new BleRequest(BleRequest.Type.GetPatternDetection);
        }

        public BleRequest DisablePatternDetection()
        {
            return new BleRequest(BleRequest.Type.DisablePatternDetection);
        }

        public BleRequest GetTargetRangeSettings()
        {
            return new BleRequest(BleRequest.Type.GetTargetRangeSettings);
        }

        /// <summary>
        /// Unlike the other setters, the values travel as properties of a
        /// SetTargetRangeSettingRequest rather than in an argument list. Null ranges are stored as
        /// given, not rejected.
        /// </summary>
        public BleRequest SetTargetRangeSettings(TargetRangeStatus status, RPCTargetRange singleRange, RPCTargetRange beforeMealRange, RPCTargetRange afterMealRange)
        {
            return new SetTargetRangeSettingRequest
            {
                Status = status,
                SingleRange = singleRange,
                BeforeMealRange = beforeMealRange,
                AfterMealRange = afterMealRange
            };
        }

        /// <summary>
        /// Both error record requests go out without arguments.
        /// </summary>
        public BleRequest GetAllErrorRecords()
        {
            return new BleRequest(BleRequest.Type.GetAllErrorRecords);
        }

        public BleRequest GetLastErrorRecord()
        {
            return new BleRequest(BleRequest.Type.GetLastErrorRecord);
        }

        public BleRequest GetManagedBaseTimeOffset()
        {
            return new BleRequest(BleRequest.Type.GetManagedBaseTimeOffset);
        }
 
        public BleRequest GetBatteryStatus()
        {
            return new BleRequest(BleRequest.Type.GetBatteryStatus);
        }
        
        public BleRequest GetFirstMealRecord()
        {
            return new BleRequest(BleRequest.Type.GetFirstMealRecord);
        }

        public BleRequest GetLastMealRecord()
        {
            return new BleRequest(BleRequest.Type.GetLastMealRecord);
        }

        public BleRequest GetAllMealRecords()
        {
            return new BleRequest(BleRequest.Type.GetAllMealRecords);
        }

        /// <summary>
        /// Same packing as GetRecord, but with the meal record request type.
        /// </summary>
        public BleRequest GetMealRecord(int seqNo)
        {
            var args = new List<Object>
            {
                seqNo
            };

            return new BleRequest(BleRequest.Type.GetMealRecord, args);
        }

        /// <summary>
        /// Same order as GetRecordRange: fromSeqNo first, toSeqNo second, with no swap or check.
        /// </summary>
        public BleRequest GetMealRecordRange(int fromSeqNo, int toSeqNo)
        {
            var args = new List<Object>
            {
                fromSeqNo,
                toSeqNo
            };

            return new BleRequest(BleRequest.Type.GetMealRecordRange,args);
        }
    }
}
