/*
 * Holds four flags describing how the device's time is managed, and formats them as text. The
 * flags come either from four booleans or from a short bit field, and they are stored in private
 * DataMember fields for serialization. There are no setters, so the values change only through
 * construction or deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Telvimex.BLELib.Profile.Core
{
    [DataContract]
    public class TimeManagementStatus
    {
        [DataMember] private bool baseTimeFaultSinceLastMeasurement;

        [DataMember] private bool timeSetByManager;

        [DataMember] private bool timeVisibleToUser;

        [DataMember] private bool utcAligned;

        /// <summary>
        /// The parameterless constructor leaves every flag false.
        /// </summary>
        public TimeManagementStatus()
        {
        }

        public TimeManagementStatus(bool utcAligned, bool baseTimeFaultSinceLastMeasurement, bool timeSetByManager,
            bool timeVisibleToUser)
        {
            this.utcAligned = utcAligned;
            this.baseTimeFaultSinceLastMeasurement = baseTimeFaultSinceLastMeasurement;
            this.timeSetByManager = timeSetByManager;
            this.timeVisibleToUser = timeVisibleToUser;
        }

        /// <summary>
        /// Reads the low four bits: 0x0001 for UTC aligned, 0x0004 for set by manager, and 0x0008
        /// for visible to user. For example, 0x000D sets all three. Higher bits are ignored.
        /// </summary>
        public TimeManagementStatus(short statusBits)
        {
            utcAligned = (statusBits & 0x0001) == 1;
            baseTimeFaultSinceLastMeasurement = (statusBits & 0x0002) == 0;
            timeSetByManager = (statusBits & 0x0004) == 4;
            timeVisibleToUser = (statusBits & 0x0008) == 8;
        }

        public bool IsUtcAligned
        {
            get { return utcAligned; }
        }

        public bool IsBaseTimeFaultSinceLastMeasurement
        {
            get { return baseTimeFaultSinceLastMeasurement; }
        }

        public bool IsTimeSetByManager
        {
            get { return timeSetByManager; }
        }

        public bool IsTimeVisibleToUser
        {
            get { return timeVisibleToUser; }
        }

        /// <summary>
        /// Booleans print as True or False.
        /// </summary>
        public String Description()
        {
            return String.Format(
                "[UTC aligned : {0}, Base time fault since last measurement : {1}, Time set by manager : {2}, Time visible to user :{3}]",
                IsUtcAligned, IsBaseTimeFaultSinceLastMeasurement, IsTimeSetByManager, IsTimeVisibleToUser);
        }
    }
}
