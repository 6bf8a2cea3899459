/*
 * Wraps a Java record class so managed code can read and write its values. Each property and
 * method forwards across JNI to the Java object in Handle, and static n_ callbacks let Java call
 * back into managed overrides. The class reference, field IDs and method IDs are looked up on
 * first use and cached in static fields that all instances share. Getters and methods use a
 * virtual call when the runtime type is exactly this wrapper, and a nonvirtual call through
 * ThresholdClass for a managed subclass, so a subclass calling base reaches the Java body instead
 * of looping back into its own override. A Java instance must be attached before any member is
 * used: either the public constructor creates one, or the runtime wraps an existing handle. Values
 * cross as floats, shorts, signed bytes, a boolean and a byte array, and the constants are
 * single-bit masks named after RecordContents and TestFlags.
 */
using System;

using Android.OS;
using Android.Runtime;

using Java.IO;

namespace Com.Telvimex.Reusable.Application
{
	[global::Android.Runtime.Register ("com/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN", DoNotGenerateAcw=true)]
	public partial class AdvRec_Or_HistoryRec_IN : Java.Lang.Object, IExternalizable, Java.Lang.IComparable {

		/// <summary>
		/// Shared cache for the JNI class reference of the Java class named in Register. The new
		/// modifier hides the member of the same name on Java.Lang.Object, so this type keeps its
		/// own slot instead of the base one.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class on demand. FindClass receives java_class_handle by ref, fills it
		/// on the first call and returns it, so later reads reuse the cached reference. Every field
		/// and method ID lookup below starts from this value.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class whose own method bodies the nonvirtual calls target. A managed subclass
		/// inherits this value, which is how its base calls land on this class's Java
		/// implementation rather than on the subclass's Java peer.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in each getter and method. If they are equal, the object is
		/// exactly this wrapper and a normal virtual JNI call is made. Any managed subclass fails
		/// the comparison and takes the nonvirtual branch.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AdvRec_Or_HistoryRec_IN); }
		}

		/// <summary>
		/// Mirrors the Java static constant named in Register. Because it is a C# const, its value
		/// is copied into calling assemblies when they compile, so a change on the Java side
		/// reaches them only after they are rebuilt.
		/// </summary>
		[Register ("START_YEAR_RELATIVE_START")]
		public const int StartYearRelativeStart = 2000;

		/// <summary>
		/// The TestFlag masks 32, 4 and 2 are distinct single bits that can be tested against the
		/// sbyte from TestFlags. For a TestFlags of 36 (32 | 4), TestFlags &amp; TestFlagHypoRange
		/// gives 32 and TestFlags &amp; TestFlagMetersRangeLo gives 4, both nonzero, while
		/// TestFlags &amp; TestFlagMetersRangeHi gives 0.
		/// </summary>
		[Register ("TEST_FLAG_HYPO_RANGE")]
		public const sbyte TestFlagHypoRange = 32;

		[Register ("TEST_FLAG_METERS_RANGE_HI")]
		public const sbyte TestFlagMetersRangeHi = 2;

		[Register ("TEST_FLAG_METERS_RANGE_LO")]
		public const sbyte TestFlagMetersRangeLo = 4;

		/// <summary>
		/// Each RecordContents constant is one bit (1, 2, 4, 8, 16, 64, 128, 256), typed short to
		/// match what RecordContents returns. OR-ing them sets several bits: Concentration (1) |
		/// CarbAmount (2) | Insulin (8) is 11. Then 11 &amp; RecordContentsHealthPercentage (4) is
		/// 0, so that bit is clear.
		/// </summary>
		[Register ("RECORD_CONTENTS_CARB_AMOUNT")]
		public const short RecordContentsCarbAmount = 2;

		[Register ("RECORD_CONTENTS_CONCENTRATION")]
		public const short RecordContentsConcentration = 1;

		[Register ("RECORD_CONTENTS_CONFIRMED_INSULIN_BIT_ZERO")]
		public const short RecordContentsConfirmedInsulinBitZero = 16;

		[Register ("RECORD_CONTENTS_CORRECTION_BOLUS_VALID")]
		public const short RecordContentsCorrectionBolusValid = 128;

		[Register ("RECORD_CONTENTS_HEALTH_PERCENTAGE")]
		public const short RecordContentsHealthPercentage = 4;

		[Register ("RECORD_CONTENTS_INSULIN")]
		public const short RecordContentsInsulin = 8;

		/// <summary>
		/// 256 needs a ninth bit, which an sbyte cannot hold. A short holds it, as does the 16-bit
		/// value RecordContents returns.
		/// </summary>
		[Register ("RECORD_CONTENTS_MEAL_BOLUS_VALID")]
		public const short RecordContentsMealBolusValid = 256;

		[Register ("RECORD_CONTENTS_RECOMMENDATION_ACCEPTED")]
		public const short RecordContentsRecommendationAccepted = 64;

		// MonoDroid generated delegate and registration code.

