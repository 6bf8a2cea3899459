namespace Telvimex.BLELib.Profile.Core
{
    /// <summary>
    /// Bytes of a record access control point request: op code, operator, filter type.
    /// </summary>
    public static class RACPConstants
    {
        public const byte ReportStoredGlucoseRecords = (byte)RacpOpCode.ReportStoredRecords;
        public const byte OperatorAllRecords = (byte)RacpOperator.AllRecords;
        public const byte OperatorFirstRecord = (byte)RacpOperator.FirstRecord;
        public const byte OperatorLastRecord = (byte)RacpOperator.LastRecord;
        public const byte OperatorSeqNumberRange = (byte)RacpOperator.WithinRange;
        public const byte FilterSeqNumberRange = (byte)OperandFilterType.SequenceNumber;
    }
}
