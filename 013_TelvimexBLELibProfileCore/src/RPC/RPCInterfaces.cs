namespace Telvimex.BLELib.Profile.Core.RPC
{
    /// <summary>
    /// Interface for all the Rpc states.
    /// </summary>
    public interface IRPCState
    {
        /// <summary>
        /// Execute the rpc process in the state.
        /// </summary>
        void Execute();
    }

    /// <summary>
    /// The status codes for Remote Procedure Call
    /// </summary>
    public enum RPCRequestStatusCodes
    {
        /// <summary>
        /// Value 2 means not authenticated, where the RACP and DACP codes use 2 for not
        /// initialized.
        /// </summary>
        Success = 0,
        NotConnected = 1,
        NotAuthenticated = 2,
        BusyWithOtherComamnd = 3,
        Unknown = 4
    }
}
