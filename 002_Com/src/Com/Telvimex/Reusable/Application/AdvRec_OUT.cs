/*
 * Wraps a Java object of the class named in the Register attribute, so managed code can read its
 * float and short values and Java code can call back into managed overrides. Each public getter
 * looks up a JNI method id once, caches it in a static field and calls the Java method on the
 * object in Handle. The protected field properties do the same with field ids but read and write
 * Java fields directly. In the other direction, each static Get...Handler builds and caches a
 * delegate around an n_ method; that method maps the Java this reference to its managed peer and
 * invokes the managed member. Every member resolves its ids through class_ref, and needs Handle to
 * be set by one of the two constructors first.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	[Register("com/telvimex/reusable/application/AdvRec_OUT", DoNotGenerateAcw=true)]
	public partial class AdvRec_OUT : global::Java.Lang.Object, global::Java.IO.IExternalizable
	{
        /// <summary>
        /// The RECORD_CONTENTS values are ten distinct single bits, 1 through 512, so any set of
        /// them can be combined with OR and tested with AND without clashing. For example, 8 | 16
        /// gives 24; then 24 &amp; 16 is 16, which is nonzero, while 24 &amp; 32 is 0. Each
        /// Register attribute binds the constant to the Java static field of that name.
        /// </summary>
        [Register("RECORD_CONTENTS_CARB_SUGGESTION")]
		public const short RecordContentsCarbSuggestion = 8;

        [Register("RECORD_CONTENTS_CORRECTION_DELTA_BG")]
		public const short RecordContentsCorrectionDeltaBg = 64;

        [Register("RECORD_CONTENTS_CORRECTION_MEAL_INCREASE")]
		public const short RecordContentsCorrectionMealIncrease = 32;

        /// <summary>
        /// Declared out of numeric order: 128 sits between 32 and 256. Check the values, not the
        /// position, before picking a bit for a new flag.
        /// </summary>
        [Register("RECORD_CONTENTS_CURRENTLY_ALLOWED_BG")]
		public const short RecordContentsCurrentlyAllowedBg = 128;

        [Register("RECORD_CONTENTS_CURRENT_DELTA_BG")]
		public const short RecordContentsCurrentDeltaBg = 256;

        [Register("RECORD_CONTENTS_CURRENT_TARGET")]
		public const short RecordContentsCurrentTarget = 16;

        /// <summary>
        /// 512 is the highest bit in use, so all ten flags fit in the low ten bits of a short, well
        /// under its 32767 limit.
        /// </summary>
        [Register("RECORD_CONTENTS_MAX_ALLOWED_BG")]
		public const short RecordContentsMaxAllowedBg = 512;

        /// <summary>
        /// The lowest bit, value 1.
        /// </summary>
        [Register("RECORD_CONTENTS_RECOMMENDED_CORRECTION_BOLUS")]
		public const short RecordContentsRecommendedCorrectionBolus = 1;

        [Register("RECORD_CONTENTS_RECOMMENDED_MEAL_BOLUS")]
		public const short RecordContentsRecommendedMealBolus = 2;

        [Register("RECORD_CONTENTS_RECOMMENDED_TOTAL_BOLUS")]
		public const short RecordContentsRecommendedTotalBolus = 4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/field[@name='correction_delta_bG']"
		[Register ("correction_delta_bG")]
		protected float CorrectionDeltaBG {
			// The field id is looked up on first access and kept in a static. A JNI field id
			// belongs to the class, so one lookup serves every instance. The signature "F" names a
			// Java float field.
			get {
				if (correction_delta_bG_jfieldId == IntPtr.Zero)
					correction_delta_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "correction_delta_bG", "F");
				// Reads the float straight from the Java field and skips any Java getter, so a
				// subclass overriding getCorrectionDeltabG does not change what this property
				// returns.
				return JNIEnv.GetFloatField (Handle, correction_delta_bG_jfieldId);
			}
			// The setter repeats the lazy lookup because either accessor may be the first one
			// called.
			set {
				if (correction_delta_bG_jfieldId == IntPtr.Zero)
					correction_delta_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "correction_delta_bG", "F");
				try {
					// Writes the Java field in place. No copy of the value is kept on the managed
					// side.
					JNIEnv.SetField (Handle, correction_delta_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Zero means not looked up yet. The getter and setter above both share this slot.
		/// </summary>
		static IntPtr correction_delta_bG_jfieldId;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/field[@name='current_delta_bG']"
		[Register ("current_delta_bG")]
		protected float CurrentDeltaBG {
			// Same lazy field-id pattern as CorrectionDeltaBG, for the float field
			// current_delta_bG.
			get {
				if (current_delta_bG_jfieldId == IntPtr.Zero)
					current_delta_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "current_delta_bG", "F");
				// Reads the field directly, independent of what CurrentDeltabG's Java getter
				// returns.
				return JNIEnv.GetFloatField (Handle, current_delta_bG_jfieldId);
			}
			set {
				if (current_delta_bG_jfieldId == IntPtr.Zero)
					current_delta_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "current_delta_bG", "F");
				try {
					// Stores into the Java object. The next read through this property or through
					// Java sees the new value.
					JNIEnv.SetField (Handle, current_delta_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field id for current_delta_bG, shared by both accessors.
		/// </summary>
		static IntPtr current_delta_bG_jfieldId;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/field[@name='currently_allowed_bG']"
		[Register ("currently_allowed_bG")]
		protected float CurrentlyAllowedBG {
			// Same pattern for the float field currently_allowed_bG.
			get {
				if (currently_allowed_bG_jfieldId == IntPtr.Zero)
					currently_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "currently_allowed_bG", "F");
				return JNIEnv.GetFloatField (Handle, currently_allowed_bG_jfieldId);
			}
			set {
				if (currently_allowed_bG_jfieldId == IntPtr.Zero)
					currently_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "currently_allowed_bG", "F");
				try {
					// Writes currently_allowed_bG on the Java object held in Handle.
					JNIEnv.SetField (Handle, currently_allowed_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field id for currently_allowed_bG.
		/// </summary>
		static IntPtr currently_allowed_bG_jfieldId;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/field[@name='max_allowed_bG']"
		[Register ("max_allowed_bG")]
		protected float MaxAllowedBG {
			// Same pattern for the float field max_allowed_bG.
			get {
				if (max_allowed_bG_jfieldId == IntPtr.Zero)
					max_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "max_allowed_bG", "F");
				return JNIEnv.GetFloatField (Handle, max_allowed_bG_jfieldId);
			}
			set {
				if (max_allowed_bG_jfieldId == IntPtr.Zero)
					max_allowed_bG_jfieldId = JNIEnv.GetFieldID (class_ref, "max_allowed_bG", "F");
				try {
					// Writes max_allowed_bG directly, bypassing any Java setter method.
					JNIEnv.SetField (Handle, max_allowed_bG_jfieldId, value);
				} finally {
				}
			}
		}

		/// <summary>
		/// Field id for max_allowed_bG.
		/// </summary>
		static IntPtr max_allowed_bG_jfieldId;
		/// <summary>
		/// Holds the JNI class reference once FindClass has filled it in.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// java_class_handle is passed by ref, so the first lookup is stored and later
				// calls reuse it. Every id lookup in this type goes through here, so this class
				// name must match the Java class exactly, or every member fails on first use.
				return JNIEnv.FindClass ("com/telvimex/reusable/application/AdvRec_OUT", ref java_class_handle);
			}
		}

		/// <summary>
		/// Getters use this as the Java class for non-virtual calls when the instance is a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// GetType() is compared against this to tell a plain AdvRec_OUT wrapper from a subclass
		/// instance.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AdvRec_OUT); }
		}

		/// <summary>
		/// Delegate for the getCalculatedCrc callback, filled by GetGetCalculatedCrcHandler.
		/// </summary>
		static Delegate cb_getCalculatedCrc;
		/// <summary>
		/// Method id of the Java no-argument constructor. It is looked up only on the exact-type
		/// path of the public constructor.
		/// </summary>
		static IntPtr id_ctor;

		// This constructor is called when an instance of the class is being created through
		// managed code through a base class constructor call and the actual type of the type
		// being created is a derived version of this class.
	
		protected AdvRec_OUT (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/constructor[@name='AdvRec_OUT' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public AdvRec_OUT () : 
				base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already backs this peer, for example when Java
			// created the object first. Construction stops here so a second Java object is not
			// made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java object of its own registered Java class, so that
				// Java calls reach its overrides. StartCreateInstance with the managed type and
				// "()V" creates that instance.
				if (GetType () != typeof (AdvRec_OUT)) {
					// TransferLocalRef hands the new local reference to SetHandle, which then owns
					// it.
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					// Runs the no-argument Java constructor only after Handle is set, so the Java
					// constructor works on an object already tied to this peer.
					JNIEnv.FinishCreateInstance (Handle, "()V");
				} else {
					// For AdvRec_OUT itself, the cached <init> id of this exact Java class is
					// used.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
					// Same two-step order as the subclass path: allocate, set Handle, then
					// construct.
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				}
			} finally {
			}
		}

		/// <summary>
		/// Delegate for the getCorrectionDeltabG callback.
		/// </summary>
		static Delegate cb_getCorrectionDeltabG;
		static IntPtr id_ctor_Lcom_telvimex_reusable_application_AdvRec_OUT_;

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCorrectionDeltabG' and count(parameter)=0]"
		public virtual unsafe float CorrectionDeltabG {
			// The third Register argument names the static method that supplies the callback
			// delegate. The runtime uses it when it registers native methods for a Java wrapper of
			// a managed subclass.
			[Register ("getCorrectionDeltabG", "()F", "GetGetCorrectionDeltabGHandler")]
			get {
				// Cached once per process, and always looked up against class_ref rather than the
				// subclass's Java class.
				if (id_getCorrectionDeltabG == IntPtr.Zero)
					id_getCorrectionDeltabG = JNIEnv.GetMethodID (class_ref, "getCorrectionDeltabG", "()F");
				try {
				// For the exact type, an ordinary virtual call is made, so Java overrides are
				// honoured. For a managed subclass, the call goes non-virtually to this class's
				// Java body. A virtual call would reach the subclass's Java wrapper, which
				// forwards to the managed override; if that override called base, it would loop.
				// On this branch the id is looked up on every call instead of cached.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCorrectionDeltabG);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCorrectionDeltabG", "()F"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the getCorrectionMealIncrease callback.
		/// </summary>
		static Delegate cb_getCorrectionMealIncrease;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCorrectionMealIncrease' and count(parameter)=0]"
		public virtual unsafe float CorrectionMealIncrease {
			// Calls the Java getter getCorrectionMealIncrease with the same id caching and
			// exact-type dispatch rule as CorrectionDeltabG.
			[Register ("getCorrectionMealIncrease", "()F", "GetGetCorrectionMealIncreaseHandler")]
			get {
				if (id_getCorrectionMealIncrease == IntPtr.Zero)
					id_getCorrectionMealIncrease = JNIEnv.GetMethodID (class_ref, "getCorrectionMealIncrease", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCorrectionMealIncrease);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCorrectionMealIncrease", "()F"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegates for the Crc getter and setter callbacks.
		/// </summary>
		static Delegate cb_getCrc;
		static Delegate cb_setCrc_S;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCrc' and count(parameter)=0]"
		public virtual unsafe short Crc {
			// The "()S" signature returns a Java short, which is 16-bit signed. A stored 0xFFFF
			// therefore reads back as -1, and anything above 32767 comes back negative.
			[Register ("getCrc", "()S", "GetGetCrcHandler")]
			get {
				if (id_getCrc == IntPtr.Zero)
					id_getCrc = JNIEnv.GetMethodID (class_ref, "getCrc", "()S");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallShortMethod  (Handle, id_getCrc);
				else
					return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCrc", "()S"));
				} finally {
				}
			}
			// Unlike the getter, the setter passes its static id slot, name and signature to
			// CallVoid instead of looking up the id inline. The short is wrapped in a JValue, the
			// argument type JNI calls use.
			[Register ("setCrc", "(S)V", "GetSetCrc_SHandler")]
			set { CallVoid (ref id_setCrc_S, "setCrc", "(S)V", new JValue (value)); }
		}

		/// <summary>
		/// Delegate for the getCurrentDeltabG callback.
		/// </summary>
		static Delegate cb_getCurrentDeltabG;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCurrentDeltabG' and count(parameter)=0]"
		public virtual unsafe float CurrentDeltabG {
			// Calls the Java getter method, unlike the protected CurrentDeltaBG, which reads the
			// field. The two can differ when a subclass overrides getCurrentDeltabG.
			[Register ("getCurrentDeltabG", "()F", "GetGetCurrentDeltabGHandler")]
			get {
				if (id_getCurrentDeltabG == IntPtr.Zero)
					id_getCurrentDeltabG = JNIEnv.GetMethodID (class_ref, "getCurrentDeltabG", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCurrentDeltabG);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCurrentDeltabG", "()F"));
				} finally {
				}
			}
		}

		static Delegate cb_getCurrentTarget;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCurrentTarget' and count(parameter)=0]"
		public virtual unsafe float CurrentTarget {
			// Float getter for getCurrentTarget; it uses the same id caching and dispatch as the
			// other getters.
			[Register ("getCurrentTarget", "()F", "GetGetCurrentTargetHandler")]
			get {
				if (id_getCurrentTarget == IntPtr.Zero)
					id_getCurrentTarget = JNIEnv.GetMethodID (class_ref, "getCurrentTarget", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCurrentTarget);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCurrentTarget", "()F"));
				} finally {
				}
			}
		}

		static Delegate cb_getCurrentlyAllowedbG;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCurrentlyAllowedbG' and count(parameter)=0]"
		public virtual unsafe float CurrentlyAllowedbG {
			// Method-based counterpart of the protected CurrentlyAllowedBG field property.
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
		}

		static Delegate cb_getMaxAllowedbG;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getMaxAllowedbG' and count(parameter)=0]"
		public virtual unsafe float MaxAllowedbG {
			// Method-based counterpart of the protected MaxAllowedBG field property.
			[Register ("getMaxAllowedbG", "()F", "GetGetMaxAllowedbGHandler")]
			get {
				if (id_getMaxAllowedbG == IntPtr.Zero)
					id_getMaxAllowedbG = JNIEnv.GetMethodID (class_ref, "getMaxAllowedbG", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getMaxAllowedbG);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxAllowedbG", "()F"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the getRecommendedCorrectionBolus callback.
		/// </summary>
		static Delegate cb_getRecommendedCorrectionBolus;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getRecommendedCorrectionBolus' and count(parameter)=0]"
		public virtual unsafe float RecommendedCorrectionBolus {
			// Float getter for getRecommendedCorrectionBolus; it has no matching protected field
			// property.
			[Register ("getRecommendedCorrectionBolus", "()F", "GetGetRecommendedCorrectionBolusHandler")]
			get {
				if (id_getRecommendedCorrectionBolus == IntPtr.Zero)
					id_getRecommendedCorrectionBolus = JNIEnv.GetMethodID (class_ref, "getRecommendedCorrectionBolus", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getRecommendedCorrectionBolus);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecommendedCorrectionBolus", "()F"));
				} finally {
				}
			}
		}

		static Delegate cb_getRecommendedMealBolus;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getRecommendedMealBolus' and count(parameter)=0]"
		public virtual unsafe float RecommendedMealBolus {
			// Float getter for getRecommendedMealBolus; same dispatch rule.
			[Register ("getRecommendedMealBolus", "()F", "GetGetRecommendedMealBolusHandler")]
			get {
				if (id_getRecommendedMealBolus == IntPtr.Zero)
					id_getRecommendedMealBolus = JNIEnv.GetMethodID (class_ref, "getRecommendedMealBolus", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getRecommendedMealBolus);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecommendedMealBolus", "()F"));
				} finally {
				}
			}
		}

		static Delegate cb_getRecommendedTotalBolus;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getRecommendedTotalBolus' and count(parameter)=0]"
		public virtual unsafe float RecommendedTotalBolus {
			// Float getter for getRecommendedTotalBolus; same dispatch rule.
			[Register ("getRecommendedTotalBolus", "()F", "GetGetRecommendedTotalBolusHandler")]
			get {
				if (id_getRecommendedTotalBolus == IntPtr.Zero)
					id_getRecommendedTotalBolus = JNIEnv.GetMethodID (class_ref, "getRecommendedTotalBolus", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getRecommendedTotalBolus);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecommendedTotalBolus", "()F"));
				} finally {
				}
			}
		}

		static Delegate cb_getRecordContents;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getRecordContents' and count(parameter)=0]"
		public virtual unsafe short RecordContents {
			// Returns a short, the same type as the RECORD_CONTENTS constants. C# widens both to
			// int for &, so a flag test looks like (RecordContents & RecordContentsCurrentTarget)
			// != 0.
			[Register ("getRecordContents", "()S", "GetGetRecordContentsHandler")]
			get {
				if (id_getRecordContents == IntPtr.Zero)
					id_getRecordContents = JNIEnv.GetMethodID (class_ref, "getRecordContents", "()S");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallShortMethod  (Handle, id_getRecordContents);
				else
					return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecordContents", "()S"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate for the no-argument init callback.
		/// </summary>
		static Delegate cb_init;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='init' and count(parameter)=0]"
		[Register ("init", "()V", "GetInitHandler")]
		public virtual unsafe void Init ()
		{
			// The id is cached like the getters' ids. Init returns nothing, so its only effect is
			// on the Java object's state.
			if (id_init == IntPtr.Zero)
				id_init = JNIEnv.GetMethodID (class_ref, "init", "()V");
			try {

				// Same exact-type test as the getters, so a managed subclass overriding Init and
				// calling base reaches the Java body without looping.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_init);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Delegate slots, one per Java callback. Each is filled lazily by the matching
		/// Get...Handler below and kept in a static so the delegate stays alive.
		/// </summary>
		static Delegate cb_init_I;
		static Delegate cb_readExternal_Ljava_io_ObjectInput_;
		static Delegate cb_setCalculated_crc_S;
		static Delegate cb_setCarb_suggestion_F;
		static Delegate cb_setCorrection_delta_bG_F;
		static Delegate cb_setCorrection_meal_increase_F;
		static Delegate cb_setCurrent_delta_bG_F;
		static Delegate cb_setCurrent_target_F;
		static Delegate cb_setCurrently_allowed_bG_F;
		static Delegate cb_setMax_allowed_bG_F;
		static Delegate cb_setRecommended_correction_bolus_F;
		static Delegate cb_setRecommended_meal_bolus_F;
		static Delegate cb_setRecommended_total_bolus_F;
		static Delegate cb_setRecord_contents_S;
		static Delegate cb_writeExternal_Ljava_io_ObjectOutput_;
		static Delegate cb_getCarbSuggestion;
		/// <summary>
		/// Method id for getCalculatedCrc, zero until first use.
		/// </summary>
		static IntPtr id_getCalculatedCrc;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCalculatedCrc' and count(parameter)=0]"
		public virtual unsafe short CalculatedCrc {
			// Short getter for getCalculatedCrc, a separate Java method from getCrc. It is signed
			// 16-bit like Crc.
			[Register ("getCalculatedCrc", "()S", "GetGetCalculatedCrcHandler")]
			get {
				if (id_getCalculatedCrc == IntPtr.Zero)
					id_getCalculatedCrc = JNIEnv.GetMethodID (class_ref, "getCalculatedCrc", "()S");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallShortMethod  (Handle, id_getCalculatedCrc);
				else
					return JNIEnv.CallNonvirtualShortMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCalculatedCrc", "()S"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Method id for getCarbSuggestion.
		/// </summary>
		static IntPtr id_getCarbSuggestion;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='AdvRec_OUT']/method[@name='getCarbSuggestion' and count(parameter)=0]"
		public virtual unsafe float CarbSuggestion {
			// Float getter for getCarbSuggestion; same caching and dispatch as the other getters.
			[Register ("getCarbSuggestion", "()F", "GetGetCarbSuggestionHandler")]
			get {
				if (id_getCarbSuggestion == IntPtr.Zero)
					id_getCarbSuggestion = JNIEnv.GetMethodID (class_ref, "getCarbSuggestion", "()F");
				try {
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod  (Handle, id_getCarbSuggestion);
				else
					return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbSuggestion", "()F"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Static JNI method ids. Each stays zero until its first lookup and is then shared by all
		/// instances, because method ids belong to the class.
		/// </summary>
		static IntPtr id_getCorrectionDeltabG;
		static IntPtr id_getCorrectionMealIncrease;
		static IntPtr id_getCrc;
		static IntPtr id_setCrc_S;
		static IntPtr id_getCurrentDeltabG;
		static IntPtr id_getCurrentTarget;
		static IntPtr id_getCurrentlyAllowedbG;
		static IntPtr id_getMaxAllowedbG;
		static IntPtr id_getRecommendedCorrectionBolus;
		static IntPtr id_getRecommendedMealBolus;
		static IntPtr id_getRecommendedTotalBolus;
		static IntPtr id_getRecordContents;
		static IntPtr id_init;
		static IntPtr id_init_I;
		static IntPtr id_readExternal_Ljava_io_ObjectInput_;
		static IntPtr id_setCalculated_crc_S;
		static IntPtr id_setCarb_suggestion_F;
		static IntPtr id_setCorrection_delta_bG_F;
		static IntPtr id_setCorrection_meal_increase_F;
		static IntPtr id_setCurrent_delta_bG_F;
		static IntPtr id_setCurrent_target_F;
		static IntPtr id_setCurrently_allowed_bG_F;
		static IntPtr id_setMax_allowed_bG_F;
		static IntPtr id_setRecommended_correction_bolus_F;
		static IntPtr id_setRecommended_meal_bolus_F;
		static IntPtr id_setRecommended_total_bolus_F;
		static IntPtr id_setRecord_contents_S;
		static IntPtr id_writeExternal_Ljava_io_ObjectOutput_;
		/// <summary>
		/// The name matches the third argument in the Register attribute on CorrectionDeltabG's
		/// getter, which is how the runtime finds this factory.
		/// </summary>
		static Delegate GetGetCorrectionDeltabGHandler ()
		{
			// Created once and held in a static, so the garbage collector cannot free a delegate
			// whose function pointer Java may still call.
			if (cb_getCorrectionDeltabG == null)
				cb_getCorrectionDeltabG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCorrectionDeltabG);
			return cb_getCorrectionDeltabG;
		}

		/// <summary>
		/// Called from Java with the JNIEnv pointer and the Java this reference.
		/// </summary>
		static float n_GetCorrectionDeltabG (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the reference belongs to the caller's JNI frame. GetObject
			// finds or creates the managed peer for it.
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual managed property, so a managed override runs instead of the Java
			// body.
			return __this.CorrectionDeltabG;
		}

		/// <summary>
		/// Factory for the getCorrectionMealIncrease callback; it caches like the others.
		/// </summary>
		static Delegate GetGetCorrectionMealIncreaseHandler ()
		{
			if (cb_getCorrectionMealIncrease == null)
				cb_getCorrectionMealIncrease = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCorrectionMealIncrease);
			return cb_getCorrectionMealIncrease;
		}

		static float n_GetCorrectionMealIncrease (IntPtr jnienv, IntPtr native__this)
		{
			// Maps the Java this reference to its managed peer without taking ownership.
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed property value to Java as a float.
			return __this.CorrectionMealIncrease;
		}

		/// <summary>
		/// Factory for the getCrc callback.
		/// </summary>
		static Delegate GetGetCrcHandler ()
		{
			if (cb_getCrc == null)
				cb_getCrc = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetCrc);
			return cb_getCrc;
		}

		static short n_GetCrc (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The short goes back to Java unchanged, including negative values.
			return __this.Crc;
		}

		/// <summary>
		/// Factory for the setCrc callback, typed for a short argument.
		/// </summary>
		static Delegate GetSetCrc_SHandler ()
		{
			if (cb_setCrc_S == null)
				cb_setCrc_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetCrc_S);
			return cb_setCrc_S;
		}

		static void n_SetCrc_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigns through the virtual Crc setter, so a managed override of the setter receives
			// p0.
			__this.Crc = p0;
		}

		/// <summary>
		/// Factory for the getCurrentDeltabG callback.
		/// </summary>
		static Delegate GetGetCurrentDeltabGHandler ()
		{
			if (cb_getCurrentDeltabG == null)
				cb_getCurrentDeltabG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCurrentDeltabG);
			return cb_getCurrentDeltabG;
		}

		static float n_GetCurrentDeltabG (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the method-based CurrentDeltabG, not the protected field property.
			return __this.CurrentDeltabG;
		}

		/// <summary>
		/// Factory for the getCurrentTarget callback.
		/// </summary>
		static Delegate GetGetCurrentTargetHandler ()
		{
			if (cb_getCurrentTarget == null)
				cb_getCurrentTarget = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCurrentTarget);
			return cb_getCurrentTarget;
		}

		static float n_GetCurrentTarget (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentTarget;
		}

		/// <summary>
		/// Factory for the getCurrentlyAllowedbG callback.
		/// </summary>
		static Delegate GetGetCurrentlyAllowedbGHandler ()
		{
			if (cb_getCurrentlyAllowedbG == null)
				cb_getCurrentlyAllowedbG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCurrentlyAllowedbG);
			return cb_getCurrentlyAllowedbG;
		}

		static float n_GetCurrentlyAllowedbG (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentlyAllowedbG;
		}

		/// <summary>
		/// Factory for the getMaxAllowedbG callback.
		/// </summary>
		static Delegate GetGetMaxAllowedbGHandler ()
		{
			if (cb_getMaxAllowedbG == null)
				cb_getMaxAllowedbG = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMaxAllowedbG);
			return cb_getMaxAllowedbG;
		}

		static float n_GetMaxAllowedbG (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxAllowedbG;
		}

		/// <summary>
		/// Factory for the getRecommendedCorrectionBolus callback.
		/// </summary>
		static Delegate GetGetRecommendedCorrectionBolusHandler ()
		{
			if (cb_getRecommendedCorrectionBolus == null)
				cb_getRecommendedCorrectionBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetRecommendedCorrectionBolus);
			return cb_getRecommendedCorrectionBolus;
		}

		static float n_GetRecommendedCorrectionBolus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RecommendedCorrectionBolus;
		}

		/// <summary>
		/// Factory for the getRecommendedMealBolus callback.
		/// </summary>
		static Delegate GetGetRecommendedMealBolusHandler ()
		{
			if (cb_getRecommendedMealBolus == null)
				cb_getRecommendedMealBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetRecommendedMealBolus);
			return cb_getRecommendedMealBolus;
		}

		static float n_GetRecommendedMealBolus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RecommendedMealBolus;
		}

		/// <summary>
		/// Factory for the getRecommendedTotalBolus callback.
		/// </summary>
		static Delegate GetGetRecommendedTotalBolusHandler ()
		{
			if (cb_getRecommendedTotalBolus == null)
				cb_getRecommendedTotalBolus = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetRecommendedTotalBolus);
			return cb_getRecommendedTotalBolus;
		}

		static float n_GetRecommendedTotalBolus (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RecommendedTotalBolus;
		}

		/// <summary>
		/// Factory for the getRecordContents callback, typed to return a short.
		/// </summary>
		static Delegate GetGetRecordContentsHandler ()
		{
			if (cb_getRecordContents == null)
				cb_getRecordContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetRecordContents);
			return cb_getRecordContents;
		}

		static short n_GetRecordContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the flags short as the managed property reports it.
			return __this.RecordContents;
		}
		/// <summary>
		/// Factory for the writeExternal callback; it takes an extra IntPtr for the stream
		/// argument.
		/// </summary>
		static Delegate GetWriteExternal_Ljava_io_ObjectOutput_Handler ()
		{
			if (cb_writeExternal_Ljava_io_ObjectOutput_ == null)
				cb_writeExternal_Ljava_io_ObjectOutput_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_WriteExternal_Ljava_io_ObjectOutput_);
			return cb_writeExternal_Ljava_io_ObjectOutput_;
		}

		static void n_WriteExternal_Ljava_io_ObjectOutput_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The ObjectOutput argument is a Java reference too. It is wrapped as IObjectOutput
			// without taking ownership.
			global::Java.IO.IObjectOutput p0 = global::Java.Lang.Object.GetObject<global::Java.IO.IObjectOutput> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Forwards to WriteExternal, the IExternalizable member, on the managed peer.
			__this.WriteExternal (p0);
		}

		/// <summary>
		/// Factory for the no-argument init callback.
		/// </summary>
		static Delegate GetInitHandler ()
		{
			if (cb_init == null)
				cb_init = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Init);
			return cb_init;
		}

		static void n_Init (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the virtual Init, so a managed override is reached from Java.
			__this.Init ();
		}

		/// <summary>
		/// Factory for the init callback that takes an int.
		/// </summary>
		static Delegate GetInit_IHandler ()
		{
			if (cb_init_I == null)
				cb_init_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_Init_I);
			return cb_init_I;
		}

		static void n_Init_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the int p0 to the Init overload that takes one int.
			__this.Init (p0);
		}

		/// <summary>
		/// Factory for the readExternal callback.
		/// </summary>
		static Delegate GetReadExternal_Ljava_io_ObjectInput_Handler ()
		{
			if (cb_readExternal_Ljava_io_ObjectInput_ == null)
				cb_readExternal_Ljava_io_ObjectInput_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ReadExternal_Ljava_io_ObjectInput_);
			return cb_readExternal_Ljava_io_ObjectInput_;
		}

		static void n_ReadExternal_Ljava_io_ObjectInput_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the ObjectInput reference without taking ownership, as done for writeExternal.
			global::Java.IO.IObjectInput p0 = global::Java.Lang.Object.GetObject<global::Java.IO.IObjectInput> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Forwards to ReadExternal on the managed peer.
			__this.ReadExternal (p0);
		}

		/// <summary>
		/// Factory for setCalculated_crc, typed for a short argument.
		/// </summary>
		static Delegate GetSetCalculated_crc_SHandler ()
		{
			if (cb_setCalculated_crc_S == null)
				cb_setCalculated_crc_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetCalculated_crc_S);
			return cb_setCalculated_crc_S;
		}

		static void n_SetCalculated_crc_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Passes the short on to SetCalculated_crc unchanged.
			__this.SetCalculated_crc (p0);
		}

		/// <summary>
		/// Factory for setCarb_suggestion, typed for a float argument.
		/// </summary>
		static Delegate GetSetCarb_suggestion_FHandler ()
		{
			if (cb_setCarb_suggestion_F == null)
				cb_setCarb_suggestion_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCarb_suggestion_F);
			return cb_setCarb_suggestion_F;
		}

		static void n_SetCarb_suggestion_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards the float to SetCarb_suggestion.
			__this.SetCarb_suggestion (p0);
		}

		static Delegate GetSetCorrection_delta_bG_FHandler ()
		{
			if (cb_setCorrection_delta_bG_F == null)
				cb_setCorrection_delta_bG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCorrection_delta_bG_F);
			return cb_setCorrection_delta_bG_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetCorrection_delta_bG.
		/// </summary>
		static void n_SetCorrection_delta_bG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCorrection_delta_bG (p0);
		}

		static Delegate GetSetCorrection_meal_increase_FHandler ()
		{
			if (cb_setCorrection_meal_increase_F == null)
				cb_setCorrection_meal_increase_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCorrection_meal_increase_F);
			return cb_setCorrection_meal_increase_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetCorrection_meal_increase.
		/// </summary>
		static void n_SetCorrection_meal_increase_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCorrection_meal_increase (p0);
		}

		static Delegate GetSetCurrent_delta_bG_FHandler ()
		{
			if (cb_setCurrent_delta_bG_F == null)
				cb_setCurrent_delta_bG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCurrent_delta_bG_F);
			return cb_setCurrent_delta_bG_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetCurrent_delta_bG.
		/// </summary>
		static void n_SetCurrent_delta_bG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrent_delta_bG (p0);
		}

		static Delegate GetSetCurrent_target_FHandler ()
		{
			if (cb_setCurrent_target_F == null)
				cb_setCurrent_target_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCurrent_target_F);
			return cb_setCurrent_target_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetCurrent_target.
		/// </summary>
		static void n_SetCurrent_target_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrent_target (p0);
		}

		static Delegate GetSetCurrently_allowed_bG_FHandler ()
		{
			if (cb_setCurrently_allowed_bG_F == null)
				cb_setCurrently_allowed_bG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCurrently_allowed_bG_F);
			return cb_setCurrently_allowed_bG_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetCurrently_allowed_bG.
		/// </summary>
		static void n_SetCurrently_allowed_bG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCurrently_allowed_bG (p0);
		}

		static Delegate GetSetMax_allowed_bG_FHandler ()
		{
			if (cb_setMax_allowed_bG_F == null)
				cb_setMax_allowed_bG_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMax_allowed_bG_F);
			return cb_setMax_allowed_bG_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetMax_allowed_bG.
		/// </summary>
		static void n_SetMax_allowed_bG_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMax_allowed_bG (p0);
		}

		static Delegate GetSetRecommended_correction_bolus_FHandler ()
		{
			if (cb_setRecommended_correction_bolus_F == null)
				cb_setRecommended_correction_bolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetRecommended_correction_bolus_F);
			return cb_setRecommended_correction_bolus_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetRecommended_correction_bolus.
		/// </summary>
		static void n_SetRecommended_correction_bolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRecommended_correction_bolus (p0);
		}

		static Delegate GetSetRecommended_meal_bolus_FHandler ()
		{
			if (cb_setRecommended_meal_bolus_F == null)
				cb_setRecommended_meal_bolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetRecommended_meal_bolus_F);
			return cb_setRecommended_meal_bolus_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetRecommended_meal_bolus.
		/// </summary>
		static void n_SetRecommended_meal_bolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRecommended_meal_bolus (p0);
		}

		static Delegate GetSetRecommended_total_bolus_FHandler ()
		{
			if (cb_setRecommended_total_bolus_F == null)
				cb_setRecommended_total_bolus_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetRecommended_total_bolus_F);
			return cb_setRecommended_total_bolus_F;
		}

		/// <summary>
		/// Float setter callback; the value goes to SetRecommended_total_bolus.
		/// </summary>
		static void n_SetRecommended_total_bolus_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRecommended_total_bolus (p0);
		}

		static Delegate GetSetRecord_contents_SHandler ()
		{
			if (cb_setRecord_contents_S == null)
				cb_setRecord_contents_S = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, short>) n_SetRecord_contents_S);
			return cb_setRecord_contents_S;
		}

		/// <summary>
		/// Short setter callback; the value goes to SetRecord_contents, which has the same type as
		/// the RECORD_CONTENTS flags.
		/// </summary>
		static void n_SetRecord_contents_S (IntPtr jnienv, IntPtr native__this, short p0)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetRecord_contents (p0);
		}

		/// <summary>
		/// Factory for the getCarbSuggestion callback.
		/// </summary>
		static Delegate GetGetCarbSuggestionHandler ()
		{
			if (cb_getCarbSuggestion == null)
				cb_getCarbSuggestion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCarbSuggestion);
			return cb_getCarbSuggestion;
		}

		static float n_GetCarbSuggestion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed CarbSuggestion value to Java.
			return __this.CarbSuggestion;
		}
		/// <summary>
		/// Factory for the getCalculatedCrc callback; its delegate is stored in the
		/// cb_getCalculatedCrc slot declared near the top.
		/// </summary>
		static Delegate GetGetCalculatedCrcHandler ()
		{
			if (cb_getCalculatedCrc == null)
				cb_getCalculatedCrc = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, short>) n_GetCalculatedCrc);
			return cb_getCalculatedCrc;
		}

		static short n_GetCalculatedCrc (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed CalculatedCrc as a signed short.
			return __this.CalculatedCrc;
		}
	}
}
