namespace Telvimex.BLELib.Profile.Core
{
    // The status codes for the record access control point request.
    public enum ResponseCode : int
    {
        /// <summary>
        /// Values match the DacpResponseCode values up to 0x09; DACP adds 0x0a.
        /// </summary>
        Success = 0x01,
        OpCodeNotSupported = 0x02,
        InvalidOperator = 0x03,
        OperatorNotSupported = 0x04,
        InvalidOperand = 0x05,
        NoRecordsFound = 0x06,
        AbortUnsuccessful = 0x07,
        ProcedureNotCompleted = 0x08,
        OperandNotSupported = 0x09,
    }

    // The op code for the record access control point request.
    public enum RacpOpCode : int
    {
        /// <summary>
        /// ResponseCode is 0x06, the same as DacpOpCode.ResponseCode.
        /// </summary>
        ReportStoredRecords = 0x01,
        DeleteStoredRecords = 0x02,
        AbortOperation = 0x03,
        ReportNumberofStoredRecords = 0x04,
        NumberOfStoredResponse = 0x05,
        ResponseCode = 0x06,
    }

    /// <summary>
    /// Type of filter a operand takes. For now only one filter is support (SequenceNumber)
    /// </summary>
    public enum OperandFilterType
    {
        SequenceNumber = 0x01,
    }

    /// <summary>
    /// The operator for the record access control point request.
    /// </summary>
    public enum RacpOperator : int
    {
        /// <summary>
        /// These values differ from DacpOperator; for example, LastRecord is 6 here but 2 for DACP.
        /// </summary>
        None = 0,
        AllRecords = 1,
        LessThanEqualTo = 2,
        GreaterThanEqualTo = 3,
        WithinRange = 4,
        FirstRecord = 5,
        LastRecord = 6,
    }

    public enum BatteryStatus
    {
        /// <summary>
        /// Low is 0x01.
        /// </summary>
        NotLow = 0x00,
        Low
    }
}
