/*
 * XmlSerializer shapes for the CDF document rooted at CoSoDataFormat. The root holds the data
 * origin, a wrapped list of data definitions, the data section with its patients, and the extended
 * data. Patients carry results and events, which share the record attributes of ct_SyncedRecord
 * and can nest further results, events, comments and recurrences. Several object and object[]
 * properties take their element name from the runtime type of the value. Optional values are
 * written only when their Specified flag is set.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Model
{
    using System;
    using System.Xml.Serialization;

    // The CDF document types that ConnectWebServer builds and serializes (the same schema as
    // WebSyncModel.cs and Assignment.cs): the data origin (device), the data definitions, the
    // patients with their results and events, and the assignments extension.

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    [XmlRoot("CoSoDataFormat", Namespace = "http://www.telvimex.com/diagnostics/CDF/v1", IsNullable = false)]
    public class ct_CoSoDataFormat
    {
        public ct_DataOrigin DataOrigin { get; set; }

        /// <summary>
        /// Written as one DataDefinitions wrapper whose children are named by runtime type: a
        /// t_ResultQualifiers entry becomes ResultQualifiers, a t_EventQualifiers entry becomes
        /// EventQualifiers, and a t_Medications entry becomes Medications. On reading, each child
        /// yields the matching type.
        /// </summary>
        [XmlArrayItem("ResultQualifiers", typeof(t_ResultQualifiers), IsNullable = false)]
        [XmlArrayItem("EventQualifiers", typeof(t_EventQualifiers), IsNullable = false)]
        [XmlArrayItem("Medications", typeof(t_Medications), IsNullable = false)]
        public object[] DataDefinitions { get; set; }

        public ct_DataSection DataSection { get; set; }

        public ct_ExtendedData ExtendedData { get; set; }

        /// <summary>
        /// partNumber and totalParts have no Specified flag, so both are always written, as 0 when
        /// left unset.
        /// </summary>
        [XmlAttribute("partNumber")]
        public int PartNumber { get; set; }

        [XmlAttribute("totalParts")]
        public int TotalParts { get; set; }

        /// <summary>
        /// A null schemaVersion writes no attribute, since the serializer skips null attribute
        /// values.
        /// </summary>
        [XmlAttribute("schemaVersion")]
        public string SchemaVersion { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class ct_DataOrigin
    {
        /// <summary>
        /// Only a t_Device fits here; any other runtime type makes the serializer throw.
        /// </summary>
        [XmlElement("Device", typeof(t_Device))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class ct_DataSection
    {
        /// <summary>
        /// As with ct_DataOrigin.Item, only a t_Patients value is mapped.
        /// </summary>
        [XmlElement("Patients", typeof(t_Patients))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class ct_ExtendedData
    {
        /// <summary>
        /// Each entry is written as its own Assignments element in the assignments namespace, with
        /// no wrapper; only ct_AssignmentsType values are mapped.
        /// </summary>
        [XmlElement("Assignments", typeof(ct_AssignmentsType), Namespace = "http://www.telvimex.com/diagnostics/CDF/v1/extension/assignments")]
        public object[] Any { get; set; }
    }

    /// <summary>
    /// The device that made the data. The constructor creates the model, so callers can fill it
    /// with nested initializers.
    /// </summary>
    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Device
    {
        public t_Device()
        {
            DeviceModel = new et_DeviceModel();
        }

        public string SerialNumber { get; set; }

        public et_DeviceModel DeviceModel { get; set; }

        /// <summary>
        /// Written inside a DeviceParameters wrapper, with one DeviceParameter child per entry; a
        /// null array writes no wrapper.
        /// </summary>
        [XmlArrayItem("DeviceParameter", IsNullable = false)]
        public t_DeviceParameter[] DeviceParameters { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_DeviceModel
    {
        /// <summary>
        /// This continues the chain started in t_Device, so after new t_Device() callers can set
        /// DeviceModel.DeviceType.TypeKey at once; TypeKey starts at the zero value of
        /// e_DeviceType.
        /// </summary>
        public et_DeviceModel()
        {
            DeviceType = new et_DeviceType();
        }

        public string ModelUID { get; set; }

        public et_DeviceType DeviceType { get; set; }

        public string ModelName { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_DeviceType
    {
        public e_DeviceType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Patients
    {
        /// <summary>
        /// XmlElement on an array writes each patient as a flat Patient element with no wrapper,
        /// unlike the XmlArrayItem lists in t_Patient.
        /// </summary>
        [XmlElement("Patient")]
        public t_Patient[] Patient { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Patient
    {
        [XmlArrayItem("Result", IsNullable = false)]
        public t_Result[] Results { get; set; }

        [XmlArrayItem("PatientEvent", IsNullable = false)]
        public t_PatientEvent[] PatientEvents { get; set; }

        [XmlAttribute]
        public string GlobalUID { get; set; }
    }

    /// <summary>
    /// Root and Extension identify a record; Change tells the server whether it is new or deleted.
    /// </summary>
    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public abstract class ct_SyncedRecord
    {
        /// <summary>
        /// t_Result, t_PatientEvent, et_Recurrence and et_ResultComment inherit these attributes,
        /// so each nested record carries its own identity and change mark.
        /// </summary>
        [XmlAttribute]
        public string Root { get; set; }

        [XmlAttribute]
        public string Extension { get; set; }

        [XmlAttribute]
        public e_SyncChangeType Change { get; set; }

        /// <summary>
        /// Change is written only when this flag is true, whatever Change holds; when reading, the
        /// serializer sets the flag if the attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool ChangeSpecified { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Result : ct_SyncedRecord
    {
        public et_ResultType ResultType { get; set; }

        public t_DateTime ResultDate { get; set; }

        /// <summary>
        /// DataValue has no Specified flag and is always written, even when it is 0.
        /// </summary>
        public decimal DataValue { get; set; }

        /// <summary>
        /// AddOnValue and Duration are written only when their flags are true; for example,
        /// Duration = 15 with DurationSpecified false writes no Duration element.
        /// </summary>
        public decimal AddOnValue { get; set; }

        [XmlIgnore]
        public bool AddOnValueSpecified { get; set; }

        public decimal Duration { get; set; }

        [XmlIgnore]
        public bool DurationSpecified { get; set; }

        public et_SlotType SlotID { get; set; }

        public e_YesNoType HasValue { get; set; }

        public e_YesNoType IsAnnotated { get; set; }

        public e_YesNoType IsEdited { get; set; }

        public et_DataSourceType DataSourceType { get; set; }

        public string DataSourceIdentity { get; set; }

        /// <summary>
        /// Each entry names a qualifier either by a GlobalUID string or by a built-in TypeKey, as
        /// rt_ResultQualifier allows.
        /// </summary>
        [XmlArrayItem("ResultQualifier", IsNullable = false)]
        public rt_ResultQualifier[] ResultQualifiers { get; set; }

        public rt_DataType DataType { get; set; }

        /// <summary>
        /// Results can nest further results here, each a full t_Result with its own record
        /// attributes, under the element name Result at every depth.
        /// </summary>
        [XmlArrayItem("Result", IsNullable = false)]
        public t_Result[] RelatedResults { get; set; }

        public et_ResultComment ResultComment { get; set; }

        public rt_Medication AdministeredMedication { get; set; }

        /// <summary>
        /// Events attached to a result take the same PatientEvent form as a patient's own events.
        /// </summary>
        [XmlArrayItem("PatientEvent", IsNullable = false)]
        public t_PatientEvent[] PatientEvents { get; set; }

        public string VisitNote { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_PatientEvent : ct_SyncedRecord
    {
        /// <summary>
        /// EventDate is a plain DateTime element and is always written, unlike a result's
        /// ResultDate, which is built from parts in t_DateTime.
        /// </summary>
        public DateTime EventDate { get; set; }

        public decimal Duration { get; set; }

        [XmlIgnore]
        public bool DurationSpecified { get; set; }

        public e_YesNoType HasReminder { get; set; }

        public e_YesNoType IsAnnotated { get; set; }

        public e_YesNoType IsEdited { get; set; }

        public et_DataSourceType DataSourceType { get; set; }

        public string DataSourceIdentity { get; set; }

        public rt_EventType EventType { get; set; }

        /// <summary>
        /// Each attribute is plain text in its own EventAttribute element, inside an
        /// EventAttributes wrapper.
        /// </summary>
        [XmlArrayItem("EventAttribute", IsNullable = false)]
        public string[] EventAttributes { get; set; }

        [XmlArrayItem("EventQualifier", IsNullable = false)]
        public rt_EventQualifier[] EventQualifiers { get; set; }

        public rt_Medication PrescribedMedication { get; set; }

        /// <summary>
        /// A recurrence is itself a synced record, so its Root, Extension and Change are separate
        /// from the event's own.
        /// </summary>
        public et_Recurrence Recurrence { get; set; }

        public string VisitNote { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_Recurrence : ct_SyncedRecord
    {
        /// <summary>
        /// Interval and StartDate are always written; EndDate is written only when EndDateSpecified
        /// is true, so a recurrence with no end leaves that flag false.
        /// </summary>
        public int Interval { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        [XmlIgnore]
        public bool EndDateSpecified { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_ResultComment : ct_SyncedRecord
    {
        public string CommentText { get; set; }
    }

    /// <summary>
    /// A date made of its parts; ItemsElementName names the element each item is written as.
    /// </summary>
    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_DateTime
    {
        /// <summary>
        /// Items and ItemsElementName are parallel arrays of the same length. Every item is a
        /// string, so the serializer takes the element name for Items[i] from ItemsElementName[i].
        /// For example, two strings paired with the Hour and Minute choices are written as an Hour
        /// element and then a Minute element, each holding its string unchanged.
        /// </summary>
        [XmlElement("Date", typeof(string))]
        [XmlElement("DateTime", typeof(string))]
        [XmlElement("Day", typeof(string))]
        [XmlElement("Hour", typeof(string))]
        [XmlElement("Minute", typeof(string))]
        [XmlElement("Month", typeof(string))]
        [XmlElement("Second", typeof(string))]
        [XmlElement("Time", typeof(string))]
        [XmlElement("Year", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps this array out of the XML; it only steers how Items are named on writing
        /// and is filled in on reading.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_ResultType
    {
        public e_ResultType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_DataSourceType
    {
        public e_DataSourceType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_SlotType
    {
        public e_SlotType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_ResultQualifierType
    {
        public e_ResultQualifierType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_EventQualifierType
    {
        public e_EventQualifierType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class et_MedicationClassType
    {
        public e_MedicationClassType TypeKey { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_ResultQualifier
    {
        /// <summary>
        /// The element name follows the runtime type: a string is written as GlobalUID, and an
        /// e_ResultQualifier as TypeKey. A reference therefore holds either an id string or a
        /// built-in key.
        /// </summary>
        [XmlElement("GlobalUID", typeof(string))]
        [XmlElement("TypeKey", typeof(e_ResultQualifier))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_EventQualifier
    {
        /// <summary>
        /// This is the same choice as in rt_ResultQualifier, with e_EventQualifier as the key type.
        /// </summary>
        [XmlElement("GlobalUID", typeof(string))]
        [XmlElement("TypeKey", typeof(e_EventQualifier))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_EventType
    {
        /// <summary>
        /// This is the same choice again, with e_EventType as the key type.
        /// </summary>
        [XmlElement("GlobalUID", typeof(string))]
        [XmlElement("TypeKey", typeof(e_EventType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class rt_Medication
    {
        /// <summary>
        /// Only the GlobalUID form is mapped here, so Item must be a string.
        /// </summary>
        [XmlElement("GlobalUID", typeof(string))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_ResultQualifiers
    {
        /// <summary>
        /// Qualifier definitions listed flat inside the ResultQualifiers child of DataDefinitions.
        /// </summary>
        [XmlElement("ResultQualifier")]
        public t_ResultQualifier[] ResultQualifier { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_ResultQualifier
    {
        public string CustomName { get; set; }

        public et_ResultQualifierType ResultQualifierType { get; set; }

        /// <summary>
        /// Each definition carries its id as an attribute, the same kind of string that the
        /// GlobalUID form of a reference holds.
        /// </summary>
        [XmlAttribute]
        public string GlobalUID { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_EventQualifiers
    {
        [XmlElement("EventQualifier")]
        public t_EventQualifier[] EventQualifier { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_EventQualifier
    {
        public string CustomName { get; set; }

        public et_EventQualifierType EventQualifierType { get; set; }

        [XmlAttribute]
        public string GlobalUID { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Medications
    {
        [XmlElement("Medication")]
        public t_Medication[] Medication { get; set; }
    }

    [XmlType(Namespace = "http://www.telvimex.com/diagnostics/CDF/v1")]
    public class t_Medication
    {
        public string MedicationName { get; set; }

        /// <summary>
        /// IsInsulin and MedicationClassType are always written, while a null MedicationName is
        /// left out.
        /// </summary>
        public e_YesNoType IsInsulin { get; set; }

        public et_MedicationClassType MedicationClassType { get; set; }

        [XmlAttribute]
        public string GlobalUID { get; set; }
    }
}
