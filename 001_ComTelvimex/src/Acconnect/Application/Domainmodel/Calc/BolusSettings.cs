/*
 * Wraps the Java class com/telvimex/acconnect/application/domainmodel/calc/BolusSettings for .NET
 * code through JNI, and is serializable on the Java side. Each public property calls the matching
 * Java getter, and each protected M-prefixed property reads or writes the Java field of the same
 * name directly, without going through the getter. JNI class, method and field IDs are looked up
 * on first use and cached in static IntPtr fields that all instances share. The n_ callbacks and
 * their Get…Handler factories carry calls the other way, from Java into the managed property, for
 * managed subclasses that override a getter. Every accessor uses Handle, so a Java peer must exist
 * first, through one of the constructors.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telvimex.Acconnect.Application.Domainmodel.Calc
{
	/// <summary>
	/// Binds this type to the Java class name above; DoNotGenerateAcw=true means no Java callable
	/// wrapper is produced for this type, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/acconnect/application/domainmodel/calc/BolusSettings", DoNotGenerateAcw=true)]
	public class BolusSettings : global::Java.Lang.Object, global::Java.IO.ISerializable {

		/// <summary>
		/// Cache for the Java class reference, filled by the first read of class_ref; new hides the
		/// member of the same name in the base type so this class keeps its own cache.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// FindClass with ref resolves the class on the first call, stores it in java_class_handle,
		/// and returns the stored value on later calls. Every method and field ID lookup below
		/// starts from this.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/calc/BolusSettings", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that nonvirtual calls target when this object is a managed subclass. The
		/// getters use it to reach this class's own Java implementation rather than an override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in each getter: equal means a plain BolusSettings, so a normal
		/// virtual JNI call is safe; unequal means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BolusSettings); }
		}

		/// <summary>
		/// Wraps an existing Java reference without creating a new Java object; transfer tells the
		/// base whether this wrapper takes over that reference or must leave it to the caller.
		/// </summary>
		protected BolusSettings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor, "&lt;init&gt;" with signature
		/// "()V"; it stays zero until the first plain BolusSettings is built.
		/// </summary>
		static IntPtr id_ctor;
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public BolusSettings ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java instance is already bound to this wrapper, so no
			// second Java object is created.
			if (Handle != IntPtr.Zero) {
				return;
			}

			// For a managed subclass, the Java object is created from the subclass's own Java
			// type, found through GetType(), so Java calls on it can reach the managed overrides.
			if (GetType () != typeof (BolusSettings)) {
				// Creation is split in two: the start call yields the new reference, which
				// SetHandle binds to this wrapper before the finish call runs the Java
				// constructor; TransferLocalRef gives the wrapper ownership of that local
				// reference.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			// Lazily resolves the constructor ID once, then reuses it for every later plain
			// instance.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Same two-step start and finish as the subclass branch, but against class_ref and the
			// cached constructor ID.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		/// <summary>
		/// Cached delegate for the Java-to-.NET path of getCarbRatioUnitDefault, built once by the
		/// handler below.
		/// </summary>
		static Delegate cb_getCarbRatioUnitDefault;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on CarbRatioUnitDefault; it wraps
		/// n_GetCarbRatioUnitDefault with JNINativeWrapper.CreateDelegate only on first request and
		/// returns the same delegate after.
		/// </summary>
		static Delegate GetGetCarbRatioUnitDefaultHandler ()
		{
			if (cb_getCarbRatioUnitDefault == null)
				cb_getCarbRatioUnitDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCarbRatioUnitDefault);
			return cb_getCarbRatioUnitDefault;
		}

		/// <summary>
		/// Runs when Java calls getCarbRatioUnitDefault on an object whose managed type overrides
		/// the property: it finds the managed wrapper for native__this, reads the property, and
		/// hands the result back as a new local JNI reference. DoNotTransfer is used because
		/// native__this belongs to the Java caller.
		/// </summary>
		static IntPtr n_GetCarbRatioUnitDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CarbRatioUnitDefault);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for getCarbRatioUnitDefault, shared by all instances and filled on the
		/// first read.
		/// </summary>
		static IntPtr id_getCarbRatioUnitDefault;
		/// <summary>
		/// Returns a boxed java.lang.Double, so the result can be null when Java returns null.
		/// </summary>
		public virtual unsafe global::Java.Lang.Double CarbRatioUnitDefault {
			[global::Android.Runtime.Register ("getCarbRatioUnitDefault", "()Ljava/lang/Double;", "GetGetCarbRatioUnitDefaultHandler")]
			get {
				if (id_getCarbRatioUnitDefault == IntPtr.Zero)
					id_getCarbRatioUnitDefault = JNIEnv.GetMethodID (class_ref, "getCarbRatioUnitDefault", "()Ljava/lang/Double;");
				// A subclass that overrides this property in managed code also overrides the Java
				// method, which calls back into n_GetCarbRatioUnitDefault; a virtual call from
				// here would loop, so for subclasses the call is made nonvirtual against
				// ThresholdClass. That branch resolves the method ID on every call rather than
				// caching it.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getCarbRatioUnitDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioUnitDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached field ID for the Java field mCarbRatioUnitDefault; whichever accessor runs first
		/// fills it and the other reuses it.
		/// </summary>
		static IntPtr mCarbRatioUnitDefault_jfieldId;
		[global::Android.Runtime.Register ("mCarbRatioUnitDefault")]
		protected global::Java.Lang.Double MCarbRatioUnitDefault {
			get {
				if (mCarbRatioUnitDefault_jfieldId == IntPtr.Zero)
					mCarbRatioUnitDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mCarbRatioUnitDefault", "Ljava/lang/Double;");

				// GetObjectField returns a local reference, which TransferLocalRef passes to the
				// returned wrapper to own.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mCarbRatioUnitDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mCarbRatioUnitDefault_jfieldId == IntPtr.Zero)
					mCarbRatioUnitDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mCarbRatioUnitDefault", "Ljava/lang/Double;");

				// The value is turned into a local JNI reference so SetField can store it.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mCarbRatioUnitDefault_jfieldId, local_value);
				} finally {
					// Deleting the local reference in finally keeps it from building up in the JNI
					// local reference table, even when SetField throws.
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getCarbRatioValueDefault; null until
		/// GetGetCarbRatioValueDefaultHandler first runs.
		/// </summary>
		static Delegate cb_getCarbRatioValueDefault;
#pragma warning disable 0169
		/// <summary>
		/// Handler named in the Register attribute of CarbRatioValueDefault; builds the delegate
		/// around n_GetCarbRatioValueDefault once and returns the same delegate afterward.
		/// </summary>
		static Delegate GetGetCarbRatioValueDefaultHandler ()
		{
			if (cb_getCarbRatioValueDefault == null)
				cb_getCarbRatioValueDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCarbRatioValueDefault);
			return cb_getCarbRatioValueDefault;
		}

		/// <summary>
		/// Java-to-.NET entry: looks up the managed object for native__this without taking
		/// ownership and returns CarbRatioValueDefault as a fresh local reference for Java.
		/// </summary>
		static IntPtr n_GetCarbRatioValueDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CarbRatioValueDefault);
		}
#pragma warning restore 0169

		static IntPtr id_getCarbRatioValueDefault;
		public virtual unsafe global::Java.Lang.Double CarbRatioValueDefault {
			[global::Android.Runtime.Register ("getCarbRatioValueDefault", "()Ljava/lang/Double;", "GetGetCarbRatioValueDefaultHandler")]
			get {
				if (id_getCarbRatioValueDefault == IntPtr.Zero)
					id_getCarbRatioValueDefault = JNIEnv.GetMethodID (class_ref, "getCarbRatioValueDefault", "()Ljava/lang/Double;");
				// Virtual call for a plain BolusSettings; nonvirtual call on ThresholdClass for a
				// managed subclass, so its override is not re-entered from Java.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getCarbRatioValueDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioValueDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mCarbRatioValueDefault, shared by the protected getter and setter.
		/// </summary>
		static IntPtr mCarbRatioValueDefault_jfieldId;
		[global::Android.Runtime.Register ("mCarbRatioValueDefault")]
		protected global::Java.Lang.Double MCarbRatioValueDefault {
			get {
				if (mCarbRatioValueDefault_jfieldId == IntPtr.Zero)
					mCarbRatioValueDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mCarbRatioValueDefault", "Ljava/lang/Double;");

				// Direct field read; the Java getter is not involved, so an override of
				// CarbRatioValueDefault has no effect here.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mCarbRatioValueDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mCarbRatioValueDefault_jfieldId == IntPtr.Zero)
					mCarbRatioValueDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mCarbRatioValueDefault", "Ljava/lang/Double;");

				// Local reference for the new value, released in the finally block below once
				// SetField has run or failed.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mCarbRatioValueDefault_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getCompletedBasicSetup.
		/// </summary>
		static Delegate cb_getCompletedBasicSetup;
#pragma warning disable 0169
		static Delegate GetGetCompletedBasicSetupHandler ()
		{
			if (cb_getCompletedBasicSetup == null)
				cb_getCompletedBasicSetup = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCompletedBasicSetup);
			return cb_getCompletedBasicSetup;
		}

		/// <summary>
		/// Returns the managed CompletedBasicSetup to Java as a local reference to a
		/// java.lang.Boolean object, not a primitive boolean.
		/// </summary>
		static IntPtr n_GetCompletedBasicSetup (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CompletedBasicSetup);
		}
#pragma warning restore 0169

		static IntPtr id_getCompletedBasicSetup;
		/// <summary>
		/// Boxed java.lang.Boolean, matching the "()Ljava/lang/Boolean;" signature; it can be null,
		/// so callers must not treat it as a plain bool.
		/// </summary>
		public virtual unsafe global::Java.Lang.Boolean CompletedBasicSetup {
			[global::Android.Runtime.Register ("getCompletedBasicSetup", "()Ljava/lang/Boolean;", "GetGetCompletedBasicSetupHandler")]
			get {
				if (id_getCompletedBasicSetup == IntPtr.Zero)
					id_getCompletedBasicSetup = JNIEnv.GetMethodID (class_ref, "getCompletedBasicSetup", "()Ljava/lang/Boolean;");
				// Same virtual-or-nonvirtual choice as the other getters, decided by whether this
				// object's runtime type is exactly BolusSettings.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallObjectMethod  (Handle, id_getCompletedBasicSetup), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCompletedBasicSetup", "()Ljava/lang/Boolean;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mCompletedBasicSetup.
		/// </summary>
		static IntPtr mCompletedBasicSetup_jfieldId;
		[global::Android.Runtime.Register ("mCompletedBasicSetup")]
		protected global::Java.Lang.Boolean MCompletedBasicSetup {
			get {
				if (mCompletedBasicSetup_jfieldId == IntPtr.Zero)
					mCompletedBasicSetup_jfieldId = JNIEnv.GetFieldID (class_ref, "mCompletedBasicSetup", "Ljava/lang/Boolean;");

				// Reads the field as a local reference and hands it to the returned Boolean
				// wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.GetObjectField (Handle, mCompletedBasicSetup_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mCompletedBasicSetup_jfieldId == IntPtr.Zero)
					mCompletedBasicSetup_jfieldId = JNIEnv.GetFieldID (class_ref, "mCompletedBasicSetup", "Ljava/lang/Boolean;");

				// Converts the Boolean wrapper to a local reference that is freed in finally
				// whether or not SetField succeeds.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mCompletedBasicSetup_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getId; its type is Func&lt;IntPtr, IntPtr, int&gt;
		/// because getId returns a primitive.
		/// </summary>
		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// Returns the managed Id straight to Java as an int, so unlike the other callbacks no JNI
		/// handle is made.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}
#pragma warning restore 0169

		static IntPtr id_getId;
		/// <summary>
		/// The only getter that returns a primitive: signature "()I", read with CallIntMethod and
		/// CallNonvirtualIntMethod and returned without any wrapper.
		/// </summary>
		public virtual unsafe int Id {
			[global::Android.Runtime.Register ("getId", "()I", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getId);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getId", "()I"));
			}
		}

		/// <summary>
		/// Field ID cache for mId. The field is a boxed java.lang.Integer, signature
		/// "Ljava/lang/Integer;", and so can hold null, while Id is a primitive int.
		/// </summary>
		static IntPtr mId_jfieldId;
		[global::Android.Runtime.Register ("mId")]
		protected global::Java.Lang.Integer MId {
			get {
				if (mId_jfieldId == IntPtr.Zero)
					mId_jfieldId = JNIEnv.GetFieldID (class_ref, "mId", "Ljava/lang/Integer;");

				// Field read as an Integer object, not through getId, so the value can be null
				// here even though Id itself cannot be.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.GetObjectField (Handle, mId_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mId_jfieldId == IntPtr.Zero)
					mId_jfieldId = JNIEnv.GetFieldID (class_ref, "mId", "Ljava/lang/Integer;");

				// Local reference for the new Integer, released after the write in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mId_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getInsulinSensitivityUnitsDefault.
		/// </summary>
		static Delegate cb_getInsulinSensitivityUnitsDefault;
#pragma warning disable 0169
		static Delegate GetGetInsulinSensitivityUnitsDefaultHandler ()
		{
			if (cb_getInsulinSensitivityUnitsDefault == null)
				cb_getInsulinSensitivityUnitsDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInsulinSensitivityUnitsDefault);
			return cb_getInsulinSensitivityUnitsDefault;
		}

		/// <summary>
		/// Converts the managed InsulinSensitivityUnitsDefault into a local reference for the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetInsulinSensitivityUnitsDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InsulinSensitivityUnitsDefault);
		}
#pragma warning restore 0169

		static IntPtr id_getInsulinSensitivityUnitsDefault;
		public virtual unsafe global::Java.Lang.Double InsulinSensitivityUnitsDefault {
			[global::Android.Runtime.Register ("getInsulinSensitivityUnitsDefault", "()Ljava/lang/Double;", "GetGetInsulinSensitivityUnitsDefaultHandler")]
			get {
				if (id_getInsulinSensitivityUnitsDefault == IntPtr.Zero)
					id_getInsulinSensitivityUnitsDefault = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivityUnitsDefault", "()Ljava/lang/Double;");
				// Virtual call when the runtime type is exactly BolusSettings, nonvirtual on
				// ThresholdClass otherwise, which avoids re-entering a managed override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getInsulinSensitivityUnitsDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivityUnitsDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mInsulinSensitivityUnitsDefault, filled by whichever accessor runs
		/// first.
		/// </summary>
		static IntPtr mInsulinSensitivityUnitsDefault_jfieldId;
		[global::Android.Runtime.Register ("mInsulinSensitivityUnitsDefault")]
		protected global::Java.Lang.Double MInsulinSensitivityUnitsDefault {
			get {
				if (mInsulinSensitivityUnitsDefault_jfieldId == IntPtr.Zero)
					mInsulinSensitivityUnitsDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mInsulinSensitivityUnitsDefault", "Ljava/lang/Double;");

				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mInsulinSensitivityUnitsDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mInsulinSensitivityUnitsDefault_jfieldId == IntPtr.Zero)
					mInsulinSensitivityUnitsDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mInsulinSensitivityUnitsDefault", "Ljava/lang/Double;");

				// The value's local reference is deleted in finally so each write releases it.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mInsulinSensitivityUnitsDefault_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getInsulinSensitivityValueDefault.
		/// </summary>
		static Delegate cb_getInsulinSensitivityValueDefault;
#pragma warning disable 0169
		static Delegate GetGetInsulinSensitivityValueDefaultHandler ()
		{
			if (cb_getInsulinSensitivityValueDefault == null)
				cb_getInsulinSensitivityValueDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInsulinSensitivityValueDefault);
			return cb_getInsulinSensitivityValueDefault;
		}

		/// <summary>
		/// Finds the managed object for native__this without taking its reference and returns
		/// InsulinSensitivityValueDefault as a new local reference.
		/// </summary>
		static IntPtr n_GetInsulinSensitivityValueDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.InsulinSensitivityValueDefault);
		}
#pragma warning restore 0169

		static IntPtr id_getInsulinSensitivityValueDefault;
		public virtual unsafe global::Java.Lang.Double InsulinSensitivityValueDefault {
			[global::Android.Runtime.Register ("getInsulinSensitivityValueDefault", "()Ljava/lang/Double;", "GetGetInsulinSensitivityValueDefaultHandler")]
			get {
				if (id_getInsulinSensitivityValueDefault == IntPtr.Zero)
					id_getInsulinSensitivityValueDefault = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivityValueDefault", "()Ljava/lang/Double;");
				// Chooses a virtual or nonvirtual call as in the other Double getters; the
				// nonvirtual branch repeats its GetMethodID lookup on each call.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getInsulinSensitivityValueDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivityValueDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mInsulinSensitivityValueDefault.
		/// </summary>
		static IntPtr mInsulinSensitivityValueDefault_jfieldId;
		[global::Android.Runtime.Register ("mInsulinSensitivityValueDefault")]
		protected global::Java.Lang.Double MInsulinSensitivityValueDefault {
			get {
				if (mInsulinSensitivityValueDefault_jfieldId == IntPtr.Zero)
					mInsulinSensitivityValueDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mInsulinSensitivityValueDefault", "Ljava/lang/Double;");

				// Direct field read through JNI; the result is a Double wrapper and may be null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mInsulinSensitivityValueDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mInsulinSensitivityValueDefault_jfieldId == IntPtr.Zero)
					mInsulinSensitivityValueDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mInsulinSensitivityValueDefault", "Ljava/lang/Double;");

				// Local reference made for SetField and released in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mInsulinSensitivityValueDefault_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getMaxInsulinDose.
		/// </summary>
		static Delegate cb_getMaxInsulinDose;
#pragma warning disable 0169
		static Delegate GetGetMaxInsulinDoseHandler ()
		{
			if (cb_getMaxInsulinDose == null)
				cb_getMaxInsulinDose = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMaxInsulinDose);
			return cb_getMaxInsulinDose;
		}

		/// <summary>
		/// Returns the managed MaxInsulinDose to Java as a local reference to a Double.
		/// </summary>
		static IntPtr n_GetMaxInsulinDose (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MaxInsulinDose);
		}
#pragma warning restore 0169

		static IntPtr id_getMaxInsulinDose;
		public virtual unsafe global::Java.Lang.Double MaxInsulinDose {
			[global::Android.Runtime.Register ("getMaxInsulinDose", "()Ljava/lang/Double;", "GetGetMaxInsulinDoseHandler")]
			get {
				if (id_getMaxInsulinDose == IntPtr.Zero)
					id_getMaxInsulinDose = JNIEnv.GetMethodID (class_ref, "getMaxInsulinDose", "()Ljava/lang/Double;");
				// Plain instances use a virtual JNI call; managed subclasses call the Java
				// implementation on ThresholdClass directly.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getMaxInsulinDose), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxInsulinDose", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mMaxInsulinDose, shared by both accessors.
		/// </summary>
		static IntPtr mMaxInsulinDose_jfieldId;
		[global::Android.Runtime.Register ("mMaxInsulinDose")]
		protected global::Java.Lang.Double MMaxInsulinDose {
			get {
				if (mMaxInsulinDose_jfieldId == IntPtr.Zero)
					mMaxInsulinDose_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxInsulinDose", "Ljava/lang/Double;");

				// Reads mMaxInsulinDose without calling getMaxInsulinDose.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mMaxInsulinDose_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mMaxInsulinDose_jfieldId == IntPtr.Zero)
					mMaxInsulinDose_jfieldId = JNIEnv.GetFieldID (class_ref, "mMaxInsulinDose", "Ljava/lang/Double;");

				// Local reference to the new value, deleted in finally after the write.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mMaxInsulinDose_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getMealRise.
		/// </summary>
		static Delegate cb_getMealRise;
#pragma warning disable 0169
		static Delegate GetGetMealRiseHandler ()
		{
			if (cb_getMealRise == null)
				cb_getMealRise = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMealRise);
			return cb_getMealRise;
		}

		/// <summary>
		/// Java-to-.NET entry for getMealRise; wraps native__this without ownership and returns
		/// MealRise as a local reference.
		/// </summary>
		static IntPtr n_GetMealRise (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MealRise);
		}
#pragma warning restore 0169

		static IntPtr id_getMealRise;
		public virtual unsafe global::Java.Lang.Double MealRise {
			[global::Android.Runtime.Register ("getMealRise", "()Ljava/lang/Double;", "GetGetMealRiseHandler")]
			get {
				if (id_getMealRise == IntPtr.Zero)
					id_getMealRise = JNIEnv.GetMethodID (class_ref, "getMealRise", "()Ljava/lang/Double;");
				// The runtime type check against ThresholdType selects a virtual or nonvirtual
				// call, as in every getter here.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getMealRise), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMealRise", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mMealRise.
		/// </summary>
		static IntPtr mMealRise_jfieldId;
		[global::Android.Runtime.Register ("mMealRise")]
		protected global::Java.Lang.Double MMealRise {
			get {
				if (mMealRise_jfieldId == IntPtr.Zero)
					mMealRise_jfieldId = JNIEnv.GetFieldID (class_ref, "mMealRise", "Ljava/lang/Double;");

				// Direct read of mMealRise as a Double wrapper.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mMealRise_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mMealRise_jfieldId == IntPtr.Zero)
					mMealRise_jfieldId = JNIEnv.GetFieldID (class_ref, "mMealRise", "Ljava/lang/Double;");

				// The new value's local reference is released in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mMealRise_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getTargetRangeLowerDefault.
		/// </summary>
		static Delegate cb_getTargetRangeLowerDefault;
#pragma warning disable 0169
		static Delegate GetGetTargetRangeLowerDefaultHandler ()
		{
			if (cb_getTargetRangeLowerDefault == null)
				cb_getTargetRangeLowerDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTargetRangeLowerDefault);
			return cb_getTargetRangeLowerDefault;
		}

		/// <summary>
		/// Returns TargetRangeLowerDefault to Java as a fresh local reference.
		/// </summary>
		static IntPtr n_GetTargetRangeLowerDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TargetRangeLowerDefault);
		}
#pragma warning restore 0169

		static IntPtr id_getTargetRangeLowerDefault;
		public virtual unsafe global::Java.Lang.Double TargetRangeLowerDefault {
			[global::Android.Runtime.Register ("getTargetRangeLowerDefault", "()Ljava/lang/Double;", "GetGetTargetRangeLowerDefaultHandler")]
			get {
				if (id_getTargetRangeLowerDefault == IntPtr.Zero)
					id_getTargetRangeLowerDefault = JNIEnv.GetMethodID (class_ref, "getTargetRangeLowerDefault", "()Ljava/lang/Double;");
				// Virtual call for plain instances, nonvirtual on ThresholdClass for managed
				// subclasses.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getTargetRangeLowerDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetRangeLowerDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mTargetRangeLowerDefault.
		/// </summary>
		static IntPtr mTargetRangeLowerDefault_jfieldId;
		[global::Android.Runtime.Register ("mTargetRangeLowerDefault")]
		protected global::Java.Lang.Double MTargetRangeLowerDefault {
			get {
				if (mTargetRangeLowerDefault_jfieldId == IntPtr.Zero)
					mTargetRangeLowerDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mTargetRangeLowerDefault", "Ljava/lang/Double;");

				// Field read bypassing the Java getter; the value is a nullable Double.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mTargetRangeLowerDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mTargetRangeLowerDefault_jfieldId == IntPtr.Zero)
					mTargetRangeLowerDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mTargetRangeLowerDefault", "Ljava/lang/Double;");

				// Local reference for SetField, always freed in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mTargetRangeLowerDefault_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getTargetRangeUpperDefault.
		/// </summary>
		static Delegate cb_getTargetRangeUpperDefault;
#pragma warning disable 0169
		static Delegate GetGetTargetRangeUpperDefaultHandler ()
		{
			if (cb_getTargetRangeUpperDefault == null)
				cb_getTargetRangeUpperDefault = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTargetRangeUpperDefault);
			return cb_getTargetRangeUpperDefault;
		}

		/// <summary>
		/// Returns TargetRangeUpperDefault to Java as a local reference.
		/// </summary>
		static IntPtr n_GetTargetRangeUpperDefault (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TargetRangeUpperDefault);
		}
#pragma warning restore 0169

		static IntPtr id_getTargetRangeUpperDefault;
		public virtual unsafe global::Java.Lang.Double TargetRangeUpperDefault {
			[global::Android.Runtime.Register ("getTargetRangeUpperDefault", "()Ljava/lang/Double;", "GetGetTargetRangeUpperDefaultHandler")]
			get {
				if (id_getTargetRangeUpperDefault == IntPtr.Zero)
					id_getTargetRangeUpperDefault = JNIEnv.GetMethodID (class_ref, "getTargetRangeUpperDefault", "()Ljava/lang/Double;");
				// Same dispatch rule as the other getters, chosen by comparing GetType() with
				// ThresholdType.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getTargetRangeUpperDefault), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetRangeUpperDefault", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mTargetRangeUpperDefault.
		/// </summary>
		static IntPtr mTargetRangeUpperDefault_jfieldId;
		[global::Android.Runtime.Register ("mTargetRangeUpperDefault")]
		protected global::Java.Lang.Double MTargetRangeUpperDefault {
			get {
				if (mTargetRangeUpperDefault_jfieldId == IntPtr.Zero)
					mTargetRangeUpperDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mTargetRangeUpperDefault", "Ljava/lang/Double;");

				// Direct read of mTargetRangeUpperDefault.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mTargetRangeUpperDefault_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mTargetRangeUpperDefault_jfieldId == IntPtr.Zero)
					mTargetRangeUpperDefault_jfieldId = JNIEnv.GetFieldID (class_ref, "mTargetRangeUpperDefault", "Ljava/lang/Double;");

				// Local reference to the new value, freed in finally.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mTargetRangeUpperDefault_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getTimeStamp.
		/// </summary>
		static Delegate cb_getTimeStamp;
#pragma warning disable 0169
		static Delegate GetGetTimeStampHandler ()
		{
			if (cb_getTimeStamp == null)
				cb_getTimeStamp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTimeStamp);
			return cb_getTimeStamp;
		}

		/// <summary>
		/// Returns the managed TimeStamp to Java as a local reference to a GregorianCalendar.
		/// </summary>
		static IntPtr n_GetTimeStamp (IntPtr jnienv, IntPtr native__this)
		{
			Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __this = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.TimeStamp);
		}
#pragma warning restore 0169

		static IntPtr id_getTimeStamp;
		/// <summary>
		/// The only object-typed property here that is not a boxed number or Boolean; the result
		/// wraps a java.util.GregorianCalendar held on the Java side.
		/// </summary>
		public virtual unsafe global::Java.Util.GregorianCalendar TimeStamp {
			[global::Android.Runtime.Register ("getTimeStamp", "()Ljava/util/GregorianCalendar;", "GetGetTimeStampHandler")]
			get {
				if (id_getTimeStamp == IntPtr.Zero)
					id_getTimeStamp = JNIEnv.GetMethodID (class_ref, "getTimeStamp", "()Ljava/util/GregorianCalendar;");
				// Virtual call for plain instances; nonvirtual on ThresholdClass for managed
				// subclasses, so an override of TimeStamp does not call itself through Java.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getTimeStamp), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTimeStamp", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Field ID cache for mTimeStamp; the signature names java.util.GregorianCalendar exactly,
		/// so it must match the field's declared Java type.
		/// </summary>
		static IntPtr mTimeStamp_jfieldId;
		[global::Android.Runtime.Register ("mTimeStamp")]
		protected global::Java.Util.GregorianCalendar MTimeStamp {
			get {
				if (mTimeStamp_jfieldId == IntPtr.Zero)
					mTimeStamp_jfieldId = JNIEnv.GetFieldID (class_ref, "mTimeStamp", "Ljava/util/GregorianCalendar;");

				// Reads mTimeStamp directly and wraps the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.GetObjectField (Handle, mTimeStamp_jfieldId), JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mTimeStamp_jfieldId == IntPtr.Zero)
					mTimeStamp_jfieldId = JNIEnv.GetFieldID (class_ref, "mTimeStamp", "Ljava/util/GregorianCalendar;");

				// Local reference for the calendar being stored, released in finally after
				// SetField.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mTimeStamp_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

	}
}