		protected AdvRec_Or_HistoryRec_IN (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java no-argument constructor, looked up once and then reused. The
		/// constructor needs it only when it creates an object of exactly this type.
		/// </summary>
		static IntPtr id_ctor;
		static IntPtr id_ctor_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		/// <summary>
		/// Creates a new Java instance and binds it to this wrapper. The base call starts with no
		/// handle and DoNotTransfer, so nothing is owned until SetHandle runs. Java's
		/// Externalizable deserialization also needs a public no-argument constructor, which is the
		/// one this Register maps to.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public AdvRec_Or_HistoryRec_IN () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means this wrapper is already bound to a Java object. Creating
			// another instance would replace that binding, so the constructor returns and keeps
			// the existing peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs the Java type registered for that subclass, not this
				// class, so that Java can reach its overrides. StartCreateInstance is therefore
				// given the managed type and the no-argument signature.
				if (GetType () != typeof (AdvRec_Or_HistoryRec_IN)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// Creation happens in two steps. SetHandle ties the new handle to this wrapper
					// before FinishCreateInstance runs the Java constructor, so any callback the
					// constructor makes into managed code can map the handle to this object.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Lazy lookup: the first exact-type construction pays for GetMethodID, and later
				// ones reuse id_ctor.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// TransferLocalRef hands the local reference from StartCreateInstance over to
				// SetHandle, which takes charge of it from here on.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Explicit Java.Lang.IComparable implementation for callers that hold the interface. It
		/// accepts only instances of this wrapper type, subclasses included, and forwards them to
		/// the strongly typed CompareTo overload.
		/// </summary>
		int Java.Lang.IComparable.CompareTo (Java.Lang.Object obj)
		{
			var obj2 = obj as global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN;
			if (obj2 != null)
				return CompareTo (obj2);
			// Both a null argument and an object of another type reach this line, because the
			// as-cast gives null for each. For example, passing a Java.Lang.Integer throws
			// ArgumentException with this type's name in the message.
			throw new ArgumentException ("Object must be of type: " + typeof (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN));
		}

		/// <summary>
		/// Field ID cache for the Java instance field bG_lower_target, filled on the first get or
		/// set and shared by all instances.
		/// </summary>
		static IntPtr bG_lower_target_jfieldId;

		/// <summary>
		/// Reads and writes the Java field directly, not through getbGLowerTarget or
		/// setbGLowerTarget, so overrides of those methods do not run here. The 'F' signature names
		/// a Java float, and the field lookup depends on that type matching.
		/// </summary>
		[global::Android.Runtime.Register ("bG_lower_target")]
		protected float BGLowerTarget {
			get {
				if (bG_lower_target_jfieldId == IntPtr.Zero)
					bG_lower_target_jfieldId = JNIEnv.GetFieldID (class_ref, "bG_lower_target", "F");
				// Each read goes to the Java object and nothing is kept in managed memory, so the
				// value reflects any change made on the Java side since the last read.
				return JNIEnv.GetFloatField (Handle, bG_lower_target_jfieldId);
			}
			set {
				if (bG_lower_target_jfieldId == IntPtr.Zero)
					bG_lower_target_jfieldId = JNIEnv.GetFieldID (class_ref, "bG_lower_target", "F");

				try {
					// value is a float, so the float overload of SetField is chosen, matching the
					// 'F' type used in the lookup.
					JNIEnv.SetField (Handle, bG_lower_target_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field ID cache for bG_upper_target, filled lazily like the lower target above.
		/// </summary>
		static IntPtr bG_upper_target_jfieldId;

		/// <summary>
		/// Direct field access. It is separate from the public GetbGUpperTarget method further
		/// down, which calls a Java method and can be overridden.
		/// </summary>
		[global::Android.Runtime.Register ("bG_upper_target")]
		protected float BGUpperTarget {
			get {
				if (bG_upper_target_jfieldId == IntPtr.Zero)
					bG_upper_target_jfieldId = JNIEnv.GetFieldID (class_ref, "bG_upper_target", "F");
				return JNIEnv.GetFloatField (Handle, bG_upper_target_jfieldId);
			}
			set {
				if (bG_upper_target_jfieldId == IntPtr.Zero)
					bG_upper_target_jfieldId = JNIEnv.GetFieldID (class_ref, "bG_upper_target", "F");

				try {
					JNIEnv.SetField (Handle, bG_upper_target_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field ID cache for currently_allowed_bG.
		/// </summary>
		static IntPtr currently_allowed_bG_jfieldId;

		/// <summary>
		/// Differs only in letter case from the public CurrentlyAllowedbG property below. That
		/// property calls the Java getter and setter, while this protected one goes straight to the
		/// field, so a maintainer must pick the right one deliberately.
		/// </summary>
		[global::Android.Runtime.Register ("currently_allowed_bG")]
		protected float CurrentlyAllowedBG {
			get {
				if (currently_allowed_bG_jfieldId == IntPtr.Zero)
					currently_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "currently_allowed_bG", "F");
				return JNIEnv.GetFloatField (Handle, currently_allowed_bG_jfieldId);
			}
			set {
				if (currently_allowed_bG_jfieldId == IntPtr.Zero)
					currently_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "currently_allowed_bG", "F");

				try {
					JNIEnv.SetField (Handle, currently_allowed_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field ID cache for insulin_sensitivity_bG.
		/// </summary>
		static IntPtr insulin_sensitivity_bG_jfieldId;

		/// <summary>
		/// Same case-only pairing as above: InsulinSensitivityBG here is the raw field, and
		/// InsulinSensitivitybG further down calls Java methods and honours overrides.
		/// </summary>
		[global::Android.Runtime.Register ("insulin_sensitivity_bG")]
		protected float InsulinSensitivityBG {
			get {
				if (insulin_sensitivity_bG_jfieldId == IntPtr.Zero)
					insulin_sensitivity_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "insulin_sensitivity_bG", "F");
				return JNIEnv.GetFloatField (Handle, insulin_sensitivity_bG_jfieldId);
			}
			set {
				if (insulin_sensitivity_bG_jfieldId == IntPtr.Zero)
					insulin_sensitivity_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "insulin_sensitivity_bG", "F");

				try {
					JNIEnv.SetField (Handle, insulin_sensitivity_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegates for getActingTime and setActingTime, created once and shared by all
		/// instances.
		/// </summary>
		static Delegate cb_getActingTime;
		static Delegate cb_setActingTime_S;
		#pragma warning disable 0169
		/// <summary>
		/// Named by the third argument of the getter's Register attribute. The runtime calls it
		/// when binding the native getActingTime of a Java subclass. The static cache returns the
		/// same delegate each time and keeps it reachable while Java holds the function pointer.
		/// </summary>
		static Delegate GetGetActingTimeHandler ()
		{
			if (cb_getActingTime == null)
				cb_getActingTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetActingTime);
			return cb_getActingTime;
		}

		/// <summary>
		/// Entry point from Java: jnienv and native__this arrive as raw handles, and the result
		/// goes back as a Java short.
		/// </summary>
		static short n_GetActingTime (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer finds the managed wrapper for the Java this without taking ownership,
			// because that reference belongs to the calling JNI frame.
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Goes through the virtual property, so a managed override of ActingTime is what Java
			// sees.
			return __this.ActingTime;
		}

		/// <summary>
		/// Setter counterpart of the handler above, referenced by the setter's Register attribute.
		/// </summary>
		static Delegate GetSetActingTime_SHandler ()
		{
			if (cb_setActingTime_S == null)
				cb_setActingTime_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetActingTime_S);
			return cb_setActingTime_S;
		}

		/// <summary>
		/// Java-to-managed bridge for setActingTime. p0 is the short Java passed, and it is
		/// assigned through the virtual setter.
		/// </summary>
		static void n_SetActingTime_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ActingTime = p0;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Method ID caches for getActingTime and setActingTime, shared across instances.
		/// </summary>
		static IntPtr id_getActingTime;
		static IntPtr id_setActingTime_S;
		/// <summary>
		/// Short property backed by Java getActingTime ('()S') and setActingTime ('(S)V'). A Java
		/// short maps to a C# short with the same range, -32768 to 32767.
		/// </summary>
		public virtual unsafe short ActingTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getActingTime' and count(parameter)=0]"
			[Register ("getActingTime", "()S", "GetGetActingTimeHandler")]
			get {
				if (id_getActingTime == IntPtr.Zero)
					id_getActingTime = JNIEnv.GetMethodID (class_ref, "getActingTime", "()S");
				try {
					// For the exact type, the call is virtual through the cached ID. For a
					// subclass, it is a nonvirtual call on ThresholdClass with an ID looked up on
					// each call, so an override that calls base.ActingTime reaches this Java body
					// instead of re-entering itself.
					if (GetType () == ThresholdType)
						return JNIEnv.CallShortMethod  (Handle, id_getActingTime);
					else
						return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getActingTime", "()S"));
				} finally {
				}
			}
			// The setter passes the ID cache by reference to CallVoid, together with the method
			// name, signature and the value wrapped in a JValue. No virtual/nonvirtual choice is
			// visible at this level.
			[Register ("setActingTime", "(S)V", "GetSetActingTime_SHandler")]
			set { CallVoid (ref id_setActingTime_S, "setActingTime", "(S)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getCarbAmount and setCarbAmount.
		/// </summary>
		static Delegate cb_getCarbAmount;
		static Delegate cb_setCarbAmount_F;
		#pragma warning disable 0169
		static Delegate GetGetCarbAmountHandler ()
		{
			if (cb_getCarbAmount == null)
				cb_getCarbAmount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCarbAmount);
			return cb_getCarbAmount;
		}

		/// <summary>
		/// Bridge for Java calls to getCarbAmount. It returns the float from the virtual CarbAmount
		/// property.
		/// </summary>
		static float n_GetCarbAmount (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CarbAmount;
		}

		static Delegate GetSetCarbAmount_FHandler ()
		{
			if (cb_setCarbAmount_F == null)
				cb_setCarbAmount_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCarbAmount_F);
			return cb_setCarbAmount_F;
		}

		/// <summary>
		/// Bridge for setCarbAmount: the float from Java is assigned through the virtual setter, so
		/// a managed override sees it first.
		/// </summary>
		static void n_SetCarbAmount_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CarbAmount = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getCarbAmount;
		static IntPtr id_setCarbAmount_F;
		/// <summary>
		/// Float property over getCarbAmount ('()F') and setCarbAmount ('(F)V'). The wrapper adds
		/// no range or sign check, so whatever float crosses JNI is passed through as is.
		/// </summary>
		public virtual unsafe float CarbAmount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getCarbAmount' and count(parameter)=0]"
			[Register ("getCarbAmount", "()F", "GetGetCarbAmountHandler")]
			get {
				if (id_getCarbAmount == IntPtr.Zero)
					id_getCarbAmount = JNIEnv.GetMethodID (class_ref, "getCarbAmount", "()F");
				try {
					// Same dispatch rule as ActingTime: the cached id_getCarbAmount is used only
					// when the runtime type is exactly this wrapper.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getCarbAmount);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbAmount", "()F"));
				} finally {
				}
			}
			[Register ("setCarbAmount", "(F)V", "GetSetCarbAmount_FHandler")]
			set { CallVoid (ref id_setCarbAmount_F, "setCarbAmount", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getCarbRatioCarb and setCarbRatioCarb.
		/// </summary>
		static Delegate cb_getCarbRatioCarb;
		static Delegate cb_setCarbRatioCarb_F;
		#pragma warning disable 0169
		static Delegate GetGetCarbRatioCarbHandler ()
		{
			if (cb_getCarbRatioCarb == null)
				cb_getCarbRatioCarb = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCarbRatioCarb);
			return cb_getCarbRatioCarb;
		}

		/// <summary>
		/// Java-to-managed bridge returning the virtual CarbRatioCarb value as a JNI float.
		/// </summary>
		static float n_GetCarbRatioCarb (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CarbRatioCarb;
		}

		static Delegate GetSetCarbRatioCarb_FHandler ()
		{
			if (cb_setCarbRatioCarb_F == null)
				cb_setCarbRatioCarb_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCarbRatioCarb_F);
			return cb_setCarbRatioCarb_F;
		}

		static void n_SetCarbRatioCarb_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CarbRatioCarb = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getCarbRatioCarb;
		static IntPtr id_setCarbRatioCarb_F;
		/// <summary>
		/// Float property over getCarbRatioCarb and setCarbRatioCarb. It does not combine or relate
		/// the value to CarbRatioInsulin; each is a separate Java call.
		/// </summary>
		public virtual unsafe float CarbRatioCarb {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getCarbRatioCarb' and count(parameter)=0]"
			[Register ("getCarbRatioCarb", "()F", "GetGetCarbRatioCarbHandler")]
			get {
				if (id_getCarbRatioCarb == IntPtr.Zero)
					id_getCarbRatioCarb = JNIEnv.GetMethodID (class_ref, "getCarbRatioCarb", "()F");
				try {
					// A managed subclass reaches the Java body through the nonvirtual branch,
					// which is what makes base.CarbRatioCarb safe to call from an override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getCarbRatioCarb);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioCarb", "()F"));
				} finally {
				}
			}
			[Register ("setCarbRatioCarb", "(F)V", "GetSetCarbRatioCarb_FHandler")]
			set { CallVoid (ref id_setCarbRatioCarb_F, "setCarbRatioCarb", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getCarbRatioInsulin and setCarbRatioInsulin.
		/// </summary>
		static Delegate cb_getCarbRatioInsulin;
		static Delegate cb_setCarbRatioInsulin_F;
		#pragma warning disable 0169
		static Delegate GetGetCarbRatioInsulinHandler ()
		{
			if (cb_getCarbRatioInsulin == null)
				cb_getCarbRatioInsulin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCarbRatioInsulin);
			return cb_getCarbRatioInsulin;
		}

		/// <summary>
		/// Bridge for Java calls to getCarbRatioInsulin, routed through the virtual property.
		/// </summary>
		static float n_GetCarbRatioInsulin (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CarbRatioInsulin;
		}

		static Delegate GetSetCarbRatioInsulin_FHandler ()
		{
			if (cb_setCarbRatioInsulin_F == null)
				cb_setCarbRatioInsulin_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCarbRatioInsulin_F);
			return cb_setCarbRatioInsulin_F;
		}

		static void n_SetCarbRatioInsulin_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CarbRatioInsulin = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getCarbRatioInsulin;
		static IntPtr id_setCarbRatioInsulin_F;
		/// <summary>
		/// Float property over getCarbRatioInsulin ('()F') and setCarbRatioInsulin ('(F)V'), with
		/// no conversion on either side.
		/// </summary>
		public virtual unsafe float CarbRatioInsulin {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getCarbRatioInsulin' and count(parameter)=0]"
			[Register ("getCarbRatioInsulin", "()F", "GetGetCarbRatioInsulinHandler")]
			get {
				if (id_getCarbRatioInsulin == IntPtr.Zero)
					id_getCarbRatioInsulin = JNIEnv.GetMethodID (class_ref, "getCarbRatioInsulin", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getCarbRatioInsulin);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioInsulin", "()F"));
				} finally {
				}
			}
			[Register ("setCarbRatioInsulin", "(F)V", "GetSetCarbRatioInsulin_FHandler")]
			set { CallVoid (ref id_setCarbRatioInsulin_F, "setCarbRatioInsulin", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getConcentration and setConcentration.
		/// </summary>
		static Delegate cb_getConcentration;
		static Delegate cb_setConcentration_F;
		#pragma warning disable 0169
		static Delegate GetGetConcentrationHandler ()
		{
			if (cb_getConcentration == null)
				cb_getConcentration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetConcentration);
			return cb_getConcentration;
		}

		/// <summary>
		/// Java-to-managed bridge for getConcentration. The managed wrapper is found by handle
		/// lookup, not created anew.
		/// </summary>
		static float n_GetConcentration (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Concentration;
		}

		static Delegate GetSetConcentration_FHandler ()
		{
			if (cb_setConcentration_F == null)
				cb_setConcentration_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetConcentration_F);
			return cb_setConcentration_F;
		}

		static void n_SetConcentration_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Concentration = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getConcentration;
		static IntPtr id_setConcentration_F;
		/// <summary>
		/// Float property over getConcentration and setConcentration. Setting it does not touch
		/// RecordContents here; any link between the two is up to the Java side.
		/// </summary>
		public virtual unsafe float Concentration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getConcentration' and count(parameter)=0]"
			[Register ("getConcentration", "()F", "GetGetConcentrationHandler")]
			get {
				if (id_getConcentration == IntPtr.Zero)
					id_getConcentration = JNIEnv.GetMethodID (class_ref, "getConcentration", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getConcentration);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConcentration", "()F"));
				} finally {
				}
			}
			[Register ("setConcentration", "(F)V", "GetSetConcentration_FHandler")]
			set { CallVoid (ref id_setConcentration_F, "setConcentration", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getConfirmedCorrectionBolus and
		/// setConfirmedCorrectionBolus.
		/// </summary>
		static Delegate cb_getConfirmedCorrectionBolus;
		static Delegate cb_setConfirmedCorrectionBolus_F;
		#pragma warning disable 0169
		static Delegate GetGetConfirmedCorrectionBolusHandler ()
		{
			if (cb_getConfirmedCorrectionBolus == null)
				cb_getConfirmedCorrectionBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetConfirmedCorrectionBolus);
			return cb_getConfirmedCorrectionBolus;
		}

		/// <summary>
		/// Bridge for Java calls to getConfirmedCorrectionBolus, returning the virtual property's
		/// float.
		/// </summary>
		static float n_GetConfirmedCorrectionBolus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConfirmedCorrectionBolus;
		}

		static Delegate GetSetConfirmedCorrectionBolus_FHandler ()
		{
			if (cb_setConfirmedCorrectionBolus_F == null)
				cb_setConfirmedCorrectionBolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetConfirmedCorrectionBolus_F);
			return cb_setConfirmedCorrectionBolus_F;
		}

		static void n_SetConfirmedCorrectionBolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ConfirmedCorrectionBolus = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getConfirmedCorrectionBolus;
		static IntPtr id_setConfirmedCorrectionBolus_F;
		/// <summary>
		/// Float property over getConfirmedCorrectionBolus and setConfirmedCorrectionBolus. Each
		/// read is a fresh JNI call, so reading it twice can give two different values if Java
		/// changes it in between.
		/// </summary>
		public virtual unsafe float ConfirmedCorrectionBolus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getConfirmedCorrectionBolus' and count(parameter)=0]"
			[Register ("getConfirmedCorrectionBolus", "()F", "GetGetConfirmedCorrectionBolusHandler")]
			get {
				if (id_getConfirmedCorrectionBolus == IntPtr.Zero)
					id_getConfirmedCorrectionBolus = JNIEnv.GetMethodID (class_ref, "getConfirmedCorrectionBolus", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getConfirmedCorrectionBolus);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfirmedCorrectionBolus", "()F"));
				} finally {
				}
			}
			[Register ("setConfirmedCorrectionBolus", "(F)V", "GetSetConfirmedCorrectionBolus_FHandler")]
			set { CallVoid (ref id_setConfirmedCorrectionBolus_F, "setConfirmedCorrectionBolus", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getConfirmedMealBolus and setConfirmedMealBolus.
		/// </summary>
		static Delegate cb_getConfirmedMealBolus;
		static Delegate cb_setConfirmedMealBolus_F;
		#pragma warning disable 0169
		static Delegate GetGetConfirmedMealBolusHandler ()
		{
			if (cb_getConfirmedMealBolus == null)
				cb_getConfirmedMealBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetConfirmedMealBolus);
			return cb_getConfirmedMealBolus;
		}

		static float n_GetConfirmedMealBolus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ConfirmedMealBolus;
		}

		static Delegate GetSetConfirmedMealBolus_FHandler ()
		{
			if (cb_setConfirmedMealBolus_F == null)
				cb_setConfirmedMealBolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetConfirmedMealBolus_F);
			return cb_setConfirmedMealBolus_F;
		}

		/// <summary>
		/// Bridge for setConfirmedMealBolus: the float from Java goes through the virtual setter.
		/// </summary>
		static void n_SetConfirmedMealBolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ConfirmedMealBolus = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getConfirmedMealBolus;
		static IntPtr id_setConfirmedMealBolus_F;
		/// <summary>
		/// Float property over getConfirmedMealBolus ('()F') and setConfirmedMealBolus ('(F)V').
		/// </summary>
		public virtual unsafe float ConfirmedMealBolus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getConfirmedMealBolus' and count(parameter)=0]"
			[Register ("getConfirmedMealBolus", "()F", "GetGetConfirmedMealBolusHandler")]
			get {
				if (id_getConfirmedMealBolus == IntPtr.Zero)
					id_getConfirmedMealBolus = JNIEnv.GetMethodID (class_ref, "getConfirmedMealBolus", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getConfirmedMealBolus);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfirmedMealBolus", "()F"));
				} finally {
				}
			}
			[Register ("setConfirmedMealBolus", "(F)V", "GetSetConfirmedMealBolus_FHandler")]
			set { CallVoid (ref id_setConfirmedMealBolus_F, "setConfirmedMealBolus", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getCrc and setCrc.
		/// </summary>
		static Delegate cb_getCrc;
		static Delegate cb_setCrc_S;
		#pragma warning disable 0169
		static Delegate GetGetCrcHandler ()
		{
			if (cb_getCrc == null)
				cb_getCrc = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetCrc);
			return cb_getCrc;
		}

		/// <summary>
		/// Bridge returning the virtual Crc as a Java short.
		/// </summary>
		static short n_GetCrc (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Crc;
		}

		static Delegate GetSetCrc_SHandler ()
		{
			if (cb_setCrc_S == null)
				cb_setCrc_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetCrc_S);
			return cb_setCrc_S;
		}

		static void n_SetCrc_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Crc = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getCrc;
		static IntPtr id_setCrc_S;
		/// <summary>
		/// Crc is a signed 16-bit short, so a stored bit pattern of 0xFFFF comes back as -1. To
		/// compare against an unsigned 16-bit value, mask it: Crc &amp; 0xFFFF turns -1 into 65535.
		/// Setting 65535 directly needs an unchecked (short) cast, which gives -1 again.
		/// </summary>
		public virtual unsafe short Crc {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getCrc' and count(parameter)=0]"
			[Register ("getCrc", "()S", "GetGetCrcHandler")]
			get {
				if (id_getCrc == IntPtr.Zero)
					id_getCrc = JNIEnv.GetMethodID (class_ref, "getCrc", "()S");
				try {
					// Exact-type instances call getCrc virtually. Subclasses call this class's
					// Java getCrc nonvirtually.
					if (GetType () == ThresholdType)
						return JNIEnv.CallShortMethod  (Handle, id_getCrc);
					else
						return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCrc", "()S"));
				} finally {
				}
			}
			[Register ("setCrc", "(S)V", "GetSetCrc_SHandler")]
			set { CallVoid (ref id_setCrc_S, "setCrc", "(S)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getCurrentlyAllowedbG and setCurrentlyAllowedbG.
		/// </summary>
		static Delegate cb_getCurrentlyAllowedbG;
		static Delegate cb_setCurrentlyAllowedbG_F;
		#pragma warning disable 0169
		static Delegate GetGetCurrentlyAllowedbGHandler ()
		{
			if (cb_getCurrentlyAllowedbG == null)
				cb_getCurrentlyAllowedbG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCurrentlyAllowedbG);
			return cb_getCurrentlyAllowedbG;
		}

		/// <summary>
		/// Bridge for Java calls to getCurrentlyAllowedbG, routed through the public virtual
		/// property and not the protected field property CurrentlyAllowedBG.
		/// </summary>
		static float n_GetCurrentlyAllowedbG (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentlyAllowedbG;
		}

		static Delegate GetSetCurrentlyAllowedbG_FHandler ()
		{
			if (cb_setCurrentlyAllowedbG_F == null)
				cb_setCurrentlyAllowedbG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCurrentlyAllowedbG_F);
			return cb_setCurrentlyAllowedbG_F;
		}

		static void n_SetCurrentlyAllowedbG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CurrentlyAllowedbG = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getCurrentlyAllowedbG;
		static IntPtr id_setCurrentlyAllowedbG_F;
		/// <summary>
		/// Public float property over the Java getter and setter. Unlike CurrentlyAllowedBG, it
		/// respects overrides on either side.
		/// </summary>
		public virtual unsafe float CurrentlyAllowedbG {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getCurrentlyAllowedbG' and count(parameter)=0]"
			[Register ("getCurrentlyAllowedbG", "()F", "GetGetCurrentlyAllowedbGHandler")]
			get {
				if (id_getCurrentlyAllowedbG == IntPtr.Zero)
					id_getCurrentlyAllowedbG = JNIEnv.GetMethodID (class_ref, "getCurrentlyAllowedbG", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getCurrentlyAllowedbG);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCurrentlyAllowedbG", "()F"));
				} finally {
				}
			}
			[Register ("setCurrentlyAllowedbG", "(F)V", "GetSetCurrentlyAllowedbG_FHandler")]
			set { CallVoid (ref id_setCurrentlyAllowedbG_F, "setCurrentlyAllowedbG", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getHealthPercentage and setHealthPercentage.
		/// </summary>
		static Delegate cb_getHealthPercentage;
		static Delegate cb_setHealthPercentage_F;
		#pragma warning disable 0169
		static Delegate GetGetHealthPercentageHandler ()
		{
			if (cb_getHealthPercentage == null)
				cb_getHealthPercentage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetHealthPercentage);
			return cb_getHealthPercentage;
		}

		/// <summary>
		/// Bridge returning the virtual HealthPercentage to Java.
		/// </summary>
		static float n_GetHealthPercentage (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HealthPercentage;
		}

		static Delegate GetSetHealthPercentage_FHandler ()
		{
			if (cb_setHealthPercentage_F == null)
				cb_setHealthPercentage_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetHealthPercentage_F);
			return cb_setHealthPercentage_F;
		}

		static void n_SetHealthPercentage_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HealthPercentage = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getHealthPercentage;
		static IntPtr id_setHealthPercentage_F;
		/// <summary>
		/// Float property over getHealthPercentage and setHealthPercentage. No scaling or clamping
		/// happens in the wrapper, so the value is in whatever units the Java side uses.
		/// </summary>
		public virtual unsafe float HealthPercentage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getHealthPercentage' and count(parameter)=0]"
			[Register ("getHealthPercentage", "()F", "GetGetHealthPercentageHandler")]
			get {
				if (id_getHealthPercentage == IntPtr.Zero)
					id_getHealthPercentage = JNIEnv.GetMethodID (class_ref, "getHealthPercentage", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getHealthPercentage);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHealthPercentage", "()F"));
				} finally {
				}
			}
			[Register ("setHealthPercentage", "(F)V", "GetSetHealthPercentage_FHandler")]
			set { CallVoid (ref id_setHealthPercentage_F, "setHealthPercentage", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getInsulinSensitivityInsulin and
		/// setInsulinSensitivityInsulin.
		/// </summary>
		static Delegate cb_getInsulinSensitivityInsulin;
		static Delegate cb_setInsulinSensitivityInsulin_F;
		#pragma warning disable 0169
		static Delegate GetGetInsulinSensitivityInsulinHandler ()
		{
			if (cb_getInsulinSensitivityInsulin == null)
				cb_getInsulinSensitivityInsulin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetInsulinSensitivityInsulin);
			return cb_getInsulinSensitivityInsulin;
		}

		/// <summary>
		/// Bridge for Java calls to getInsulinSensitivityInsulin.
		/// </summary>
		static float n_GetInsulinSensitivityInsulin (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InsulinSensitivityInsulin;
		}

		static Delegate GetSetInsulinSensitivityInsulin_FHandler ()
		{
			if (cb_setInsulinSensitivityInsulin_F == null)
				cb_setInsulinSensitivityInsulin_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetInsulinSensitivityInsulin_F);
			return cb_setInsulinSensitivityInsulin_F;
		}

		static void n_SetInsulinSensitivityInsulin_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InsulinSensitivityInsulin = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getInsulinSensitivityInsulin;
		static IntPtr id_setInsulinSensitivityInsulin_F;
		/// <summary>
		/// Float property over getInsulinSensitivityInsulin ('()F') and
		/// setInsulinSensitivityInsulin ('(F)V').
		/// </summary>
		public virtual unsafe float InsulinSensitivityInsulin {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getInsulinSensitivityInsulin' and count(parameter)=0]"
			[Register ("getInsulinSensitivityInsulin", "()F", "GetGetInsulinSensitivityInsulinHandler")]
			get {
				if (id_getInsulinSensitivityInsulin == IntPtr.Zero)
					id_getInsulinSensitivityInsulin = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivityInsulin", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getInsulinSensitivityInsulin);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivityInsulin", "()F"));
				} finally {
				}
			}
			[Register ("setInsulinSensitivityInsulin", "(F)V", "GetSetInsulinSensitivityInsulin_FHandler")]
			set { CallVoid (ref id_setInsulinSensitivityInsulin_F, "setInsulinSensitivityInsulin", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getInsulinSensitivitybG and setInsulinSensitivitybG.
		/// </summary>
		static Delegate cb_getInsulinSensitivitybG;
		static Delegate cb_setInsulinSensitivitybG_F;
		#pragma warning disable 0169
		static Delegate GetGetInsulinSensitivitybGHandler ()
		{
			if (cb_getInsulinSensitivitybG == null)
				cb_getInsulinSensitivitybG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetInsulinSensitivitybG);
			return cb_getInsulinSensitivitybG;
		}

		/// <summary>
		/// Bridge for Java calls to getInsulinSensitivitybG, going through the public virtual
		/// property.
		/// </summary>
		static float n_GetInsulinSensitivitybG (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InsulinSensitivitybG;
		}

		static Delegate GetSetInsulinSensitivitybG_FHandler ()
		{
			if (cb_setInsulinSensitivitybG_F == null)
				cb_setInsulinSensitivitybG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetInsulinSensitivitybG_F);
			return cb_setInsulinSensitivitybG_F;
		}

		static void n_SetInsulinSensitivitybG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InsulinSensitivitybG = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getInsulinSensitivitybG;
		static IntPtr id_setInsulinSensitivitybG_F;
		/// <summary>
		/// Method-backed counterpart of the protected field property InsulinSensitivityBG. Use this
		/// one when Java-side getter logic or managed overrides must apply.
		/// </summary>
		public virtual unsafe float InsulinSensitivitybG {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getInsulinSensitivitybG' and count(parameter)=0]"
			[Register ("getInsulinSensitivitybG", "()F", "GetGetInsulinSensitivitybGHandler")]
			get {
				if (id_getInsulinSensitivitybG == IntPtr.Zero)
					id_getInsulinSensitivitybG = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivitybG", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getInsulinSensitivitybG);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivitybG", "()F"));
				} finally {
				}
			}
			[Register ("setInsulinSensitivitybG", "(F)V", "GetSetInsulinSensitivitybG_FHandler")]
			set { CallVoid (ref id_setInsulinSensitivitybG_F, "setInsulinSensitivitybG", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate cache for isInitializedProperly. It has no setter pair because the
		/// Java side exposes only the getter.
		/// </summary>
		static Delegate cb_isInitializedProperly;
		#pragma warning disable 0169
		/// <summary>
		/// Handler named by the getter's Register attribute, created once and then reused.
		/// </summary>
		static Delegate GetIsInitializedProperlyHandler ()
		{
			if (cb_isInitializedProperly == null)
				cb_isInitializedProperly = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInitializedProperly);
			return cb_isInitializedProperly;
		}

		/// <summary>
		/// Bridge returning the virtual IsInitializedProperly as a JNI boolean.
		/// </summary>
		static bool n_IsInitializedProperly (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsInitializedProperly;
		}
		#pragma warning restore 0169

		static IntPtr id_isInitializedProperly;
		/// <summary>
		/// Read-only boolean from Java isInitializedProperly ('()Z'). A Java boolean maps directly
		/// to a C# bool.
		/// </summary>
		public virtual unsafe bool IsInitializedProperly {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='isInitializedProperly' and count(parameter)=0]"
			[Register ("isInitializedProperly", "()Z", "GetIsInitializedProperlyHandler")]
			get {
				if (id_isInitializedProperly == IntPtr.Zero)
					id_isInitializedProperly = JNIEnv.GetMethodID (class_ref, "isInitializedProperly", "()Z");
				try {
					// Exact type: virtual call through id_isInitializedProperly. Subclass:
					// nonvirtual call with a fresh lookup.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isInitializedProperly);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isInitializedProperly", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Callback delegate caches for getMealRise and setMealRise.
		/// </summary>
		static Delegate cb_getMealRise;
		static Delegate cb_setMealRise_F;
		#pragma warning disable 0169
		static Delegate GetGetMealRiseHandler ()
		{
			if (cb_getMealRise == null)
				cb_getMealRise = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMealRise);
			return cb_getMealRise;
		}

		/// <summary>
		/// Bridge returning the virtual MealRise to Java.
		/// </summary>
		static float n_GetMealRise (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MealRise;
		}

		static Delegate GetSetMealRise_FHandler ()
		{
			if (cb_setMealRise_F == null)
				cb_setMealRise_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMealRise_F);
			return cb_setMealRise_F;
		}

		static void n_SetMealRise_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MealRise = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getMealRise;
		static IntPtr id_setMealRise_F;
		/// <summary>
		/// Float property over getMealRise and setMealRise, passed through unchanged.
		/// </summary>
		public virtual unsafe float MealRise {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getMealRise' and count(parameter)=0]"
			[Register ("getMealRise", "()F", "GetGetMealRiseHandler")]
			get {
				if (id_getMealRise == IntPtr.Zero)
					id_getMealRise = JNIEnv.GetMethodID (class_ref, "getMealRise", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getMealRise);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMealRise", "()F"));
				} finally {
				}
			}
			[Register ("setMealRise", "(F)V", "GetSetMealRise_FHandler")]
			set { CallVoid (ref id_setMealRise_F, "setMealRise", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getOffsetTime and setOffsetTime.
		/// </summary>
		static Delegate cb_getOffsetTime;
		static Delegate cb_setOffsetTime_S;
		#pragma warning disable 0169
		static Delegate GetGetOffsetTimeHandler ()
		{
			if (cb_getOffsetTime == null)
				cb_getOffsetTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetOffsetTime);
			return cb_getOffsetTime;
		}

		/// <summary>
		/// Bridge returning the virtual OffsetTime as a Java short.
		/// </summary>
		static short n_GetOffsetTime (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OffsetTime;
		}

		static Delegate GetSetOffsetTime_SHandler ()
		{
			if (cb_setOffsetTime_S == null)
				cb_setOffsetTime_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetOffsetTime_S);
			return cb_setOffsetTime_S;
		}

		static void n_SetOffsetTime_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OffsetTime = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getOffsetTime;
		static IntPtr id_setOffsetTime_S;
		/// <summary>
		/// Short property over getOffsetTime ('()S') and setOffsetTime ('(S)V'). The range is
		/// -32768 to 32767, and values outside it need an explicit cast that wraps around.
		/// </summary>
		public virtual unsafe short OffsetTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getOffsetTime' and count(parameter)=0]"
			[Register ("getOffsetTime", "()S", "GetGetOffsetTimeHandler")]
			get {
				if (id_getOffsetTime == IntPtr.Zero)
					id_getOffsetTime = JNIEnv.GetMethodID (class_ref, "getOffsetTime", "()S");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallShortMethod  (Handle, id_getOffsetTime);
					else
						return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOffsetTime", "()S"));
				} finally {
				}
			}
			[Register ("setOffsetTime", "(S)V", "GetSetOffsetTime_SHandler")]
			set { CallVoid (ref id_setOffsetTime_S, "setOffsetTime", "(S)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getRecordContents and setRecordContents.
		/// </summary>
		static Delegate cb_getRecordContents;
		static Delegate cb_setRecordContents_S;
		#pragma warning disable 0169
		static Delegate GetGetRecordContentsHandler ()
		{
			if (cb_getRecordContents == null)
				cb_getRecordContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetRecordContents);
			return cb_getRecordContents;
		}

		/// <summary>
		/// Bridge returning the virtual RecordContents bit set to Java.
		/// </summary>
		static short n_GetRecordContents (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RecordContents;
		}

		static Delegate GetSetRecordContents_SHandler ()
		{
			if (cb_setRecordContents_S == null)
				cb_setRecordContents_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetRecordContents_S);
			return cb_setRecordContents_S;
		}

		static void n_SetRecordContents_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RecordContents = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getRecordContents;
		static IntPtr id_setRecordContents_S;
		/// <summary>
		/// Short bit set meant to be read with the RecordContents masks above. For a value of 266
		/// (256 | 8 | 2), RecordContents &amp; RecordContentsMealBolusValid is 256 and
		/// RecordContents &amp; RecordContentsInsulin is 8, but RecordContents &amp;
		/// RecordContentsConcentration is 0. Bitwise operators on shorts produce int, so writing a
		/// combined value back needs a (short) cast.
		/// </summary>
		public virtual unsafe short RecordContents {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getRecordContents' and count(parameter)=0]"
			[Register ("getRecordContents", "()S", "GetGetRecordContentsHandler")]
			get {
				if (id_getRecordContents == IntPtr.Zero)
					id_getRecordContents = JNIEnv.GetMethodID (class_ref, "getRecordContents", "()S");
				try {
					// Same dispatch rule as the other getters: the cached ID is used only for the
					// exact type.
					if (GetType () == ThresholdType)
						return JNIEnv.CallShortMethod  (Handle, id_getRecordContents);
					else
						return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecordContents", "()S"));
				} finally {
				}
			}
			[Register ("setRecordContents", "(S)V", "GetSetRecordContents_SHandler")]
			set { CallVoid (ref id_setRecordContents_S, "setRecordContents", "(S)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getSnackLimit and setSnackLimit.
		/// </summary>
		static Delegate cb_getSnackLimit;
		static Delegate cb_setSnackLimit_F;
		#pragma warning disable 0169
		static Delegate GetGetSnackLimitHandler ()
		{
			if (cb_getSnackLimit == null)
				cb_getSnackLimit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetSnackLimit);
			return cb_getSnackLimit;
		}

		/// <summary>
		/// Bridge for Java calls to getSnackLimit.
		/// </summary>
		static float n_GetSnackLimit (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SnackLimit;
		}

		static Delegate GetSetSnackLimit_FHandler ()
		{
			if (cb_setSnackLimit_F == null)
				cb_setSnackLimit_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetSnackLimit_F);
			return cb_setSnackLimit_F;
		}

		static void n_SetSnackLimit_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SnackLimit = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getSnackLimit;
		static IntPtr id_setSnackLimit_F;
		/// <summary>
		/// Float property over getSnackLimit ('()F') and setSnackLimit ('(F)V').
		/// </summary>
		public virtual unsafe float SnackLimit {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getSnackLimit' and count(parameter)=0]"
			[Register ("getSnackLimit", "()F", "GetGetSnackLimitHandler")]
			get {
				if (id_getSnackLimit == IntPtr.Zero)
					id_getSnackLimit = JNIEnv.GetMethodID (class_ref, "getSnackLimit", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getSnackLimit);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSnackLimit", "()F"));
				} finally {
				}
			}
			[Register ("setSnackLimit", "(F)V", "GetSetSnackLimit_FHandler")]
			set { CallVoid (ref id_setSnackLimit_F, "setSnackLimit", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getStartDay and setStartDay.
		/// </summary>
		static Delegate cb_getStartDay;
		static Delegate cb_setStartDay_B;
		#pragma warning disable 0169
		static Delegate GetGetStartDayHandler ()
		{
			if (cb_getStartDay == null)
				cb_getStartDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetStartDay);
			return cb_getStartDay;
		}

		/// <summary>
		/// Bridge returning the virtual StartDay as a Java byte.
		/// </summary>
		static sbyte n_GetStartDay (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartDay;
		}

		static Delegate GetSetStartDay_BHandler ()
		{
			if (cb_setStartDay_B == null)
				cb_setStartDay_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetStartDay_B);
			return cb_setStartDay_B;
		}

		static void n_SetStartDay_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartDay = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getStartDay;
		static IntPtr id_setStartDay_B;
		/// <summary>
		/// A Java byte is signed, so it maps to sbyte with a range of -128 to 127. A stored bit
		/// pattern of 200 comes back as -56, and StartDay &amp; 0xFF recovers 200.
		/// </summary>
		public virtual unsafe sbyte StartDay {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getStartDay' and count(parameter)=0]"
			[Register ("getStartDay", "()B", "GetGetStartDayHandler")]
			get {
				if (id_getStartDay == IntPtr.Zero)
					id_getStartDay = JNIEnv.GetMethodID (class_ref, "getStartDay", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getStartDay);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStartDay", "()B"));
				} finally {
				}
			}
			[Register ("setStartDay", "(B)V", "GetSetStartDay_BHandler")]
			set { CallVoid (ref id_setStartDay_B, "setStartDay", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getStartHours and setStartHours.
		/// </summary>
		static Delegate cb_getStartHours;
		static Delegate cb_setStartHours_B;
		#pragma warning disable 0169
		static Delegate GetGetStartHoursHandler ()
		{
			if (cb_getStartHours == null)
				cb_getStartHours = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetStartHours);
			return cb_getStartHours;
		}

		/// <summary>
		/// Bridge returning the virtual StartHours as a Java byte.
		/// </summary>
		static sbyte n_GetStartHours (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartHours;
		}

		static Delegate GetSetStartHours_BHandler ()
		{
			if (cb_setStartHours_B == null)
				cb_setStartHours_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetStartHours_B);
			return cb_setStartHours_B;
		}

		static void n_SetStartHours_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartHours = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getStartHours;
		static IntPtr id_setStartHours_B;
		/// <summary>
		/// Signed byte property over getStartHours ('()B') and setStartHours ('(B)V'). It has the
		/// same sbyte range as StartDay.
		/// </summary>
		public virtual unsafe sbyte StartHours {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getStartHours' and count(parameter)=0]"
			[Register ("getStartHours", "()B", "GetGetStartHoursHandler")]
			get {
				if (id_getStartHours == IntPtr.Zero)
					id_getStartHours = JNIEnv.GetMethodID (class_ref, "getStartHours", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getStartHours);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStartHours", "()B"));
				} finally {
				}
			}
			[Register ("setStartHours", "(B)V", "GetSetStartHours_BHandler")]
			set { CallVoid (ref id_setStartHours_B, "setStartHours", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getStartMinutes and setStartMinutes.
		/// </summary>
		static Delegate cb_getStartMinutes;
		static Delegate cb_setStartMinutes_B;
		#pragma warning disable 0169
		static Delegate GetGetStartMinutesHandler ()
		{
			if (cb_getStartMinutes == null)
				cb_getStartMinutes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetStartMinutes);
			return cb_getStartMinutes;
		}

		/// <summary>
		/// Bridge returning the virtual StartMinutes to Java.
		/// </summary>
		static sbyte n_GetStartMinutes (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartMinutes;
		}

		static Delegate GetSetStartMinutes_BHandler ()
		{
			if (cb_setStartMinutes_B == null)
				cb_setStartMinutes_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetStartMinutes_B);
			return cb_setStartMinutes_B;
		}

		static void n_SetStartMinutes_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartMinutes = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getStartMinutes;
		static IntPtr id_setStartMinutes_B;
		/// <summary>
		/// Signed byte property over getStartMinutes and setStartMinutes. The wrapper does not
		/// check the value against a clock range.
		/// </summary>
		public virtual unsafe sbyte StartMinutes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getStartMinutes' and count(parameter)=0]"
			[Register ("getStartMinutes", "()B", "GetGetStartMinutesHandler")]
			get {
				if (id_getStartMinutes == IntPtr.Zero)
					id_getStartMinutes = JNIEnv.GetMethodID (class_ref, "getStartMinutes", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getStartMinutes);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStartMinutes", "()B"));
				} finally {
				}
			}
			[Register ("setStartMinutes", "(B)V", "GetSetStartMinutes_BHandler")]
			set { CallVoid (ref id_setStartMinutes_B, "setStartMinutes", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getStartMonth and setStartMonth.
		/// </summary>
		static Delegate cb_getStartMonth;
		static Delegate cb_setStartMonth_B;
		#pragma warning disable 0169
		static Delegate GetGetStartMonthHandler ()
		{
			if (cb_getStartMonth == null)
				cb_getStartMonth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetStartMonth);
			return cb_getStartMonth;
		}

		/// <summary>
		/// Bridge returning the virtual StartMonth to Java.
		/// </summary>
		static sbyte n_GetStartMonth (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartMonth;
		}

		static Delegate GetSetStartMonth_BHandler ()
		{
			if (cb_setStartMonth_B == null)
				cb_setStartMonth_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetStartMonth_B);
			return cb_setStartMonth_B;
		}

		static void n_SetStartMonth_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartMonth = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getStartMonth;
		static IntPtr id_setStartMonth_B;
		/// <summary>
		/// Signed byte property over getStartMonth and setStartMonth. Any sbyte is passed through
		/// without validation.
		/// </summary>
		public virtual unsafe sbyte StartMonth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getStartMonth' and count(parameter)=0]"
			[Register ("getStartMonth", "()B", "GetGetStartMonthHandler")]
			get {
				if (id_getStartMonth == IntPtr.Zero)
					id_getStartMonth = JNIEnv.GetMethodID (class_ref, "getStartMonth", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getStartMonth);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStartMonth", "()B"));
				} finally {
				}
			}
			[Register ("setStartMonth", "(B)V", "GetSetStartMonth_BHandler")]
			set { CallVoid (ref id_setStartMonth_B, "setStartMonth", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getStartYear and setStartYear.
		/// </summary>
		static Delegate cb_getStartYear;
		static Delegate cb_setStartYear_B;
		#pragma warning disable 0169
		static Delegate GetGetStartYearHandler ()
		{
			if (cb_getStartYear == null)
				cb_getStartYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetStartYear);
			return cb_getStartYear;
		}

		/// <summary>
		/// Bridge returning the virtual StartYear to Java.
		/// </summary>
		static sbyte n_GetStartYear (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.StartYear;
		}

		static Delegate GetSetStartYear_BHandler ()
		{
			if (cb_setStartYear_B == null)
				cb_setStartYear_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetStartYear_B);
			return cb_setStartYear_B;
		}

		static void n_SetStartYear_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.StartYear = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getStartYear;
		static IntPtr id_setStartYear_B;
		/// <summary>
		/// Signed byte property over getStartYear ('()B') and setStartYear ('(B)V'). It returns the
		/// raw byte as Java holds it, with no offset added in this wrapper.
		/// </summary>
		public virtual unsafe sbyte StartYear {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getStartYear' and count(parameter)=0]"
			[Register ("getStartYear", "()B", "GetGetStartYearHandler")]
			get {
				if (id_getStartYear == IntPtr.Zero)
					id_getStartYear = JNIEnv.GetMethodID (class_ref, "getStartYear", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getStartYear);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getStartYear", "()B"));
				} finally {
				}
			}
			[Register ("setStartYear", "(B)V", "GetSetStartYear_BHandler")]
			set { CallVoid (ref id_setStartYear_B, "setStartYear", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getTestFlags and setTestFlags.
		/// </summary>
		static Delegate cb_getTestFlags;
		static Delegate cb_setTestFlags_B;
		#pragma warning disable 0169
		static Delegate GetGetTestFlagsHandler ()
		{
			if (cb_getTestFlags == null)
				cb_getTestFlags = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, sbyte>) n_GetTestFlags);
			return cb_getTestFlags;
		}

		/// <summary>
		/// Bridge returning the virtual TestFlags bit set to Java.
		/// </summary>
		static sbyte n_GetTestFlags (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TestFlags;
		}

		static Delegate GetSetTestFlags_BHandler ()
		{
			if (cb_setTestFlags_B == null)
				cb_setTestFlags_B = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, sbyte>) n_SetTestFlags_B);
			return cb_setTestFlags_B;
		}

		static void n_SetTestFlags_B (IntPtr jnienv, IntPtr native__this, sbyte p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TestFlags = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getTestFlags;
		static IntPtr id_setTestFlags_B;
		/// <summary>
		/// Signed byte bit set, read with the TestFlag masks. OR-ing two sbyte masks gives an int
		/// in C#, so a combined value needs a cast: TestFlags = (sbyte)(TestFlagHypoRange |
		/// TestFlagMetersRangeHi) stores 34.
		/// </summary>
		public virtual unsafe sbyte TestFlags {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getTestFlags' and count(parameter)=0]"
			[Register ("getTestFlags", "()B", "GetGetTestFlagsHandler")]
			get {
				if (id_getTestFlags == IntPtr.Zero)
					id_getTestFlags = JNIEnv.GetMethodID (class_ref, "getTestFlags", "()B");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallByteMethod  (Handle, id_getTestFlags);
					else
						return JNIEnv.CallNonvirtualByteMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTestFlags", "()B"));
				} finally {
				}
			}
			[Register ("setTestFlags", "(B)V", "GetSetTestFlags_BHandler")]
			set { CallVoid (ref id_setTestFlags_B, "setTestFlags", "(B)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getUserSelectedCorrectionBolus and
		/// setUserSelectedCorrectionBolus.
		/// </summary>
		static Delegate cb_getUserSelectedCorrectionBolus;
		static Delegate cb_setUserSelectedCorrectionBolus_F;
		#pragma warning disable 0169
		static Delegate GetGetUserSelectedCorrectionBolusHandler ()
		{
			if (cb_getUserSelectedCorrectionBolus == null)
				cb_getUserSelectedCorrectionBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetUserSelectedCorrectionBolus);
			return cb_getUserSelectedCorrectionBolus;
		}

		/// <summary>
		/// Bridge for Java calls to getUserSelectedCorrectionBolus.
		/// </summary>
		static float n_GetUserSelectedCorrectionBolus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UserSelectedCorrectionBolus;
		}

		static Delegate GetSetUserSelectedCorrectionBolus_FHandler ()
		{
			if (cb_setUserSelectedCorrectionBolus_F == null)
				cb_setUserSelectedCorrectionBolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetUserSelectedCorrectionBolus_F);
			return cb_setUserSelectedCorrectionBolus_F;
		}

		static void n_SetUserSelectedCorrectionBolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UserSelectedCorrectionBolus = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getUserSelectedCorrectionBolus;
		static IntPtr id_setUserSelectedCorrectionBolus_F;
		/// <summary>
		/// Float property over getUserSelectedCorrectionBolus and setUserSelectedCorrectionBolus.
		/// It is a separate Java value from ConfirmedCorrectionBolus, and the wrapper does not copy
		/// one into the other.
		/// </summary>
		public virtual unsafe float UserSelectedCorrectionBolus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getUserSelectedCorrectionBolus' and count(parameter)=0]"
			[Register ("getUserSelectedCorrectionBolus", "()F", "GetGetUserSelectedCorrectionBolusHandler")]
			get {
				if (id_getUserSelectedCorrectionBolus == IntPtr.Zero)
					id_getUserSelectedCorrectionBolus = JNIEnv.GetMethodID (class_ref, "getUserSelectedCorrectionBolus", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getUserSelectedCorrectionBolus);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUserSelectedCorrectionBolus", "()F"));
				} finally {
				}
			}
			[Register ("setUserSelectedCorrectionBolus", "(F)V", "GetSetUserSelectedCorrectionBolus_FHandler")]
			set { CallVoid (ref id_setUserSelectedCorrectionBolus_F, "setUserSelectedCorrectionBolus", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate caches for getUserSelectedMealBolus and setUserSelectedMealBolus.
		/// </summary>
		static Delegate cb_getUserSelectedMealBolus;
		static Delegate cb_setUserSelectedMealBolus_F;
		#pragma warning disable 0169
		static Delegate GetGetUserSelectedMealBolusHandler ()
		{
			if (cb_getUserSelectedMealBolus == null)
				cb_getUserSelectedMealBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetUserSelectedMealBolus);
			return cb_getUserSelectedMealBolus;
		}

		/// <summary>
		/// Bridge for Java calls to getUserSelectedMealBolus.
		/// </summary>
		static float n_GetUserSelectedMealBolus (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UserSelectedMealBolus;
		}

		static Delegate GetSetUserSelectedMealBolus_FHandler ()
		{
			if (cb_setUserSelectedMealBolus_F == null)
				cb_setUserSelectedMealBolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetUserSelectedMealBolus_F);
			return cb_setUserSelectedMealBolus_F;
		}

