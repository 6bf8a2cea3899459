namespace Telvimex.BLELib.Profile.Core.Dacp
{
    /// <summary>
    /// getDacpResponseCode casts a received byte straight to this enum, so a value not listed here
    /// is kept as it is.
    /// </summary>
    public enum DacpResponseCode
    {
        Success = 0x01,
        OpCodeNotSupported = 0x02,
        InvalidOperator = 0x03,
        OperatorNotSupported = 0x04,
        InvalidOperand = 0x05,
        NoRecordsFound = 0x06,
        AbortUnsuccessful = 0x07,
        ProcedureNotCompleted = 0x08,
        OperandNotSupported = 0x09,
        OperationInProgress = 0x0a
    }

    /// <summary>
    /// Values are numbered the same as the matching RacpOpCode values.
    /// </summary>
    public enum DacpOpCode
    {
        ReportStoredRecords = 0x01,
        ResponseCode = 0x06,
    }


    /// <summary>
    /// The operator for the device analysis control point request.
    /// </summary>
    public enum DacpOperator
    {
        None = 0,
        AllRecords = 1,
        LastRecord = 2,
    }

    // Return status codes for the device analysis control point request APIs.
    public enum DacpRequestStatusCodes : int
    {
        /// <summary>
        /// Returned by DacpStateManager.StartRequest; only Success starts a request.
        /// </summary>
        Success = 0,
        NotConnected = 1,
        NotInitilaized = 2,
        BusyWithOtherComamnd = 3,
    }
}
