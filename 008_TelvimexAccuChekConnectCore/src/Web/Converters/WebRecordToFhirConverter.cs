/*
 * Builds a FHIR message Bundle for one web record and can serialize it to JSON with Json.NET.
 * TransformToFhir always adds a header. It adds a device only when the injected device
 * identification has a brand name. When the repository holds a log book entry under the record's
 * Uuid, it also adds a component and a metric, plus a glucose observation if a patient id and a
 * blood glucose value exist. The private static helpers build each resource and link them through
 * References: the component points to the device, the metric to both, and the observation to the
 * metric and the patient.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using Telvimex.AccuChekConnect.Core.DomainModel;
using Telvimex.AccuChekConnect.Core.DomainModel.Units;
using Telvimex.AccuChekConnect.Core.Persistence;
using Telvimex.AccuChekConnect.Core.Web.FhirAppKit;
using Quantity = Telvimex.AccuChekConnect.Core.Web.FhirAppKit.Quantity<decimal>;

namespace Telvimex.AccuChekConnect.Core.Web.Converters
{
    public class WebRecordToFhirConverter
    {
        /// <summary>
        /// Renders four fractional-second digits and a colon-separated UTC offset through zzz, with
        /// the T quoted as a literal. It is used only for the observation time; the header uses the
        /// "s" format, which has no fraction and no offset.
        /// </summary>
        private const string FhirTimeFormat = "yyyy-MM-dd\"T\"HH:mm:ss.ffffzzz";

        private readonly IDeviceIdentification _device;
        private readonly ILogBookEntryRepository _logBookEntryRepository;
        private readonly IClock _clock;

        /// <summary>
        /// The dependencies are stored without null checks and are read afresh on every
        /// TransformToFhir call.
        /// </summary>
        public WebRecordToFhirConverter(IDeviceIdentification device, ILogBookEntryRepository logBookEntryRepository,
            IClock clock)
        {
            _device = device;
            _logBookEntryRepository = logBookEntryRepository;
            _clock = clock;
        }

        // Note: this conversion produces a half-baked Bundle due to includes no Patient data.
        // A patientId can optionally be passed in to add enough data in order to produce a full Bundle resource
        // that should be valid against the published FHIR spec.
        public Bundle TransformToFhir(WebRecord webRecord, string patientId = null)
        {
            // The record Uuid serves both as the bundle Id and as the key for the repository
            // lookup further down.
            var bundle = new Bundle {Id = webRecord.Uuid};

            // Add header data into bundle
            var header = new Header
            {
                Event = Coding.NewBundleCoding,
                Source = MessageSourceComponent.AccuChekConnectApp,
                Timestamp = _clock.Now.ToString("s")
            };
            // The header is added before any early return, so even the smallest result holds it.
            bundle.AddEntry(header);

            // A null brand name ends the conversion with a header-only bundle, and the repository
            // is never queried.
            if (_device.BrandName == null)
            {
                return bundle;
            }

            // The device is created before the component and the metric because both of them take
            // a Reference to it.
            var cachedDevice = new Device
            {
                // We don't know the manufacturer or model, but this is about the best we can do.
                Manufacturer = "Telvimex",
                Model = _device.BrandName,
                EntryType = CodeableConcept.For(Coding.ManualInterfaceCoding),
                Version = "1.0",
                Status = "active",
            };
            bundle.AddEntry(cachedDevice);

            // A null result leaves the bundle with just the header and the device.
            var storedEntry = _logBookEntryRepository.GetEntry(webRecord.Uuid);

            if (storedEntry != null)
            {
                var bgUnit = storedEntry.GetBgUnit();
                // Mgdl selects the mg/dL coding; any other unit value falls through to the mmol
                // coding.
                var coding = bgUnit == BloodGlucoseUnit.Mgdl ? Coding.MgdlUnitsCoding : Coding.MmolUnitsCoding;
                var codeUnit = CodeableConcept.For(coding);

                DeviceComponent component;
                DeviceMetric deviceMetric;

                // Meter entries get fixed name, model and serial values, the impedance principle,
                // the meter coding and an mmol metric unit. Manual entries use the app software
                // name, the device brand as model, the smartphone coding and the unit derived
                // above.
                if (storedEntry.FromMeter)
                {
                    component = CreateComponent(cachedDevice, "Aviva Con", "498", "00254263",
                        MeasurementPrinciple.Impedance, Coding.TelvimexBgMeterCoding);
                    deviceMetric = CreateMetric(cachedDevice, component, "urn:uuid:c69a2b1d-dc41-45c2-9e28-6a5278e22243",
                        CodeableConcept.For(Coding.MmolUnitsCoding));
                }
                else
                {
                    component = CreateComponent(cachedDevice, header.Source.Software, cachedDevice.Model, "450274815",
                        MeasurementPrinciple.Manual, Coding.SmartPhoneCoding);
                    deviceMetric = CreateMetric(cachedDevice, component, "urn:uuid:b24aca9b-26eb041a6-99ee-85d2e4b4c339",
                        codeUnit);
                }
                bundle.AddEntry(component);
                bundle.AddEntry(deviceMetric);

                // The null check short-circuits before HasBgValue is read. Without a patientId no
                // observation is made, because the observation needs a patient reference.
                if (storedEntry.BgValue != null && storedEntry.BgValue.HasBgValue && patientId != null)
                {
                    var observation = CreateBgObservation(patientId, storedEntry, bgUnit, coding, deviceMetric);
                    bundle.AddEntry(observation);
                }
            }

            return bundle;
        }

        /// <summary>
        /// Without a patientId the JSON lacks any observation, as in TransformToFhir.
        /// </summary>
        public string EncodeAsFhirJson(WebRecord webRecord, string patientId = null)
        {
            // Generate Web model using the same code that Web services API uses then serialize it as JSON
            var fhir = TransformToFhir(webRecord, patientId);
            return JsonConvert.SerializeObject(fhir);
        }

        private static Reference AddReferenceTo(Resource referent)
        {
            return new Reference(referent);
        }

        /// <summary>
        /// The identifier system is fixed, so metrics differ only by the value passed in.
        /// </summary>
        private static Identifier CreateMetricIdentifier(string value)
        {
            return new Identifier
            {
                System = "http://telvimex.example/fhir/rdc/sid/devicemetric-identifier",
                Value = value
            };
        }

        /// <summary>
        /// The identifier value joins the three parts with slashes; for example, name "A", model
        /// "B" and serial "C" give "A/B/C". The same three strings are repeated as production specs
        /// tagged serial number, part number and unspecified.
        /// </summary>
        private static DeviceComponent CreateComponent(Device device, string MeterName, string MeterModel,
            string MeterSn, MeasurementPrinciple measurementPrinciple, Coding entryTypeCoding)
        {
            var component = new DeviceComponent
            {
                Identifier = new Identifier
                {
                    System = "http://telvimex.example/fhir/rdc/sid/device-identifier",
                    Value = MeterName + "/" + MeterModel + "/" + MeterSn
                },
                MeasurementPrinciple = measurementPrinciple,
                ProductionSpecification = new List<ProductionSpecificationComponent>
                {
                    new ProductionSpecificationComponent
                    {
                        ProductionSpec = MeterSn,
                        SpecType = CodeableConcept.For(Coding.SerialNumberCoding)
                    },
                    new ProductionSpecificationComponent
                    {
                        ProductionSpec = MeterModel,
                        SpecType = CodeableConcept.For(Coding.PartNumberCoding)
                    },
                    new ProductionSpecificationComponent
                    {
                        ProductionSpec = MeterName,
                        SpecType = CodeableConcept.For(Coding.UnspecifiedProdSpecCoding)
                    },
                },
                Source = AddReferenceTo(device),
                EntryType = CodeableConcept.For(entryTypeCoding)
            };
            return component;
        }

        private static DeviceMetric CreateMetric(Device device, DeviceComponent deviceComponent, string metricId,
            CodeableConcept metricUnit)
        {
            // The metric's Parent is the component and its Source is the device, so one metric
            // links both resources above it.
            var deviceMetric = new DeviceMetric
            {
                Category = DeviceManagementCategory.Measurement,
                Identifier = CreateMetricIdentifier(metricId),
                Parent = AddReferenceTo(deviceComponent),
                Source = AddReferenceTo(device),
                EntryType = CodeableConcept.For(Coding.GlucoseMeasurementCoding),
                OperationalStatus = "on",
                Unit = metricUnit
            };
            return deviceMetric;
        }

        private static Observation CreateBgObservation(string patientId, LogBookEntry entry, BloodGlucoseUnit unit,
            Coding codeUnit, DeviceMetric deviceMetric)
        {
            // The patient carries only the id and is referenced as both Subject and Performer.
            var patient = new Patient {Id = patientId};

            // The value is converted into the unit chosen from the entry, and the quantity's Code
            // and Unit are both set from the matching coding's code.
            return new Observation
            {
                Extension = new List<Extension>
                {
                    new Extension
                    {
                        // A single timing extension is attached, and it always holds the same
                        // fixed event coding.
                        Url = "http://telvimex.example/fhir/rdc/StructureDefinition/observation-event-timing",
                        ValueCodeableConcept = CodeableConcept.For(Coding.AcmTimingEventCoding)
                    }
                },
                Category = new List<CodeableConcept>
                {
                    CodeableConcept.For(Coding.ClinicalObservationCoding)
                },
                Code = CodeableConcept.For(Coding.GlucoseMeasurementCoding),
                Device = AddReferenceTo(deviceMetric),
                EffectiveDateTime = entry.Timestamp.ZonedDateTime.ToString(FhirTimeFormat),
                Performer = new List<Reference>
                {
                    AddReferenceTo(patient)
                },
                Status = ObservationStatus.Final,
                Subject = AddReferenceTo(patient),
                ValueQuantity = new Quantity
                {
                    Code = codeUnit.Code,
                    System = "http://unitsofmeasure.org",
                    Unit = codeUnit.Code,
                    Value = unit == BloodGlucoseUnit.Mgdl
                        ? entry.BgValue.DomainValue.ValueInMgdl()
                        : entry.BgValue.DomainValue.ValueInMmoll(),
                }
            };
        }
    }
}
