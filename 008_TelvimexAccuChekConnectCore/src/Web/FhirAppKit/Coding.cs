/*
 * Describes one FHIR coding as a code, display text and code system, each written to JSON under a
 * fixed lower-case key. The static properties are a catalogue of the fixed codings this layer
 * sends: a message type, device kinds, a glucose measurement code, specification types, a timing
 * event and the two blood glucose units. Every getter builds a new object, so a caller that edits
 * a returned coding changes only its own copy and never the next caller's.
 */
using Newtonsoft.Json;

namespace Telvimex.AccuChekConnect.Core.Web.FhirAppKit
{
    public class Coding : Element
    {
        /// <summary>
        /// Holds the same string that MgdlUnitsCoding and MmolUnitsCoding put in System; those
        /// getters write the literal themselves, so editing this constant leaves them unchanged.
        /// </summary>
        public const string UnitsOfMeasureSystem = "http://unitsofmeasure.org";

        /// <summary>
        /// The JsonProperty names fix the JSON keys whatever the C# property names are; Code,
        /// Display and System are plain settable strings with no checks, so a coding built by hand
        /// may leave any of them null.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "display")]
        public string Display { get; set; }

        [JsonProperty(PropertyName = "system")]
        public string System { get; set; }

        /// <summary>
        /// Each read returns a fresh instance, so two reads are equal in content but are never the
        /// same object.
        /// </summary>
        public static Coding NewBundleCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "new-bundle",
                    Display = "New bundle generated",
                    System = "http://vendor.example/fhir/rdc/message-type"
                };
            }
        }

        /// <summary>
        /// Manual interface and glucometer codings share one code system and differ only in code
        /// and display text.
        /// </summary>
        public static Coding ManualInterfaceCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "cdf.dev.im",
                    Display = "Manual interface",
                    System = "http://vendor.example/fhir/rdc/cdf"
                };
            }
        }

        public static Coding TelvimexBgMeterCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "cdf.dev.bgmeter",
                    Display = "Glucometer",
                    System = "http://vendor.example/fhir/rdc/cdf"
                };
            }
        }

        /// <summary>
        /// Uses the LOINC code system; the display text names the measured quantity, capillary
        /// blood glucose by glucometer.
        /// </summary>
        public static Coding GlucoseMeasurementCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "41653-7",
                    Display = "Glucose [Mass/volume] in Capillary blood by Glucometer",
                    System = "http://loinc.org"
                };
            }
        }

        /// <summary>
        /// Serial number, part number and unspecified codings all share one specification-type code
        /// system and differ only in code and display.
        /// </summary>
        public static Coding SerialNumberCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "serial-number",
                    Display = "Serial Number",
                    System = "http://hl7.org/fhir/specification-type"
                };
            }
        }

        public static Coding PartNumberCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "part-number",
                    Display = "Part Number",
                    System = "http://hl7.org/fhir/specification-type"
                };
            }
        }

        /// <summary>
        /// Smart phone and clinical observation codings share one code system.
        /// </summary>
        public static Coding SmartPhoneCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "smartPhone",
                    Display = "Smart Phone",
                    System = "http://vendor.example/fhir/rdc/cs"
                };
            }
        }

        public static Coding ClinicalObservationCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "clinical-observation",
                    Display = "Clinical Observation",
                    System = "http://vendor.example/fhir/rdc/cs"
                };
            }
        }

        /// <summary>
        /// Timing event coding whose code and display text are the same string.
        /// </summary>
        public static Coding AcmTimingEventCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "ACM",
                    Display = "ACM",
                    System = "http://hl7.org/fhir/v3/TimingEvent"
                };
            }
        }

        public static Coding UnspecifiedProdSpecCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "unspecified",
                    Display = "Unspecified Production Specification",
                    System = "http://hl7.org/fhir/specification-type"
                };
            }
        }

        /// <summary>
        /// MgdlUnitsCoding and MmolUnitsCoding are the only unit codings here; each puts the unit
        /// symbol in Code and its spelled-out name in Display, under the units-of-measure system.
        /// </summary>
        public static Coding MgdlUnitsCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "mg/dL",
                    Display = "milligram per deciliter",
                    System = "http://unitsofmeasure.org"
                };
            }
        }

        public static Coding MmolUnitsCoding
        {
            get
            {
                return new Coding()
                {
                    Code = "mmol/L",
                    Display = "millimole per liter",
                    System = "http://unitsofmeasure.org"
                };
            }
        }
    }
}