		static void n_SetUserSelectedMealBolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.UserSelectedMealBolus = p0;
		}
		#pragma warning restore 0169

		static IntPtr id_getUserSelectedMealBolus;
		static IntPtr id_setUserSelectedMealBolus_F;
		/// <summary>
		/// Float property over getUserSelectedMealBolus ('()F') and setUserSelectedMealBolus
		/// ('(F)V'), kept apart from ConfirmedMealBolus.
		/// </summary>
		public virtual unsafe float UserSelectedMealBolus {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_Or_HistoryRec_IN']/method[@name='getUserSelectedMealBolus' and count(parameter)=0]"
			[Register ("getUserSelectedMealBolus", "()F", "GetGetUserSelectedMealBolusHandler")]
			get {
				if (id_getUserSelectedMealBolus == IntPtr.Zero)
					id_getUserSelectedMealBolus = JNIEnv.GetMethodID (class_ref, "getUserSelectedMealBolus", "()F");
				try {
					if (GetType () == ThresholdType)
						return JNIEnv.CallFloatMethod  (Handle, id_getUserSelectedMealBolus);
					else
						return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUserSelectedMealBolus", "()F"));
				} finally {
				}
			}
			[Register ("setUserSelectedMealBolus", "(F)V", "GetSetUserSelectedMealBolus_FHandler")]
			set { CallVoid (ref id_setUserSelectedMealBolus_F, "setUserSelectedMealBolus", "(F)V", new JValue (value)); }
		}

		/// <summary>
		/// Callback delegate cache for buildByteArray.
		/// </summary>
		static Delegate cb_buildByteArray;
		#pragma warning disable 0169
		static Delegate GetBuildByteArrayHandler ()
		{
			if (cb_buildByteArray == null)
				cb_buildByteArray = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_BuildByteArray);
			return cb_buildByteArray;
		}

		/// <summary>
		/// Bridge for Java calls to buildByteArray. It runs the virtual managed method and must
		/// hand Java a Java array handle, not a managed array.
		/// </summary>
		static IntPtr n_BuildByteArray (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewArray builds a Java byte array from the managed result and returns its handle,
			// which becomes buildByteArray's return value on the Java side.
			return JNIEnv.NewArray (__this.BuildByteArray ());
		}
		#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for buildByteArray.
		/// </summary>
		static IntPtr id_buildByteArray;
		/// <summary>
		/// Calls Java buildByteArray ('()[B') and converts the returned Java byte[] into a managed
		/// byte[].
		/// </summary>
		[Register ("buildByteArray", "()[B", "GetBuildByteArrayHandler")]
		public virtual unsafe byte[] BuildByteArray ()
		{
			if (id_buildByteArray == IntPtr.Zero)
				id_buildByteArray = JNIEnv.GetMethodID (class_ref, "buildByteArray", "()[B");
			try {
				// Both branches pass TransferLocalRef, so GetArray takes over the local reference
				// returned by the call and releases it after reading the elements.
				if (GetType () == ThresholdType)
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_buildByteArray), JniHandleOwnership.TransferLocalRef, typeof (byte));
				else
					return (byte[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "buildByteArray", "()[B")), JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
			}
		}

		/// <summary>
		/// Static slots for the compareTo bridge: the cached callback delegate and a method-ID
		/// slot, both named after the JNI parameter type.
		/// </summary>
		static Delegate cb_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		static IntPtr id_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		#pragma warning disable 0169
		static Delegate GetCompareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler ()
		{
			if (cb_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == null)
				cb_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_CompareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_);
			return cb_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		}

		/// <summary>
		/// Entry point for Java compareTo with another instance of this class. It maps both handles
		/// to managed wrappers and returns the typed CompareTo result.
		/// </summary>
		static int n_CompareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument uses the GetObject overload without jnienv. DoNotTransfer again leaves
			// the reference with the JNI caller.
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The int result goes back to Java unchanged: negative, zero or positive as the
			// managed CompareTo decides.
			int __ret = __this.CompareTo (p0);
			return __ret;
		}
		#pragma warning restore 0169

		/// <summary>
		/// Callback delegate cache for getbGLowerTarget.
		/// </summary>
		static Delegate cb_getbGLowerTarget;
		#pragma warning disable 0169
		static Delegate GetGetbGLowerTargetHandler ()
		{
			if (cb_getbGLowerTarget == null)
				cb_getbGLowerTarget = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetbGLowerTarget);
			return cb_getbGLowerTarget;
		}

		/// <summary>
		/// Bridge returning the virtual GetbGLowerTarget result to Java.
		/// </summary>
		static float n_GetbGLowerTarget (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetbGLowerTarget ();
		}
		#pragma warning restore 0169

		static IntPtr id_getbGLowerTarget;
		/// <summary>
		/// Calls Java getbGLowerTarget ('()F'). Unlike the protected BGLowerTarget, it goes through
		/// a method, so Java overrides and managed overrides apply.
		/// </summary>
		[Register ("getbGLowerTarget", "()F", "GetGetbGLowerTargetHandler")]
		public virtual unsafe float GetbGLowerTarget ()
		{
			if (id_getbGLowerTarget == IntPtr.Zero)
				id_getbGLowerTarget = JNIEnv.GetMethodID (class_ref, "getbGLowerTarget", "()F");
			try {
				// The exact type uses the cached ID. A subclass makes a nonvirtual call so its
				// base call reaches this Java method.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getbGLowerTarget);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getbGLowerTarget", "()F"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate cache for getbGUpperTarget.
		/// </summary>
		static Delegate cb_getbGUpperTarget;
		#pragma warning disable 0169
		static Delegate GetGetbGUpperTargetHandler ()
		{
			if (cb_getbGUpperTarget == null)
				cb_getbGUpperTarget = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetbGUpperTarget);
			return cb_getbGUpperTarget;
		}

		/// <summary>
		/// Bridge returning the virtual GetbGUpperTarget result to Java.
		/// </summary>
		static float n_GetbGUpperTarget (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.GetbGUpperTarget ();
		}
		#pragma warning restore 0169

		static IntPtr id_getbGUpperTarget;
		/// <summary>
		/// Calls Java getbGUpperTarget ('()F'), the method-based partner of the BGUpperTarget field
		/// property.
		/// </summary>
		[Register ("getbGUpperTarget", "()F", "GetGetbGUpperTargetHandler")]
		public virtual unsafe float GetbGUpperTarget ()
		{
			if (id_getbGUpperTarget == IntPtr.Zero)
				id_getbGUpperTarget = JNIEnv.GetMethodID (class_ref, "getbGUpperTarget", "()F");
			try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getbGUpperTarget);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getbGUpperTarget", "()F"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate cache for init.
		/// </summary>
		static Delegate cb_init;
		#pragma warning disable 0169
		static Delegate GetInitHandler ()
		{
			if (cb_init == null)
				cb_init = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Init);
			return cb_init;
		}

		/// <summary>
		/// Bridge for Java calls to init. It runs the virtual managed Init, so an override can
		/// extend it.
		/// </summary>
		static void n_Init (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Init ();
		}
		#pragma warning restore 0169

		static IntPtr id_init;
		/// <summary>
		/// Calls Java init ('()V'). What it resets lives on the Java side, and this wrapper only
		/// forwards the call.
		/// </summary>
		[Register ("init", "()V", "GetInitHandler")]
		public virtual unsafe void Init ()
		{
			if (id_init == IntPtr.Zero)
				id_init = JNIEnv.GetMethodID (class_ref, "init", "()V");
			try {
				// Same dispatch choice as the getters, but with a void call, so nothing is
				// returned or converted.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_init);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Static slots for the readExternal bridge: the callback delegate and a method-ID slot.
		/// </summary>
		static Delegate cb_readExternal_Ljava_io_ObjectInput_;
		static IntPtr id_readExternal_Ljava_io_ObjectInput_;
		#pragma warning disable 0169
		static Delegate GetReadExternal_Ljava_io_ObjectInput_Handler ()
		{
			if (cb_readExternal_Ljava_io_ObjectInput_ == null)
				cb_readExternal_Ljava_io_ObjectInput_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ReadExternal_Ljava_io_ObjectInput_);
			return cb_readExternal_Ljava_io_ObjectInput_;
		}

		/// <summary>
		/// Entry point for Java deserialization. Externalizable calls readExternal on a new
		/// instance to restore its state from the stream.
		/// </summary>
		static void n_ReadExternal_Ljava_io_ObjectInput_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The stream arrives as a raw handle and is wrapped as the IObjectInput interface, so
			// managed code reads it through the Java API.
			global::Java.IO.IObjectInput p0 = global::Java.Lang.Object.GetObject<global::Java.IO.IObjectInput> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Externalizable contract requires reading values in the same order and types that
			// WriteExternal wrote them. Otherwise every later read is misaligned.
			__this.ReadExternal (p0);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static slots for the setbGLowerTarget bridge: the callback delegate and a method-ID
		/// slot.
		/// </summary>
		static Delegate cb_setbGLowerTarget_F;
		static IntPtr id_setbGLowerTarget_F;
		#pragma warning disable 0169
		static Delegate GetSetbGLowerTarget_FHandler ()
		{
			if (cb_setbGLowerTarget_F == null)
				cb_setbGLowerTarget_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetbGLowerTarget_F);
			return cb_setbGLowerTarget_F;
		}

		/// <summary>
		/// Java-to-managed bridge for setbGLowerTarget. The float argument reaches the virtual
		/// managed SetbGLowerTarget.
		/// </summary>
		static void n_SetbGLowerTarget_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Because this goes through the managed method and not the BGLowerTarget field
			// property, overrides of SetbGLowerTarget run here.
			__this.SetbGLowerTarget (p0);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static slots for the setbGUpperTarget bridge: the callback delegate and a method-ID
		/// slot.
		/// </summary>
		static Delegate cb_setbGUpperTarget_F;
		static IntPtr id_setbGUpperTarget_F;
		#pragma warning disable 0169
		static Delegate GetSetbGUpperTarget_FHandler ()
		{
			if (cb_setbGUpperTarget_F == null)
				cb_setbGUpperTarget_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetbGUpperTarget_F);
			return cb_setbGUpperTarget_F;
		}

		/// <summary>
		/// Java-to-managed bridge for setbGUpperTarget, forwarding the float to the virtual managed
		/// SetbGUpperTarget.
		/// </summary>
		static void n_SetbGUpperTarget_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetbGUpperTarget (p0);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Static slots for the writeExternal bridge: the callback delegate and a method-ID slot.
		/// </summary>
		static Delegate cb_writeExternal_Ljava_io_ObjectOutput_;
		static IntPtr id_writeExternal_Ljava_io_ObjectOutput_;
		#pragma warning disable 0169
		static Delegate GetWriteExternal_Ljava_io_ObjectOutput_Handler ()
		{
			if (cb_writeExternal_Ljava_io_ObjectOutput_ == null)
				cb_writeExternal_Ljava_io_ObjectOutput_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_WriteExternal_Ljava_io_ObjectOutput_);
			return cb_writeExternal_Ljava_io_ObjectOutput_;
		}

		/// <summary>
		/// Entry point for Java serialization. Externalizable calls writeExternal to save this
		/// object's state to the stream.
		/// </summary>
		static void n_WriteExternal_Ljava_io_ObjectOutput_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The output stream handle is wrapped as IObjectOutput without taking ownership, since
			// the serializer still owns it.
			global::Java.IO.IObjectOutput p0 = global::Java.Lang.Object.GetObject<global::Java.IO.IObjectOutput> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The values written here are exactly what ReadExternal must read back, in the same
			// order, so a change to one needs the matching change to the other.
			__this.WriteExternal (p0);
		}
		#pragma warning restore 0169
	}
}
