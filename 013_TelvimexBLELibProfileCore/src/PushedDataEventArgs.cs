/*
 * Carries data pushed by a device, with that device's identifier and its PushedDataType; the
 * constructor sets all three properties, and they stay settable afterwards.
 */
using System;

namespace Telvimex.BLELib.Profile.Core
{
    public class PushedDataEventArgs : EventArgs
    {
        public PushedDataEventArgs(string deviceID, PushedDataType type, IData pushedData)
        {
            this.PushedData = pushedData;
            this.DeviceIdentifier = deviceID;
            this.DataType = type;
        }

        public IData PushedData
        {
            get;
            set;
        }
        public string DeviceIdentifier
        {
            get;
            set;
        }
        public PushedDataType DataType
        {
            get;
            set;
        }
    }
}
