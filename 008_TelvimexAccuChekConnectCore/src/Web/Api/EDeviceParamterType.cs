/*
 * Defines a closed set of named device parameter keys, each a shared static instance wrapping one
 * fixed dotted string that starts with "cdf.dprm.". Callers pick a key through a static field and
 * read its string with Value(); nothing here turns a string back into an instance. The internal
 * constructor keeps new keys inside this assembly, and the DataContract attributes let the wrapped
 * string pass through data-contract serialization. Keys come as single settings and as numbered
 * series: twenty custom health events, twenty custom exercise events and eight-slot time block
 * tables.
 */
using System.Runtime.Serialization;

namespace Telvimex.AccuChekConnect.Core.Web.Api
{
	/// <summary>
	/// EDeviceParamterType
	/// </summary>
	[DataContract]
	public sealed class EDeviceParamterType {
		/// <summary>
		/// The only state of an instance, set once by the constructor. Although private, it is
		/// serialized because it is marked DataMember, and deserialization restores it without
		/// calling the constructor. The result is a new object rather than one of the static fields
		/// below, and the class does not override Equals, so compare keys through Value() and not
		/// by reference.
		/// </summary>
		[DataMember]
		private readonly string _value;
		
		/// <summary>
		/// The value of the DeviceParamterType
		/// </summary>
		public string Value()
		{
			// Exposed as a method rather than a property. The class has no ToString override, so
			// ToString returns the type name and not the key; call this to get the text, for
			// example "cdf.dprm.max.bolus" for MaxBolus.
			return _value;
		}

		/// <summary>
		/// Being internal, only code in this assembly can add instances, and the sealed class rules
		/// out subclasses. The argument is stored as given, with no check for null, empty or
		/// duplicate text.
		/// </summary>
		internal EDeviceParamterType(string v) {
			_value = v;
		}

