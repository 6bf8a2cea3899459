/*
 * String constants used to build requests to the web API: URL path fragments, query parameter
 * prefixes, HTTP header names and media types, date format patterns, dotted "cdf." keys for
 * result, data, data source, qualifier, event and sync types, and control level labels. The class
 * holds only const strings, which the compiler inlines into any code that uses them. Code that
 * depends on a key's exact text breaks if that text is changed here.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web.Api {
	public class Constants {
        public const string CdfFolderName = "/cdf";
        public const string ControlResultqType = "cdf.rqtype.device.event";
        public const string SchemeHttp = "http";
		public const string SchemeHttps = "https";
		public const string NullParamMsg = "Null parameter";
		public const string AcceptEncoding = "Accept-Encoding";
		public const string ContentType = "Content-Type";
		public const string Accept = "Accept";
		public const string ContentEncoding = "Content-Encoding";
		public const string ContentEncodingGzip = "gzip";
		public const string UserAgent = "User-Agent";
		public const string ContentTypeXml = "application/vnd.telvimex.com-ac360web+xml";
		public const string ContentTypeJpeg = "image/jpeg";
		public const string ContentTypePng = "image/png";
		public const string Authorization = "Authorization";

		/// <summary>
		/// Each account path starts and ends with "/", so an id can be appended directly, as in
		/// DeviceUrl + id giving "/accounts/this/devices/" followed by the id.
		/// </summary>
		public const string AssociationUrl = "/accounts/this/associations/";
		public const string DataUrl = "/accounts/this/patient/data/";
		public const string ObjectUrl = "/accounts/this/objects/";
		public const string WebAccessUrl = "/accounts/this/web/accesses/";
		public const string DeviceUrl = "/accounts/this/devices/";

		/// <summary>
		/// Only ParamBeginDate starts with "?"; ParamEndDate and ParamMaxNoOfResults start with
		/// "&amp;". The begin date must therefore come first when these are joined to a path.
		/// </summary>
		public const string ParamBeginDate = "?begin-date=";
		public const string ParamEndDate = "&end-date=";
		public const string ParamMaxNoOfResults = "&max-number-of-results=";

		public const string ResultTypeMeasurement = "cdf.res.measurement";
		public const string ResultTypeAdvice = "cdf.res.advice";

		public const string DataTypeBg = "cdf.dat.bg";

		public const string DataSourceTypeBgmeter = "cdf.dsrc.device.im.bgmeter";
		public const string DataSourceTypeAdvice = "cdf.dsrc.device";
		public const string DataSourceTypeManual = "cdf.dsrc.device.im.manual";
		/// <summary>
		/// The quotes around T make it a literal character, so a time formats as
		/// "2000-01-31T08:05:00", with no fractional seconds or offset.
		/// </summary>
		public const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss";
		public const string DateFormatWithTimezone = "yyyy-MM-dd'T'HH:mm:ss.SSS";

		public const string DataTypeCarbs = "cdf.dat.carbohydrates";
		public const string DataTypeWeight = "cdf.dat.weight";
		public const string DataTypeBpSystolic = "cdf.dat.bp.systolic";
		public const string DataTypeBpDiastolic = "cdf.dat.bp.diastolic";
		public const string DataTypeEnergy = "cdf.dat.meal.energy";
		public const string CdfSlotString = "cdf.slot.0";
		public const string DataTypeInsulinDose = "cdf.dat.insulin.dose";
		public const string QualifierBolusCorrection = "cdf.resq.advice.bolus.correction";
		public const string QualifierBolusMeal = "cdf.resq.advice.bolus.meal";
		public const string QualifierAdviceTotal = "cdf.resq.advice.total";
		public const string QualifierStateEmotional = "cdf.rqtype.state.emotional";
        public const string QualifierStateHealth = "cdf.rqtype.state.health";

        public const string QualifierExerciseType = "cdf.evqt.exercise.type";
        public const string EventTypePrescription = "cdf.evt.prescription";
        public const string EventTypeExercise = "cdf.evt.exercise";
        public const string ContentassignementStateHealth = "cdf.resq.state.health";
        public const string ContentassignementMeal = "cdf.resq.state.meal";
        public const string QualifierStateEnergy = "cdf.resq.state.energy";

        /// <summary>
        /// These two keys tell a new result apart from a deleted one.
        /// </summary>
        public const string NewResult = "cdf.sync.new";
		public const string DeleteResult = "cdf.sync.deleted";
		public const string CdfValueSelector = "cdf.value";

		/// <summary>
		/// The single character placed between parts of a data source id.
		/// </summary>
		public const string DatasourceidSeperator = "/";

		/// <summary>
		/// Text labels for control levels one to three.
		/// </summary>
		public const string Control1 = "Control Level 1";
		public const string Control2 = "Control Level 2";
		public const string Control3 = "Control Level 3";
	}
}
