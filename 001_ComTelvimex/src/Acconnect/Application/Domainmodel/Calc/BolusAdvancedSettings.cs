/*
 * Exposes a Java object of the calc domain model to .NET through JNI, so every member forwards to
 * the Java instance behind Handle and stores no data in managed memory. The protected properties
 * read and write the seven Java fields directly through cached field IDs. The public virtual
 * properties call the Java getters through cached method IDs. Class, field and method handles are
 * looked up on first use and kept in static fields shared by all instances. Each n_ callback,
 * reached through its Get...Handler, sends a Java getter call into the managed property, so a
 * managed subclass can override what Java sees.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Domainmodel.Calc
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']"
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings", DoNotGenerateAcw=true)]
	public partial class BolusAdvancedSettings : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Cached JNI field ID for the Java field mActingTime. IntPtr.Zero means it has not been
		/// looked up yet; whichever accessor runs first fills it, and every instance reuses it
		/// after that.
		/// </summary>
		static IntPtr mActingTime_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mActingTime']"
		[Register ("mActingTime")]
		protected string MActingTime {
			get {
				if (mActingTime_jfieldId == IntPtr.Zero)
					mActingTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mActingTime", "Ljava/lang/String;");
				// GetObjectField returns a new local reference to the Java string.
				// TransferLocalRef hands that reference to GetString, which copies the text into a
				// .NET string and releases the reference, so repeated reads do not pile up local
				// references.
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, mActingTime_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mActingTime_jfieldId == IntPtr.Zero)
					mActingTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mActingTime", "Ljava/lang/String;");
				// NewString makes a Java copy of the .NET string as a local reference owned by
				// this setter.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// After SetField the Java field holds its own reference to the string, so the
					// local reference is no longer needed.
					JNIEnv.SetField (Handle, mActingTime_jfieldId, native_value);
				} finally {
					// The release sits in finally so the local reference is freed even when
					// SetField throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Uses the same lazy caching as mActingTime, here for a boxed java.lang.Double field.
		/// </summary>
		static IntPtr mBolusIncrement_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mBolusIncrement']"
		[Register ("mBolusIncrement")]
		protected unsafe global::Java.Lang.Double MBolusIncrement {
			get {
				if (mBolusIncrement_jfieldId == IntPtr.Zero)
					mBolusIncrement_jfieldId = JNIEnv.GetFieldID (class_ref, "mBolusIncrement", "Ljava/lang/Double;");
				// GetObject takes ownership of the returned local reference and yields a managed
				// wrapper for the Java Double.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mBolusIncrement_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mBolusIncrement_jfieldId == IntPtr.Zero)
					mBolusIncrement_jfieldId = JNIEnv.GetFieldID (class_ref, "mBolusIncrement", "Ljava/lang/Double;");
				// ToLocalJniHandle gives a fresh local reference to the wrapper's Java object,
				// which is released in the finally block as in the string setters.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mBolusIncrement_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr mBolusInsulinId_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mBolusInsulinId']"
		[Register ("mBolusInsulinId")]
		protected int MBolusInsulinId {
			get {
				if (mBolusInsulinId_jfieldId == IntPtr.Zero)
					mBolusInsulinId_jfieldId = JNIEnv.GetFieldID (class_ref, "mBolusInsulinId", "I");
				// "I" is the JNI signature for a Java int. A primitive field involves no
				// references, so reads and writes go straight through GetIntField and SetField
				// without a try/finally.
				return JNIEnv.GetIntField (Handle, mBolusInsulinId_jfieldId);
			}
			set {
				if (mBolusInsulinId_jfieldId == IntPtr.Zero)
					mBolusInsulinId_jfieldId = JNIEnv.GetFieldID (class_ref, "mBolusInsulinId", "I");
				JNIEnv.SetField (Handle, mBolusInsulinId_jfieldId, value);
			}
		}

		static IntPtr mId_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mId']"
		[Register ("mId")]
		protected int MId {
			get {
				if (mId_jfieldId == IntPtr.Zero)
					mId_jfieldId = JNIEnv.GetFieldID (class_ref, "mId", "I");
				return JNIEnv.GetIntField (Handle, mId_jfieldId);
			}
			set {
				if (mId_jfieldId == IntPtr.Zero)
					mId_jfieldId = JNIEnv.GetFieldID (class_ref, "mId", "I");
				JNIEnv.SetField (Handle, mId_jfieldId, value);
			}
		}

		/// <summary>
		/// Works the same way as MActingTime but is bound to the Java string field mOffsetTime.
		/// </summary>
		static IntPtr mOffsetTime_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mOffsetTime']"
		[Register ("mOffsetTime")]
		protected string MOffsetTime {
			get {
				if (mOffsetTime_jfieldId == IntPtr.Zero)
					mOffsetTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mOffsetTime", "Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, mOffsetTime_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mOffsetTime_jfieldId == IntPtr.Zero)
					mOffsetTime_jfieldId = JNIEnv.GetFieldID (class_ref, "mOffsetTime", "Ljava/lang/String;");
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, mOffsetTime_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr mSnackSize_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mSnackSize']"
		[Register ("mSnackSize")]
		protected unsafe global::Java.Lang.Double MSnackSize {
			get {
				if (mSnackSize_jfieldId == IntPtr.Zero)
					mSnackSize_jfieldId = JNIEnv.GetFieldID (class_ref, "mSnackSize", "Ljava/lang/Double;");
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.GetObjectField (Handle, mSnackSize_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSnackSize_jfieldId == IntPtr.Zero)
					mSnackSize_jfieldId = JNIEnv.GetFieldID (class_ref, "mSnackSize", "Ljava/lang/Double;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mSnackSize_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static IntPtr mTimeStamp_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/field[@name='mTimeStamp']"
		[Register ("mTimeStamp")]
		protected unsafe global::Java.Util.GregorianCalendar MTimeStamp {
			get {
				if (mTimeStamp_jfieldId == IntPtr.Zero)
					mTimeStamp_jfieldId = JNIEnv.GetFieldID (class_ref, "mTimeStamp", "Ljava/util/GregorianCalendar;");
				// The signature must match the Java declaration of mTimeStamp as
				// java.util.GregorianCalendar exactly, or GetFieldID fails.
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.GetObjectField (Handle, mTimeStamp_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mTimeStamp_jfieldId == IntPtr.Zero)
					mTimeStamp_jfieldId = JNIEnv.GetFieldID (class_ref, "mTimeStamp", "Ljava/util/GregorianCalendar;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mTimeStamp_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handle to the Java class. FindClass fills it through the ref parameter on the first use
		/// of class_ref, and every field, method and constructor lookup in this type reuses it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings", ref java_class_handle);
			}
		}

		/// <summary>
		/// The getters below call this class's own Java implementation here when the runtime object
		/// is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The getters compare GetType() against this value to tell a plain instance from a managed
		/// subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BolusAdvancedSettings); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. transfer says whether this
		/// wrapper takes over the given reference, as when GetObject builds a peer for a Java
		/// instance handed to managed code.
		/// </summary>
		protected BolusAdvancedSettings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/constructor[@name='BolusAdvancedSettings' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public BolusAdvancedSettings () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the Java object already exists and this managed peer is being
			// attached to it, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java object of its own matching Java type, so
				// creation goes through GetType() rather than class_ref.
				if (GetType () != typeof (BolusAdvancedSettings)) {
					// Creation is split into two steps: the allocated object's local reference
					// becomes this wrapper's Handle, and only then does FinishCreateInstance run
					// the "()V" constructor on it.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For the exact type, the constructor is resolved against class_ref and cached in
				// id_ctor. Allocation and initialization then follow the same two steps.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Holds the delegate Java invokes for getActingTime on an object whose managed type
		/// overrides ActingTime. It is built once by the handler below.
		/// </summary>
		static Delegate cb_getActingTime;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on ActingTime names this handler, and the runtime finds it by
		/// that name; no code shown here calls it directly.
		/// </summary>
		static Delegate GetGetActingTimeHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetActingTime so that managed exceptions are
			// dealt with at the JNI boundary instead of unwinding through Java frames.
			if (cb_getActingTime == null)
				cb_getActingTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActingTime);
			return cb_getActingTime;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the calling thread's JNI environment, and native__this
		/// is the Java object whose getter was called.
		/// </summary>
		static IntPtr n_GetActingTime (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference belongs to the Java caller and must not
			// be released here. GetObject returns the managed peer for that object.
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the managed property, which may be an override, and returns the value to the
			// Java caller as a new Java string reference.
			return JNIEnv.NewString (__this.ActingTime);
		}
#pragma warning restore 0169

		static IntPtr id_getActingTime;
		public virtual unsafe string ActingTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getActingTime' and count(parameter)=0]"
			[Register ("getActingTime", "()Ljava/lang/String;", "GetGetActingTimeHandler")]
			get {
				if (id_getActingTime == IntPtr.Zero)
					id_getActingTime = JNIEnv.GetMethodID (class_ref, "getActingTime", "()Ljava/lang/String;");
				// For the exact type this is a normal virtual call. For a subclass it is a
				// nonvirtual call to this class's Java method, because the subclass's Java getter
				// routes back into the managed override, and a virtual call from base.ActingTime
				// would re-enter it.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getActingTime), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getActingTime", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getBolusIncrement;
#pragma warning disable 0169
		static Delegate GetGetBolusIncrementHandler ()
		{
			if (cb_getBolusIncrement == null)
				cb_getBolusIncrement = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBolusIncrement);
			return cb_getBolusIncrement;
		}

		static IntPtr n_GetBolusIncrement (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BolusIncrement);
		}
#pragma warning restore 0169

		static IntPtr id_getBolusIncrement;
		public virtual unsafe global::Java.Lang.Double BolusIncrement {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getBolusIncrement' and count(parameter)=0]"
			[Register ("getBolusIncrement", "()Ljava/lang/Double;", "GetGetBolusIncrementHandler")]
			get {
				if (id_getBolusIncrement == IntPtr.Zero)
					id_getBolusIncrement = JNIEnv.GetMethodID (class_ref, "getBolusIncrement", "()Ljava/lang/Double;");
				// Dispatches the same way as ActingTime. GetObject takes over the local reference
				// returned by either call.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getBolusIncrement), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBolusIncrement", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getBolusInsulinId;
#pragma warning disable 0169
		static Delegate GetGetBolusInsulinIdHandler ()
		{
			// The delegate returns int, because a Java int crosses JNI as a plain value with no
			// reference to convert.
			if (cb_getBolusInsulinId == null)
				cb_getBolusInsulinId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetBolusInsulinId);
			return cb_getBolusInsulinId;
		}

		static int n_GetBolusInsulinId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BolusInsulinId;
		}
#pragma warning restore 0169

		static IntPtr id_getBolusInsulinId;
		public virtual int BolusInsulinId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getBolusInsulinId' and count(parameter)=0]"
			[Register ("getBolusInsulinId", "()I", "GetGetBolusInsulinIdHandler")]
			get {
				if (id_getBolusInsulinId == IntPtr.Zero)
					id_getBolusInsulinId = JNIEnv.GetMethodID (class_ref, "getBolusInsulinId", "()I");
				// CallIntMethod and its nonvirtual form return the int directly, with no reference
				// to release.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getBolusInsulinId);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBolusInsulinId", "()I"));
			}
		}

		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetId);
			return cb_getId;
		}

		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}
#pragma warning restore 0169

		static IntPtr id_getId;
		public virtual int Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()I");
				// Trace for a managed subclass S that overrides Id and calls base.Id. GetType() is
				// S, not BolusAdvancedSettings, so CallNonvirtualIntMethod runs this class's Java
				// getId and returns its result. A virtual call would go Java getId → n_GetId →
				// S.Id → base.Id again, without end.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getId);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getId", "()I"));
			}
		}

		static Delegate cb_getOffsetTime;
#pragma warning disable 0169
		static Delegate GetGetOffsetTimeHandler ()
		{
			if (cb_getOffsetTime == null)
				cb_getOffsetTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOffsetTime);
			return cb_getOffsetTime;
		}

		static IntPtr n_GetOffsetTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the same way as n_GetActingTime, but for OffsetTime.
			return JNIEnv.NewString (__this.OffsetTime);
		}
#pragma warning restore 0169

		static IntPtr id_getOffsetTime;
		public virtual unsafe string OffsetTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getOffsetTime' and count(parameter)=0]"
			[Register ("getOffsetTime", "()Ljava/lang/String;", "GetGetOffsetTimeHandler")]
			get {
				if (id_getOffsetTime == IntPtr.Zero)
					id_getOffsetTime = JNIEnv.GetMethodID (class_ref, "getOffsetTime", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getOffsetTime), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOffsetTime", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSnackSize;
#pragma warning disable 0169
		static Delegate GetGetSnackSizeHandler ()
		{
			if (cb_getSnackSize == null)
				cb_getSnackSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSnackSize);
			return cb_getSnackSize;
		}

		static IntPtr n_GetSnackSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands the managed Double wrapper back to Java as a local reference to the Java
			// object behind it.
			return JNIEnv.ToLocalJniHandle (__this.SnackSize);
		}
#pragma warning restore 0169

		static IntPtr id_getSnackSize;
		public virtual unsafe global::Java.Lang.Double SnackSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getSnackSize' and count(parameter)=0]"
			[Register ("getSnackSize", "()Ljava/lang/Double;", "GetGetSnackSizeHandler")]
			get {
				if (id_getSnackSize == IntPtr.Zero)
					id_getSnackSize = JNIEnv.GetMethodID (class_ref, "getSnackSize", "()Ljava/lang/Double;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getSnackSize), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSnackSize", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTimeStamp;
#pragma warning disable 0169
		static Delegate GetGetTimeStampHandler ()
		{
			if (cb_getTimeStamp == null)
				cb_getTimeStamp = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTimeStamp);
			return cb_getTimeStamp;
		}

		static IntPtr n_GetTimeStamp (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The returned reference points at the calendar object itself, not at a copy of its
			// date.
			return JNIEnv.ToLocalJniHandle (__this.TimeStamp);
		}
#pragma warning restore 0169

		static IntPtr id_getTimeStamp;
		public virtual unsafe global::Java.Util.GregorianCalendar TimeStamp {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='BolusAdvancedSettings']/method[@name='getTimeStamp' and count(parameter)=0]"
			[Register ("getTimeStamp", "()Ljava/util/GregorianCalendar;", "GetGetTimeStampHandler")]
			get {
				if (id_getTimeStamp == IntPtr.Zero)
					id_getTimeStamp = JNIEnv.GetMethodID (class_ref, "getTimeStamp", "()Ljava/util/GregorianCalendar;");
				// Changes made through the returned wrapper act on whatever calendar object the
				// Java getter returned.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getTimeStamp), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTimeStamp", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