		/// <summary>
		/// Static readonly fields are created once when the type initializes, so every use of a key
		/// shares one instance. No initializer refers to another field, so their order does not
		/// matter.
		/// </summary>
		public static readonly EDeviceParamterType Timestamp = new EDeviceParamterType("cdf.dprm.timestamp");			
		/// <summary>
		/// Single-valued settings follow, each a lower-case dotted path after the common prefix.
		/// </summary>
		public static readonly EDeviceParamterType BolusInsulinName = new EDeviceParamterType("cdf.dprm.bolus.insulin.name");			
		public static readonly EDeviceParamterType MaxBolusDurationMultiwave = new EDeviceParamterType("cdf.dprm.max.bolus.duration.multiwave");			
		public static readonly EDeviceParamterType AdviceType = new EDeviceParamterType("cdf.dprm.advice.type");			
		/// <summary>
		/// Four variants of one path that differ only in the meal segment before "insulin":
		/// breakfast, lunch, dinner and snack.
		/// </summary>
		public static readonly EDeviceParamterType FmdbaBreakfastInsulin = new EDeviceParamterType("cdf.dprm.advice.fmdba.breakfast.insulin");			
		public static readonly EDeviceParamterType FmdbaLunchInsulin = new EDeviceParamterType("cdf.dprm.advice.fmdba.lunch.insulin");			
		public static readonly EDeviceParamterType FmdbaDinnerInsulin = new EDeviceParamterType("cdf.dprm.advice.fmdba.dinner.insulin");			
		public static readonly EDeviceParamterType FmdbaSnackInsulin = new EDeviceParamterType("cdf.dprm.advice.fmdba.snack.insulin");			
		/// <summary>
		/// MaxBolus and MaxBolusDurationMultiwave both begin with "cdf.dprm.max.bolus", but each is
		/// its own exact string, and nothing here treats one as a prefix of the other.
		/// </summary>
		public static readonly EDeviceParamterType MaxBolus = new EDeviceParamterType("cdf.dprm.max.bolus");			
		public static readonly EDeviceParamterType LimitHyper = new EDeviceParamterType("cdf.dprm.limit.hyper");			
		/// <summary>
		/// Search for this key by its string, "cdf.dprm.basal.rate.profile", because the field name
		/// differs from it.
		/// </summary>
		public static readonly EDeviceParamterType BaselRateProfile = new EDeviceParamterType("cdf.dprm.basal.rate.profile");			
		public static readonly EDeviceParamterType InsulinIncrement = new EDeviceParamterType("cdf.dprm.insulin.increment");			
		public static readonly EDeviceParamterType AdviceStatus = new EDeviceParamterType("cdf.dprm.advice.status");			
		/// <summary>
		/// Holds the same string as InsulinIncrement, so Value() returns identical text for both.
		/// They remain two objects, so a reference comparison between them is false while a
		/// comparison of their Value() results is true.
		/// </summary>
		public static readonly EDeviceParamterType AdviceInsulinIncrement = new EDeviceParamterType("cdf.dprm.insulin.increment");			
		/// <summary>
		/// AdviceTimeActive and AdviceTimeOffset differ only in their last segment.
		/// </summary>
		public static readonly EDeviceParamterType AdviceTimeActive = new EDeviceParamterType("cdf.dprm.advice.time.active");			
		public static readonly EDeviceParamterType AdviceTimeOffset = new EDeviceParamterType("cdf.dprm.advice.time.offset");			
		/// <summary>
		/// The string has no "advice" segment, reading "cdf.dprm.limit.snack", so it cannot be
		/// found by the field name.
		/// </summary>
		public static readonly EDeviceParamterType AdviceLimitSnack = new EDeviceParamterType("cdf.dprm.limit.snack");			
		/// <summary>
		/// The string ends in "advice.meal.excursion", not in the word the field name uses.
		/// </summary>
		public static readonly EDeviceParamterType AdviceMealRise = new EDeviceParamterType("cdf.dprm.advice.meal.excursion");			
		/// <summary>
		/// Three fixed health event keys come before the numbered custom series.
		/// </summary>
		public static readonly EDeviceParamterType HealthEventStress = new EDeviceParamterType("cdf.dprm.health.event.stress");			
		public static readonly EDeviceParamterType HealthEventIllness = new EDeviceParamterType("cdf.dprm.health.event.illness");			
		public static readonly EDeviceParamterType HealthEventPremenustrual = new EDeviceParamterType("cdf.dprm.health.event.premenstrual");			
		/// <summary>
		/// Custom health event keys run from 1 to 20, and field number N maps to the suffix ".N",
		/// so HealthEventCustom12 yields "cdf.dprm.health.event.custom.12". There is no key for 0
		/// or above 20, and no method that builds a key from a number.
		/// </summary>
		public static readonly EDeviceParamterType HealthEventCustom1 = new EDeviceParamterType("cdf.dprm.health.event.custom.1");			
		public static readonly EDeviceParamterType HealthEventCustom2 = new EDeviceParamterType("cdf.dprm.health.event.custom.2");			
		public static readonly EDeviceParamterType HealthEventCustom3 = new EDeviceParamterType("cdf.dprm.health.event.custom.3");			
		public static readonly EDeviceParamterType HealthEventCustom4 = new EDeviceParamterType("cdf.dprm.health.event.custom.4");			
		public static readonly EDeviceParamterType HealthEventCustom5 = new EDeviceParamterType("cdf.dprm.health.event.custom.5");			
		public static readonly EDeviceParamterType HealthEventCustom6 = new EDeviceParamterType("cdf.dprm.health.event.custom.6");			
		public static readonly EDeviceParamterType HealthEventCustom7 = new EDeviceParamterType("cdf.dprm.health.event.custom.7");			
		public static readonly EDeviceParamterType HealthEventCustom8 = new EDeviceParamterType("cdf.dprm.health.event.custom.8");			
		public static readonly EDeviceParamterType HealthEventCustom9 = new EDeviceParamterType("cdf.dprm.health.event.custom.9");			
		public static readonly EDeviceParamterType HealthEventCustom10 = new EDeviceParamterType("cdf.dprm.health.event.custom.10");			
		public static readonly EDeviceParamterType HealthEventCustom11 = new EDeviceParamterType("cdf.dprm.health.event.custom.11");			
		public static readonly EDeviceParamterType HealthEventCustom12 = new EDeviceParamterType("cdf.dprm.health.event.custom.12");			
		public static readonly EDeviceParamterType HealthEventCustom13 = new EDeviceParamterType("cdf.dprm.health.event.custom.13");			
		public static readonly EDeviceParamterType HealthEventCustom14 = new EDeviceParamterType("cdf.dprm.health.event.custom.14");			
		public static readonly EDeviceParamterType HealthEventCustom15 = new EDeviceParamterType("cdf.dprm.health.event.custom.15");			
		public static readonly EDeviceParamterType HealthEventCustom16 = new EDeviceParamterType("cdf.dprm.health.event.custom.16");			
		public static readonly EDeviceParamterType HealthEventCustom17 = new EDeviceParamterType("cdf.dprm.health.event.custom.17");			
		public static readonly EDeviceParamterType HealthEventCustom18 = new EDeviceParamterType("cdf.dprm.health.event.custom.18");			
		public static readonly EDeviceParamterType HealthEventCustom19 = new EDeviceParamterType("cdf.dprm.health.event.custom.19");			
		public static readonly EDeviceParamterType HealthEventCustom20 = new EDeviceParamterType("cdf.dprm.health.event.custom.20");			
		/// <summary>
		/// The exercise series mirrors the health series: twenty entries with suffixes 1 to 20, and
		/// only "health" replaced by "exercise" in the path. For example, ExerciseEventCustom3
		/// yields "cdf.dprm.exercise.event.custom.3".
		/// </summary>
		public static readonly EDeviceParamterType ExerciseEventCustom1 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.1");			
		public static readonly EDeviceParamterType ExerciseEventCustom2 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.2");			
		public static readonly EDeviceParamterType ExerciseEventCustom3 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.3");			
		public static readonly EDeviceParamterType ExerciseEventCustom4 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.4");			
		public static readonly EDeviceParamterType ExerciseEventCustom5 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.5");			
		public static readonly EDeviceParamterType ExerciseEventCustom6 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.6");			
		public static readonly EDeviceParamterType ExerciseEventCustom7 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.7");			
		public static readonly EDeviceParamterType ExerciseEventCustom8 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.8");			
		public static readonly EDeviceParamterType ExerciseEventCustom9 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.9");			
		public static readonly EDeviceParamterType ExerciseEventCustom10 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.10");			
		public static readonly EDeviceParamterType ExerciseEventCustom11 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.11");			
		public static readonly EDeviceParamterType ExerciseEventCustom12 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.12");			
		public static readonly EDeviceParamterType ExerciseEventCustom13 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.13");			
		public static readonly EDeviceParamterType ExerciseEventCustom14 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.14");			
		public static readonly EDeviceParamterType ExerciseEventCustom15 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.15");			
		public static readonly EDeviceParamterType ExerciseEventCustom16 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.16");			
		public static readonly EDeviceParamterType ExerciseEventCustom17 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.17");			
		public static readonly EDeviceParamterType ExerciseEventCustom18 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.18");			
		public static readonly EDeviceParamterType ExerciseEventCustom19 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.19");			
		public static readonly EDeviceParamterType ExerciseEventCustom20 = new EDeviceParamterType("cdf.dprm.exercise.event.custom.20");			
		/// <summary>
		/// Start of eight time block series, each numbered 1 to 8 with a trailing ".N". Every
		/// series uses the same suffix numbers, so the keys ending in 2 are TimeBlockStart2,
		/// TimeBlockEnd2, TimeBlockBgLow2 and the other fields named with 2.
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockStart1 = new EDeviceParamterType("cdf.dprm.time.block.start.1");			
		public static readonly EDeviceParamterType TimeBlockStart2 = new EDeviceParamterType("cdf.dprm.time.block.start.2");			
		public static readonly EDeviceParamterType TimeBlockStart3 = new EDeviceParamterType("cdf.dprm.time.block.start.3");			
		public static readonly EDeviceParamterType TimeBlockStart4 = new EDeviceParamterType("cdf.dprm.time.block.start.4");			
		public static readonly EDeviceParamterType TimeBlockStart5 = new EDeviceParamterType("cdf.dprm.time.block.start.5");			
		public static readonly EDeviceParamterType TimeBlockStart6 = new EDeviceParamterType("cdf.dprm.time.block.start.6");			
		public static readonly EDeviceParamterType TimeBlockStart7 = new EDeviceParamterType("cdf.dprm.time.block.start.7");			
		public static readonly EDeviceParamterType TimeBlockStart8 = new EDeviceParamterType("cdf.dprm.time.block.start.8");			
		/// <summary>
		/// End keys use the same 1 to 8 suffixes as the start keys; for example, TimeBlockEnd8
		/// yields "cdf.dprm.time.block.end.8".
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockEnd1 = new EDeviceParamterType("cdf.dprm.time.block.end.1");			
		public static readonly EDeviceParamterType TimeBlockEnd2 = new EDeviceParamterType("cdf.dprm.time.block.end.2");			
		public static readonly EDeviceParamterType TimeBlockEnd3 = new EDeviceParamterType("cdf.dprm.time.block.end.3");			
		public static readonly EDeviceParamterType TimeBlockEnd4 = new EDeviceParamterType("cdf.dprm.time.block.end.4");			
		public static readonly EDeviceParamterType TimeBlockEnd5 = new EDeviceParamterType("cdf.dprm.time.block.end.5");			
		public static readonly EDeviceParamterType TimeBlockEnd6 = new EDeviceParamterType("cdf.dprm.time.block.end.6");			
		public static readonly EDeviceParamterType TimeBlockEnd7 = new EDeviceParamterType("cdf.dprm.time.block.end.7");			
		public static readonly EDeviceParamterType TimeBlockEnd8 = new EDeviceParamterType("cdf.dprm.time.block.end.8");			
		/// <summary>
		/// Keys with "bg.low" in the path, numbered 1 to 8 like the start and end series.
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockBgLow1 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.1");			
		public static readonly EDeviceParamterType TimeBlockBgLow2 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.2");			
		public static readonly EDeviceParamterType TimeBlockBgLow3 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.3");			
		public static readonly EDeviceParamterType TimeBlockBgLow4 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.4");			
		public static readonly EDeviceParamterType TimeBlockBgLow5 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.5");			
		public static readonly EDeviceParamterType TimeBlockBgLow6 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.6");			
		public static readonly EDeviceParamterType TimeBlockBgLow7 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.7");			
		public static readonly EDeviceParamterType TimeBlockBgLow8 = new EDeviceParamterType("cdf.dprm.time.block.bg.low.8");			
		/// <summary>
		/// The "bg.high" series, again numbered 1 to 8.
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockBgHigh1 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.1");			
		public static readonly EDeviceParamterType TimeBlockBgHigh2 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.2");			
		public static readonly EDeviceParamterType TimeBlockBgHigh3 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.3");			
		public static readonly EDeviceParamterType TimeBlockBgHigh4 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.4");			
		public static readonly EDeviceParamterType TimeBlockBgHigh5 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.5");			
		public static readonly EDeviceParamterType TimeBlockBgHigh6 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.6");			
		public static readonly EDeviceParamterType TimeBlockBgHigh7 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.7");			
		public static readonly EDeviceParamterType TimeBlockBgHigh8 = new EDeviceParamterType("cdf.dprm.time.block.bg.high.8");			
		/// <summary>
		/// Insulin sensitivity keys come in two series that differ only in the segment before the
		/// number: "insulin" here and "bg" in the next eight fields.
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin1 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.1");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin2 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.2");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin3 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.3");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin4 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.4");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin5 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.5");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin6 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.6");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin7 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.7");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityInsulin8 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.insulin.8");			
		/// <summary>
		/// The "bg" half of the sensitivity pair; for example, TimeBlockInsulinSensitivityBg5
		/// yields "cdf.dprm.time.block.insulin.sensitivity.bg.5".
		/// </summary>
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg1 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.1");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg2 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.2");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg3 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.3");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg4 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.4");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg5 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.5");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg6 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.6");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg7 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.7");			
		public static readonly EDeviceParamterType TimeBlockInsulinSensitivityBg8 = new EDeviceParamterType("cdf.dprm.time.block.insulin.sensitivity.bg.8");			
		/// <summary>
		/// These field names start with InsulinCarbohydratesRatio while their strings use
		/// "time.block.carb.ratio", so a text search for the field name will not find the key. The
		/// insulin half comes first, numbered 1 to 8.
		/// </summary>
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin1 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.1");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin2 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.2");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin3 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.3");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin4 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.4");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin5 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.5");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin6 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.6");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin7 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.7");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioInsulin8 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.insulin.8");			
		/// <summary>
		/// The carb half of the ratio pair, with the same 1 to 8 suffixes as the insulin half
		/// above.
		/// </summary>
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb1 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.1");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb2 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.2");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb3 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.3");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb4 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.4");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb5 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.5");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb6 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.6");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb7 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.7");			
		public static readonly EDeviceParamterType InsulinCarbohydratesRatioCarb8 = new EDeviceParamterType("cdf.dprm.time.block.carb.ratio.carb.8");			
		/// <summary>
		/// The remaining keys are single settings again, placed after the time block tables.
		/// </summary>
		public static readonly EDeviceParamterType ApplicationVersion = new EDeviceParamterType("cdf.dprm.application.version");			
		public static readonly EDeviceParamterType PairingStatus = new EDeviceParamterType("cdf.dprm.pairing.status");			
		/// <summary>
		/// Unit keys exist for blood glucose here and for carbohydrates below; their strings name
		/// the key only, not a unit.
		/// </summary>
		public static readonly EDeviceParamterType UnitBg = new EDeviceParamterType("cdf.dprm.unit.bg");			
		/// <summary>
		/// Declared apart from LimitHyper near the top; both share the "cdf.dprm.limit." path.
		/// </summary>
		public static readonly EDeviceParamterType LimitHypo = new EDeviceParamterType("cdf.dprm.limit.hypo");			
		/// <summary>
		/// Last key in the set. A new key needs another static field here that calls the internal
		/// constructor, and its string must be unique because nothing checks for duplicates.
		/// </summary>
		public static readonly EDeviceParamterType UnitCarbohydrates = new EDeviceParamterType("cdf.dprm.unit.carbohydrates");			
	}	
}
