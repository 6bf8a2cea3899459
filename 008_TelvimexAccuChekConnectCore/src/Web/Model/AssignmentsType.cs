/*
 * XmlSerializer shapes for logbook assignments and structured tests. A structured test holds a
 * single body, chosen by the runtime type of its value. Testing in pairs holds its ordered pair
 * events as flat, repeated elements. Optional attributes are written only when their Specified
 * flag is true.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System;
    using System.Xml.Serialization;

    // The assignments extension of the CDF document (beside Assignment.cs): logbook assignments
    // and structured tests, with the testing-in-pairs program.

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public class ct_AssignmentsType
    {
        [XmlElement("LogbookAssignment")]
        public ct_LogbookAssignment[] LogbookAssignment { get; set; }

        [XmlElement("StructuredTest")]
        public ct_StructuredTest[] StructuredTest { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public class ct_StructuredTest
    {
        /// <summary>
        /// A ct_ThreeDayProfile is written as ThreeDayProfile and a ct_TestingInPairs as
        /// TestingInPairs; any other runtime type makes serialization fail.
        /// </summary>
        [XmlElement("ThreeDayProfile", typeof(ct_ThreeDayProfile))]
        [XmlElement("TestingInPairs", typeof(ct_TestingInPairs))]
        public object Item { get; set; }

        [XmlAttribute]
        public string Root { get; set; }

        [XmlAttribute]
        public string Extension { get; set; }

        [XmlAttribute]
        public string Change { get; set; }

        /// <summary>
        /// reminderType, startDate and testStatus have no Specified flag, so they are always
        /// written, at their default values when unset.
        /// </summary>
        [XmlAttribute]
        public e_ReminderType reminderType { get; set; }

        [XmlAttribute]
        public DateTime startDate { get; set; }

        [XmlAttribute]
        public e_TestStatus testStatus { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public class ct_TestingInPairs
    {
        [XmlElement("Pair")]
        public ct_OrderedTestEvent[] Pair { get; set; }

        [XmlAttribute]
        public e_EventType1 eventType { get; set; }

        [XmlAttribute]
        public string eventSubType { get; set; }

        /// <summary>
        /// Typed as xs:duration but held as text that is written unchanged, so callers must give
        /// the ISO 8601 form, such as "PT30M".
        /// </summary>
        [XmlAttribute(DataType = "duration")]
        public string preEventTime { get; set; }

        [XmlIgnore]
        public bool preEventTimeSpecified { get; set; }

        [XmlAttribute(DataType = "duration")]
        public string afterInterval { get; set; }

        [XmlIgnore]
        public bool afterIntervalSpecified { get; set; }

        /// <summary>
        /// With thresholdSpecified false, nothing is written, even when threshold is non-zero.
        /// </summary>
        [XmlAttribute]
        public int threshold { get; set; }

        [XmlIgnore]
        public bool thresholdSpecified { get; set; }

        [XmlAttribute]
        public string response1 { get; set; }

        [XmlAttribute]
        public string response2 { get; set; }

        [XmlAttribute]
        public string response3 { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
    public class ct_OrderedTestEvent : ct_TestEvent
    {
        /// <summary>
        /// An xs:integer held as a string, so callers must supply the digits themselves.
        /// </summary>
        [XmlAttribute(DataType = "integer")]
        public string sequenceNumber { get; set; }
    }
}
