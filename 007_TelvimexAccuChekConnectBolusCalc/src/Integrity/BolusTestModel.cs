/*
 * Defines the DataContract shape read by the integrity tester: root wraps Data, Data wraps BCA_IO,
 * and BCA_IO holds the array of ithTest. Every contract uses an empty namespace and an explicit
 * Order, so the XML elements must appear in that order. A required member that is missing makes
 * deserialisation throw. Each test holds a run number, a function name, an expected code, history
 * records, an input record and an expected output record.
 */
using System.Runtime.Serialization;
using Telvimex.AccuChekConnect.Core.DomainModel.Calc;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{    
    [DataContract(Name = "root", Namespace = "")]
    public class IntegrityTestsModel
    {
        [DataMember(IsRequired = true, Order = 1)]
        public Data Data { get; set; }
    }

    [DataContract(Namespace = "")]
    public class Data
    {
        [DataMember(IsRequired = true, Order = 1)]
        public BCA_IO BCA_IO { get; set; }
    }

    [DataContract(Namespace = "")]
    public class BCA_IO
    {
        [DataMember(IsRequired = true, Order = 1)]
        public ithTest[] Tests { get; set; }
    }

    [DataContract(Namespace = "")]
    public class ithTest
    {
        [DataMember(IsRequired = true, Order = 1)]
        public int TestRunNumber { get; set; }
        [DataMember(IsRequired = true, Order = 2)]
        public string FunctionCall { get; set; }
        [DataMember(IsRequired = true, Order = 3)]
        public int ErrorCode { get; set; }
        [DataMember(IsRequired = true, Order = 4)]
        public bool HistoryRec_ClearAndLoad { get; set; }
        [DataMember(IsRequired = true, Order = 5)]
        public HistoryRecs HistoryRecs { get; set; }
        [DataMember(Name="AdvRec_IN", IsRequired = true, Order = 6)]
        public BolusCalculatorAdviceInput AdvRec_IN { get; set; }
        [DataMember(Name = "AdvRec_OUT", IsRequired = true, Order = 7)]
        public BolusCalculatorAdviceOutput AdvRec_OUT { get; set; }

    }

    [DataContract(Namespace = "")]
    public class HistoryRecs
    {
        /// <summary>
        /// Ranges from 0 to 255. When it is zero, the Records array may be absent.
        /// </summary>
        [DataMember(IsRequired = true, Order = 1)]
        public byte NumberOfRecords { get; set; }
        [DataMember(IsRequired = false, Order = 2)]
        public BolusCalculatorAdviceInput[] Records { get; set; }
    }
}
