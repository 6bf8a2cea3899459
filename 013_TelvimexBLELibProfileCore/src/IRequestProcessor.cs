using System;

namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Interface for the requests to process. This will include RACP (Glucose Measurement) and RPC.
    /// </summary>
    public interface IRequestProcessor
    {
        /// <summary>
        /// Execute the current request.
        /// </summary>
        void ExecuteRequest();

        ///<summary>
        /// Set the delegate to be called once the request has been responded.
        ///</summary>
        void SetResponseDelegate(EventHandler<ExecuterResponseEventArgs> del);
    }

    /// Return status codes for the record access control point request APIs.
    ///  
    public enum RacpRequestStatusCodes : int
    {
        /// <summary>
        /// Values are numbered the same as DacpRequestStatusCodes.
        /// </summary>
        Success = 0,
        NotConnected = 1,
        NotInitilaized = 2,
        BusyWithOtherComamnd = 3,
    }

}
