/*
 * Holds the outcome of a records check: the missing records and whether a popup dialog was shown.
 * MissingRecordInfo is an empty abstract base, so consumers tell single sequence numbers from
 * Start–End ranges by their runtime type.
 */
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.MeterComms
{
    public class RecordedRecordsResults
    {
        public IEnumerable<MissingRecordInfo> MissingRecords { get; set; }
        public bool PopupDialogShown { get; set; }
    }

    public abstract class MissingRecordInfo
    {
    }

    public class MissingIndividualRecordInfo : MissingRecordInfo
    {
        public int SequenceNumber { get; set; }
    }

    public class MissingRangeRecordInfo : MissingRecordInfo
    {
        public int Start { get; set; }
        public int End { get; set; }
    }
}
