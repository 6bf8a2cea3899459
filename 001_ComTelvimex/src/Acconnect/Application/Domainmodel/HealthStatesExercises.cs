/*
 * Exposes a serializable Java class and its nested enum to C# through JNI, as read-only properties
 * Effect, Id, Timestamp, Title and Type plus the enum's constants, ValueOf and Values. Each getter
 * looks up its Java method ID once, keeps it in a static field, and then calls into Java, choosing
 * a virtual or non-virtual call by comparing the runtime type with ThresholdType. The n_ callbacks
 * and the Get…Handler methods carry calls the other way: when Java invokes a getter on an object
 * backed by a C# subclass, they find the C# wrapper and convert its property value into a JNI
 * value. Every ID lookup goes through class_ref, which resolves the Java class on first use and
 * then reuses the handle kept in java_class_handle.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Domainmodel
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']"
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises", DoNotGenerateAcw=true)]
	public class HealthStatesExercises : global::Java.Lang.Object, global::Java.IO.ISerializable
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='COMBO']"
		[Register ("COMBO")]
		public const string Combo = "COMBO";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='EVENTS_DEFAULT_VAL']"
		[Register ("EVENTS_DEFAULT_VAL")]
		public const int EventsDefaultVal = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='EVENTS_MAX_VAL']"
		[Register ("EVENTS_MAX_VAL")]
		public const int EventsMaxVal = (int) 50;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='EVENTS_MIN_VAL']"
		[Register ("EVENTS_MIN_VAL")]
		public const int EventsMinVal = (int) 0;
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='EXERCISE']"
		[Register ("EXERCISE")]
		public const string Exercise = "EXERCISE";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='HEALTH_STATE']"
		[Register ("HEALTH_STATE")]
		public const string HealthState = "HEALTH_STATE";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/field[@name='NONE']"
		[Register ("NONE")]
		public const string None = "NONE";

		/// <summary>
		/// Holds the resolved Java class handle; it is zero until class_ref is first read, and
		/// FindClass fills it through the ref argument.
		/// </summary>
		internal static IntPtr java_class_handle;

		// This is not public because we have a C# property with the same name
		internal static IntPtr class_ref {
			// FindClass receives the cached handle by ref, so the class is looked up when the
			// field is still zero and the stored handle is returned after that.
			get { return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises", ref java_class_handle); }
		}
		// This is not public because we have a C# property with the same name

		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType name the Java class and C# type where this
			// wrapper's own implementation sits; the getters compare GetType() against
			// ThresholdType to choose how they call Java.
			get { return class_ref; }
		}
		// This is not public because we have a C# property with the same name

		protected override global::System.Type ThresholdType {
			// The typeof here is why a C# subclass never equals ThresholdType, which sends its
			// getter calls down the non-virtual path.
			get { return typeof (HealthStatesExercises); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer states whether the wrapper takes over
		/// the given reference (for example TransferLocalRef) or leaves it with the caller
		/// (DoNotTransfer).
		/// </summary>
		protected HealthStatesExercises (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the no-argument Java constructor, resolved on the first direct
		/// construction of this exact type.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises']/constructor[@name='HealthStatesExercises' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe HealthStatesExercises () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the base constructor has already attached a Java handle, this C# object is a peer
			// of an existing Java instance, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A C# subclass is being constructed, so the Java object is created from the
				// subclass's own Java type, found through GetType(), rather than from this class;
				// otherwise Java would never route calls back to the subclass's overrides.
				if (GetType () != typeof (HealthStatesExercises)) {
					// The handle is attached before FinishCreateInstance runs the Java
					// constructor, so any Java code that calls back during construction can
					// already find this C# object.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// On the exact type, the constructor ID is resolved once from class_ref and reused
				// on every later construction.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Same two-step creation as the subclass branch, but it uses the cached class and
				// constructor ID instead of looking the type up again.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-C# getEffect callback; holding it in a static field
		/// keeps the delegate alive for as long as native code may call it.
		/// </summary>
		static Delegate cb_getEffect;
		/// <summary>
		/// Named in the third argument of the Register attribute on Effect, so it is found by that
		/// name when the Java side of a subclass needs its native method bound; the delegate is
		/// built once.
		/// </summary>
		static Delegate GetGetEffectHandler ()
		{
			if (cb_getEffect == null)
				cb_getEffect = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetEffect));
			return cb_getEffect;
		}

		/// <summary>
		/// Java-to-C# entry point: DoNotTransfer leaves native__this with the caller, and
		/// ToLocalJniHandle hands back a new local reference that the JVM side then owns.
		/// </summary>
		static IntPtr n_GetEffect (IntPtr jnienv, IntPtr native__this)
		{
			HealthStatesExercises __this = global::Java.Lang.Object.GetObject<HealthStatesExercises> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Effect);
		}

		static IntPtr id_getEffect;
#pragma warning disable 1591
		/// <summary>
		/// Returns java.lang.Integer, not int, so Java can report no effect as null and C# gets
		/// null instead of a number.
		/// </summary>
		public virtual global::Java.Lang.Integer Effect {
			[Register ("getEffect", "()Ljava/lang/Integer;", "GetGetEffectHandler")]
			get {
				if (id_getEffect == IntPtr.Zero)
					id_getEffect = JNIEnv.GetMethodID (class_ref, "getEffect", "()Ljava/lang/Integer;");
				// On the exact bound type a normal virtual call is correct; for a C# subclass a
				// virtual call would dispatch back into the subclass's override through
				// n_GetEffect, so the else branch makes a non-virtual call into this class's Java
				// implementation instead.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (Handle, id_getEffect), JniHandleOwnership.TransferLocalRef);
				// The non-virtual branch looks up the method ID on each call instead of caching
				// it, and TransferLocalRef lets the wrapper release the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEffect", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 1591

		static Delegate cb_getId;
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetId));
			return cb_getId;
		}

		/// <summary>
		/// Returns the C# Id as a plain jint, so unlike the object getters no JNI handle is
		/// created.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			HealthStatesExercises __this = global::Java.Lang.Object.GetObject<HealthStatesExercises> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}

		static IntPtr id_getId;
#pragma warning disable 1591
		/// <summary>
		/// A primitive int result needs no ownership handling, so CallIntMethod's value is returned
		/// as is.
		/// </summary>
		public virtual int Id {
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()I");
				// Same virtual or non-virtual choice as Effect, made so that a C# override of Id
				// is not called recursively from Java.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getId);
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getId", "()I"));
			}
		}
#pragma warning restore 1591

		static Delegate cb_getTimestamp;
		static Delegate GetGetTimestampHandler ()
		{
			if (cb_getTimestamp == null)
				cb_getTimestamp = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetTimestamp));
			return cb_getTimestamp;
		}

		static IntPtr n_GetTimestamp (IntPtr jnienv, IntPtr native__this)
		{
			HealthStatesExercises __this = global::Java.Lang.Object.GetObject<HealthStatesExercises> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The GregorianCalendar wrapper is turned into a local JNI reference for the Java
			// caller, who owns that reference from then on.
			return JNIEnv.ToLocalJniHandle (__this.Timestamp);
		}

		static IntPtr id_getTimestamp;
#pragma warning disable 1591
		/// <summary>
		/// Returns a Java GregorianCalendar wrapper, not a DateTime, so any conversion is left to
		/// the caller.
		/// </summary>
		public virtual global::Java.Util.GregorianCalendar Timestamp {
			[Register ("getTimestamp", "()Ljava/util/GregorianCalendar;", "GetGetTimestampHandler")]
			get {
				if (id_getTimestamp == IntPtr.Zero)
					id_getTimestamp = JNIEnv.GetMethodID (class_ref, "getTimestamp", "()Ljava/util/GregorianCalendar;");
				// The returned calendar reference is local; TransferLocalRef gives it to the
				// wrapper, which releases it.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod (Handle, id_getTimestamp), JniHandleOwnership.TransferLocalRef);
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTimestamp", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 1591

		static Delegate cb_getTitle;
		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetTitle));
			return cb_getTitle;
		}

		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			HealthStatesExercises __this = global::Java.Lang.Object.GetObject<HealthStatesExercises> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString builds a fresh Java string from the C# Title, and the Java caller receives
			// that local reference.
			return JNIEnv.NewString (__this.Title);
		}

		static IntPtr id_getTitle;
#pragma warning disable 1591
		public virtual string Title {
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")]
			get {
				if (id_getTitle == IntPtr.Zero)
					id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/String;");
				// GetString copies the Java string into a C# string, and TransferLocalRef releases
				// the local reference afterwards.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef);
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTitle", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 1591

		static Delegate cb_getType;
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetType));
			return cb_getType;
		}

		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			HealthStatesExercises __this = global::Java.Lang.Object.GetObject<HealthStatesExercises> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the enum wrapper back into a local JNI reference so Java gets the same enum
			// object it would get from the Java getter.
			return JNIEnv.ToLocalJniHandle (__this.Type);
		}

		static IntPtr id_getType;
#pragma warning disable 1591
		/// <summary>
		/// Returns a wrapper around one of the Java enum's constants rather than a C# enum, so it
		/// can be compared with the static members of HeEventType.
		/// </summary>
		public virtual HealthStatesExercises.HeEventType Type {
			[Register ("getType", "()Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;", "GetGetTypeHandler")]
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<HealthStatesExercises.HeEventType> (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
				return global::Java.Lang.Object.GetObject<HealthStatesExercises.HeEventType> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getType", "()Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;")), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 1591

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']"
		[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType", DoNotGenerateAcw=true)]
		public sealed class HeEventType : global::Java.Lang.Enum
		{

			/// <summary>
			/// JNI field ID of the Combination constant, looked up on first access and reused after
			/// that.
			/// </summary>
			static IntPtr Combination_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/field[@name='Combination']"
			[Register ("Combination")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType Combination {
				get {
					if (Combination_jfieldId == IntPtr.Zero)
						Combination_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Combination", "Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
					// The static field is read from Java on every access, and GetObject wraps the
					// returned local reference, releasing it through TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType> (JNIEnv.GetStaticObjectField (class_ref, Combination_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr Exercise_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/field[@name='Exercise']"
			[Register ("Exercise")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType Exercise {
				get {
					if (Exercise_jfieldId == IntPtr.Zero)
						Exercise_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "Exercise", "Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
					// Same pattern as Combination: the field ID is cached, and the constant's
					// value is fetched from Java on each read.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType> (JNIEnv.GetStaticObjectField (class_ref, Exercise_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr HealthState_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/field[@name='HealthState']"
			[Register ("HealthState")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType HealthState {
				get {
					if (HealthState_jfieldId == IntPtr.Zero)
						HealthState_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HealthState", "Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
					// Reads the HealthState constant from the Java enum class through its cached
					// field ID.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType> (JNIEnv.GetStaticObjectField (class_ref, HealthState_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr None_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/field[@name='None']"
			[Register ("None")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType None {
				get {
					if (None_jfieldId == IntPtr.Zero)
						None_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "None", "Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
					// Reads the None constant; like the other three, it goes through the enum's
					// own class_ref, not the outer class's.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType> (JNIEnv.GetStaticObjectField (class_ref, None_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// A separate class-handle cache for the nested enum; it shares nothing with the outer
			/// class's java_class_handle.
			/// </summary>
			internal static IntPtr java_class_handle;

			// This is not public because we have a C# property with the same name
			internal static new IntPtr class_ref {
				// The new modifier hides the outer class_ref, so every lookup inside HeEventType
				// resolves against the enum's own Java class.
				get { return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType", ref java_class_handle); }
			}
			// This is not public because we have a C# property with the same name
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}
			// This is not public because we have a C# property with the same name
			protected override global::System.Type ThresholdType {
				get { return typeof (HealthStatesExercises.HeEventType); }
			}

			/// <summary>
			/// Internal, so C# code outside this assembly cannot create enum instances; values come
			/// only from Java through the constants, ValueOf and Values.
			/// </summary>
			internal HeEventType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;", "")]
			public static unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
				// The C# name becomes a local Java string that is passed as the single JValue
				// argument.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// Java's enum valueOf throws IllegalArgumentException for a name that matches
					// no constant and NullPointerException for a null name, and such errors
					// surface here as Java exceptions.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
				} finally {
					// The finally block deletes the temporary string reference whether valueOf
					// returns or throws, so repeated calls do not build up local references.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='HealthStatesExercises.HeEventType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;", "")]
			public static unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType[] Values ()
			{
				// The static method ID is resolved once from the enum class and cached.
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/acconnect/application/domainmodel/HealthStatesExercises$HeEventType;");
				// Java's values() returns a new array on each call; GetArray copies it into a C#
				// array of wrappers of the given element type, and TransferLocalRef releases the
				// Java array reference.
				return (global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises.HeEventType));
			}

		}

	}
}
