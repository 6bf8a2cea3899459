/*
 * Contract for a time server that can be started, stopped and queried. It raises events for start,
 * stop, completed read requests and device connections, and auto-connect can be started or
 * cancelled per device identifier.
 */
using System;
using Telvimex.BLELib.Gatt.Core;

namespace Telvimex.BLELib.Gatt
{
    public interface ITimeServer
    {
        bool StartTimeServer();

        void StopTimeServer();

        bool IsServerRunning();

        event EventHandler TimeServerStarted;

        event EventHandler TimeServerStoped;

        event EventHandler<ReadRequestCompletedEventArgs> ReadRequestCompleted;

        event EventHandler<TimeServerConnectionEventArgs> DeviceConnectedToTimeServer;

        void InitateAutoConnect(string deviceIdentifier);

        void CancelAutoConnect(string deviceIdentifier);

   }
}
