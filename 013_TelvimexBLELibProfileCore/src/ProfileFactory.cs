using Telvimex.BLELib.Gatt;
using Telvimex.BLELib.Utility.Core;

namespace Telvimex.BLELib.Profile.Core
{
    using System;

    public static class ProfileFactory
    {
        /// <summary>
        /// Get or Create a profile based on device type.
        /// </summary>
        /// <param name="device">The GATT device that used to communicate with a device.</param>
        /// <param name="type">The device type of the object to create</param>
        public static Tuple<IProfile, DeviceType> GetNewProfile(IGattDevice device,
            DeviceType type)
        {
            return new Tuple<IProfile, DeviceType>(
                ProfileFactory.CreateNewProfileByDeviceType(device, type),
                type);
        }

        /// <summary>
        /// Returns null for any device type not listed, so callers must handle a missing profile.
        /// </summary>
        public static IProfile CreateNewProfileByDeviceType(IGattDevice device, DeviceType type)
        {
            switch (type)
            {
                case DeviceType.BrideZa:
                case DeviceType.Value_System:
                case DeviceType.Main_Stream:
                case DeviceType.UnitedStates_Meter:
                case DeviceType.GlucoseSupportedMeter:
                    {
                        return new GlucoseMeter(device);
                    }
            }

            return null;
        }
    }
}
