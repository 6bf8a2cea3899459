/*
 * Lets C# code call the Java Deserializer class through JNI and lets Java call back into C#
 * subclasses that override its methods. Each Java method is served by a cached method ID used by
 * the public virtual wrapper, a cached delegate from a connector named by the Register attribute,
 * and a static n_ callback entered when a managed override exists. Calls turn strings, byte arrays
 * and peers into JNI arguments, choose virtual or non-virtual dispatch by comparing the runtime
 * type with ThresholdType, and wrap the returned local reference in a managed peer. The Java class
 * is resolved once through class_ref.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/Deserializer", DoNotGenerateAcw=true)]
	public class Deserializer : global::Java.Lang.Object {

		/// <summary>
		/// Holds the JNI class reference that FindClass fills on the first read of class_ref. It
		/// starts as IntPtr.Zero and is passed by ref, so later reads reuse the stored handle
		/// instead of searching for the class again.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// The non-subclass constructor path and every method ID lookup below go through this
		/// property, so the Java class is resolved the first time any of them runs. The class name
		/// here has to match the one in the Register attribute on the type.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/Deserializer", ref java_class_handle);
			}
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the Java class this binding stands for. The wrappers
		/// pass it to CallNonvirtualObjectMethod so that a managed subclass reaches the
		/// Deserializer implementation in Java rather than its own override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each wrapper compares GetType() with this value. Equal means the instance is a plain
		/// Deserializer and a virtual JNI call is made; anything else means a managed subclass, and
		/// the call goes non-virtually to ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (Deserializer); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. The transfer value says
		/// whether this peer takes over the JNI reference or leaves it with whoever passed it in.
		/// </summary>
		protected Deserializer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI method ID of the Java constructor that takes one Encrypter. It is filled on
		/// the first direct construction of a plain Deserializer and reused after that.
		/// </summary>
		static IntPtr id_ctor_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/constructor[@name='Deserializer' and count(parameter)=1 and parameter[1][@type='com.telvimex.bluenileupgraderandroidcomponent.Encrypter']]"
		[Register (".ctor", "(Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)V", "")]
		public unsafe Deserializer (global::Com.Telvimex.Bluenileupgraderandroidcomponent.Encrypter p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this peer, for instance
			// when the runtime activates it from the Java side, so no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// One stack slot holds the single constructor argument. Stack memory lasts only for
			// this call, which is enough because both creation paths consume the slot before
			// returning.
			JValue* __args = stackalloc JValue [1];
			// A null Encrypter goes to Java as a null reference (IntPtr.Zero). Otherwise the
			// existing handle of the Encrypter peer is passed as is, with no new reference created
			// for it.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			// A managed subclass must get an instance of its own Java callable wrapper class
			// rather than the base Java class, so that Java calls to overridden methods come back
			// into the subclass. The type-based overloads find that class from GetType().
			if (GetType () != typeof (Deserializer)) {
				// StartCreateInstance allocates the Java object and returns a local reference.
				// TransferLocalRef lets SetHandle take ownership of it, so this code does not
				// delete it.
				SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)V", __args), JniHandleOwnership.TransferLocalRef);
				// The Java constructor runs only after the handle is set, so the peer is already
				// known when the constructor body executes and any callback it makes can reach
				// this object.
				Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)V", __args);
				// Leaves before the base-class path below, which would otherwise allocate a second
				// Java object for the same peer.
				return;
			}

			// Only an exact Deserializer reaches this point. The constructor ID is looked up once
			// against class_ref using the JNI name <init> and the signature that takes an
			// Encrypter and returns void.
			if (id_ctor_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_ == IntPtr.Zero)
				id_ctor_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)V");
			// The same two-step creation as the subclass path, but addressed by the cached class
			// reference and method ID instead of by type and signature string.
			SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_, __args), JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the object allocated just above, with the Encrypter
			// slot prepared earlier.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_, __args);
		}

		/// <summary>
		/// Delegate for the deserializeBolusAdvancedSettings callback, cached after the first
		/// request so later registrations reuse one wrapper instead of building another.
		/// </summary>
		static Delegate cb_deserializeBolusAdvancedSettings_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Connector that the Register attribute on DeserializeBolusAdvancedSettings names. The
		/// runtime calls it by that name when it registers a managed subclass with Java, so no C#
		/// code calls it directly.
		/// </summary>
		static Delegate GetDeserializeBolusAdvancedSettings_arrayBHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_DeserializeBolusAdvancedSettings_arrayB so
			// that managed exceptions are handed back to Java instead of crossing the native
			// boundary. The Func shape is JNIEnv pointer, receiver and one object argument,
			// returning an object handle.
			if (cb_deserializeBolusAdvancedSettings_arrayB == null)
				cb_deserializeBolusAdvancedSettings_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeBolusAdvancedSettings_arrayB);
			return cb_deserializeBolusAdvancedSettings_arrayB;
		}

		/// <summary>
		/// Java enters here when deserializeBolusAdvancedSettings is called on an object whose
		/// managed class overrides it. It converts the JNI arguments, calls the C# virtual method,
		/// and converts the result back to a JNI handle.
		/// </summary>
		static IntPtr n_DeserializeBolusAdvancedSettings_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Finds the managed peer for the Java receiver. DoNotTransfer is used because the
			// reference belongs to the JNI call frame, not to this method.
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java byte array into a new managed array that the override can read and
			// change.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// The BolusAdvancedSettings the override returns becomes a new local JNI reference,
			// which Java receives as the return value.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DeserializeBolusAdvancedSettings (p0));
			// Writes the managed array back into the Java array, so byte changes made by the
			// override are seen by the Java caller. When Java passed null there is no array to
			// write to.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeBolusAdvancedSettings, which takes a Java byte[] and
		/// returns a BolusAdvancedSettings. The wrapper below fills it on its first call and uses
		/// it for every later virtual call.
		/// </summary>
		static IntPtr id_deserializeBolusAdvancedSettings_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeBolusAdvancedSettings' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("deserializeBolusAdvancedSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings;", "GetDeserializeBolusAdvancedSettings_arrayBHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings DeserializeBolusAdvancedSettings (byte[] p0)
		{
			// Resolved against class_ref, so the ID names the Deserializer declaration; a virtual
			// JNI call with it still runs the Java object's own implementation.
			if (id_deserializeBolusAdvancedSettings_arrayB == IntPtr.Zero)
				id_deserializeBolusAdvancedSettings_arrayB = JNIEnv.GetMethodID (class_ref, "deserializeBolusAdvancedSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings;");
			// Copies the managed bytes into a fresh Java array. The Java method works on this
			// copy, not on p0 itself, until the copy-back in the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			// The finally block runs even if the Java call throws, so a non-null input's temporary
			// array is still copied back and released.
			try {
				// The array handle is the only JNI argument and sits in one stack slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Filled by GetObject with TransferLocalRef, so the returned peer takes over the
				// local reference Java returned and the caller has none left to free.
				global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings __ret;
				// Exact type: virtual call through the cached ID. Managed subclass: non-virtual
				// call to the Deserializer implementation, with the ID looked up on each call, so
				// a subclass override that calls base does not loop back into itself.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeBolusAdvancedSettings_arrayB, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusAdvancedSettings> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeBolusAdvancedSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusAdvancedSettings;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Only a non-null input produced a Java array. Then any changes Java made are
				// copied into p0 before the local reference is deleted, giving the byte buffer
				// in-out behaviour.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					// Deletion has to come after the copy-back, because the copy reads from this
					// handle.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the deserializeBolusSettings callback, built once by the connector
		/// below.
		/// </summary>
		static Delegate cb_deserializeBolusSettings_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Connector looked up by name from the Register attribute on DeserializeBolusSettings when
		/// a managed subclass is registered.
		/// </summary>
		static Delegate GetDeserializeBolusSettings_arrayBHandler ()
		{
			// The first request builds the exception-wrapping delegate around
			// n_DeserializeBolusSettings_arrayB; later requests get the same instance back.
			if (cb_deserializeBolusSettings_arrayB == null)
				cb_deserializeBolusSettings_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeBolusSettings_arrayB);
			return cb_deserializeBolusSettings_arrayB;
		}

		/// <summary>
		/// Java-to-managed bridge for deserializeBolusSettings. It uses the same in-out byte-array
		/// handling as the BolusAdvancedSettings callback and returns a BolusSettings handle.
		/// </summary>
		static IntPtr n_DeserializeBolusSettings_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed copy is separate from the Java array, so only the write-back below makes
			// edits by the override visible to Java.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// ToLocalJniHandle gives Java a fresh local reference to the BolusSettings object the
			// override returned.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.DeserializeBolusSettings (p0));
			// The write-back happens after the override has finished, so Java sees the final state
			// of the bytes.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for deserializeBolusSettings, byte[] to BolusSettings. Only the exact-type
		/// branch of DeserializeBolusSettings uses it.
		/// </summary>
		static IntPtr id_deserializeBolusSettings_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeBolusSettings' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("deserializeBolusSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusSettings;", "GetDeserializeBolusSettings_arrayBHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings DeserializeBolusSettings (byte[] p0)
		{
			// Zero means the ID is not resolved yet. The first call stores it in the static field,
			// and all instances share it from then on.
			if (id_deserializeBolusSettings_arrayB == IntPtr.Zero)
				id_deserializeBolusSettings_arrayB = JNIEnv.GetMethodID (class_ref, "deserializeBolusSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusSettings;");
			// Java receives a copy of p0, created here and released in the finally block.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings __ret;
				// Same dispatch rule as DeserializeBolusAdvancedSettings: virtual for a plain
				// Deserializer, non-virtual against ThresholdClass for a managed subclass.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeBolusSettings_arrayB, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.BolusSettings> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeBolusSettings", "([B)Lcom/telvimex/acconnect/application/domainmodel/calc/BolusSettings;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// For a null p0 nothing is copied back or deleted. For a non-null p0 the Java copy
				// is synced into p0 and then freed.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Holds the wrapped deserializeBoolean callback once it has been created.
		/// </summary>
		static Delegate cb_deserializeBoolean_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for the Register attribute of DeserializeBoolean, invoked by name during
		/// native method registration.
		/// </summary>
		static Delegate GetDeserializeBoolean_Ljava_lang_String_Handler ()
		{
			// Built lazily. The Func shape is the same three-handle form that each one-argument
			// method in this class uses.
			if (cb_deserializeBoolean_Ljava_lang_String_ == null)
				cb_deserializeBoolean_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeBoolean_Ljava_lang_String_);
			return cb_deserializeBoolean_Ljava_lang_String_;
		}

		/// <summary>
		/// Called from Java for a managed override of deserializeBoolean. The String argument
		/// arrives as a handle and is turned into a managed string before the override runs.
		/// </summary>
		static IntPtr n_DeserializeBoolean_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetString copies the Java string's characters into a managed string. DoNotTransfer
			// leaves the argument reference owned by the JNI frame.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java.Lang.Boolean result goes back as a new local reference. Unlike the
			// byte-array callbacks there is nothing to copy back, since the argument was a string.
			return JNIEnv.ToLocalJniHandle (__this.DeserializeBoolean (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeBoolean. It takes a Java String and returns a boxed
		/// java.lang.Boolean rather than a primitive, so the C# result is a Java.Lang.Boolean peer
		/// and the call goes through CallObjectMethod.
		/// </summary>
		static IntPtr id_deserializeBoolean_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeBoolean' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeBoolean", "(Ljava/lang/String;)Ljava/lang/Boolean;", "GetDeserializeBoolean_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Boolean DeserializeBoolean (string p0)
		{
			// Resolved on the first call against class_ref, then reused.
			if (id_deserializeBoolean_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeBoolean_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeBoolean", "(Ljava/lang/String;)Ljava/lang/Boolean;");
			// Creates a Java String copy of p0 as a local reference, which the finally block
			// deletes. Strings get no copy-back step, unlike the byte[] wrappers.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Boolean __ret;
				// Exact-type check picks virtual dispatch or the non-virtual call on
				// ThresholdClass.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeBoolean_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeBoolean", "(Ljava/lang/String;)Ljava/lang/Boolean;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Runs on success and on exception alike, so the string argument's local reference
				// does not stay behind after the call.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for the deserializeCalendar callback.
		/// </summary>
		static Delegate cb_deserializeCalendar_Ljava_lang_Long_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute of DeserializeCalendar.
		/// </summary>
		static Delegate GetDeserializeCalendar_Ljava_lang_Long_Handler ()
		{
			if (cb_deserializeCalendar_Ljava_lang_Long_ == null)
				cb_deserializeCalendar_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeCalendar_Ljava_lang_Long_);
			return cb_deserializeCalendar_Ljava_lang_Long_;
		}

		/// <summary>
		/// Java-to-managed bridge for deserializeCalendar. The java.lang.Long argument is wrapped
		/// as a Java.Lang.Long peer, not converted to a C# long.
		/// </summary>
		static IntPtr n_DeserializeCalendar_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject with DoNotTransfer finds or creates a peer for the argument without taking
			// ownership of Java's reference.
			global::Java.Lang.Long p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The GregorianCalendar peer returned by the override is turned into a local reference
			// for Java.
			return JNIEnv.ToLocalJniHandle (__this.DeserializeCalendar (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for deserializeCalendar, which maps a boxed java.lang.Long to a
		/// java.util.GregorianCalendar.
		/// </summary>
		static IntPtr id_deserializeCalendar_Ljava_lang_Long_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeCalendar' and count(parameter)=1 and parameter[1][@type='java.lang.Long']]"
		[Register ("deserializeCalendar", "(Ljava/lang/Long;)Ljava/util/GregorianCalendar;", "GetDeserializeCalendar_Ljava_lang_Long_Handler")]
		public virtual unsafe global::Java.Util.GregorianCalendar DeserializeCalendar (global::Java.Lang.Long p0)
		{
			// The first call resolves the ID; later calls skip the lookup.
			if (id_deserializeCalendar_Ljava_lang_Long_ == IntPtr.Zero)
				id_deserializeCalendar_Ljava_lang_Long_ = JNIEnv.GetMethodID (class_ref, "deserializeCalendar", "(Ljava/lang/Long;)Ljava/util/GregorianCalendar;");
			// There is no try/finally here, unlike the string and array wrappers. The argument is
			// the handle of an existing peer, so no temporary JNI reference is made that would
			// need deleting.
			JValue* __args = stackalloc JValue [1];
			// A null Long is sent as a null reference, so handling null is left to the Java
			// method.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Java.Util.GregorianCalendar __ret;
			// A plain Deserializer gets a virtual call through the cached ID; a subclass gets a
			// non-virtual call on ThresholdClass.
			if (((object) this).GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeCalendar_Ljava_lang_Long_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeCalendar", "(Ljava/lang/Long;)Ljava/util/GregorianCalendar;"), __args), JniHandleOwnership.TransferLocalRef);
			// Because of TransferLocalRef, the GregorianCalendar peer owns the Java result.
			return __ret;
		}

		/// <summary>
		/// Cache for the deserializeEncryptedBgEventType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedBgEventType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedBgEventType, found by name through its Register
		/// attribute.
		/// </summary>
		static Delegate GetDeserializeEncryptedBgEventType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedBgEventType_Ljava_lang_String_ == null)
				cb_deserializeEncryptedBgEventType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedBgEventType_Ljava_lang_String_);
			return cb_deserializeEncryptedBgEventType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge from Java into a managed override. It converts the String argument and returns
		/// the override's LogBookEntry.BgEventType as a local handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedBgEventType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed copy of the Java string is what the override receives. Java keeps
			// ownership of the original reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedBgEventType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeEncryptedBgEventType. The return type is the nested Java
		/// class LogBookEntry$BgEventType, so the JNI signature uses a dollar sign where C# writes
		/// LogBookEntry.BgEventType.
		/// </summary>
		static IntPtr id_deserializeEncryptedBgEventType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedBgEventType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedBgEventType", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "GetDeserializeEncryptedBgEventType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType DeserializeEncryptedBgEventType (string p0)
		{
			// The JNI lookup must use the $ form of the nested class name; the dotted C# form
			// would not match the Java method.
			if (id_deserializeEncryptedBgEventType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedBgEventType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedBgEventType", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
			// Temporary Java String for p0, released in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType __ret;
				// Dispatch by exact type, so a subclass override that calls base reaches the Java
				// implementation instead of itself.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedBgEventType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedBgEventType", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the temporary argument string whether or not the Java call succeeded.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedDayStatus callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedDayStatus_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Registration connector for DeserializeEncryptedDayStatus.
		/// </summary>
		static Delegate GetDeserializeEncryptedDayStatus_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedDayStatus_Ljava_lang_String_ == null)
				cb_deserializeEncryptedDayStatus_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedDayStatus_Ljava_lang_String_);
			return cb_deserializeEncryptedDayStatus_Ljava_lang_String_;
		}

		/// <summary>
		/// Java calls this for a managed override of deserializeEncryptedDayStatus, passing the
		/// String as a handle and expecting a DayStatus handle back.
		/// </summary>
		static IntPtr n_DeserializeEncryptedDayStatus_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the incoming handle to a managed string without taking ownership of it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedDayStatus (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for deserializeEncryptedDayStatus, String to DayStatus, where DayStatus
		/// belongs to this component's own Java package.
		/// </summary>
		static IntPtr id_deserializeEncryptedDayStatus_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedDayStatus' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedDayStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;", "GetDeserializeEncryptedDayStatus_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus DeserializeEncryptedDayStatus (string p0)
		{
			if (id_deserializeEncryptedDayStatus_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedDayStatus_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedDayStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;");
			// The string is copied into Java here; the wrapper owns this local reference until the
			// finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus __ret;
				// Chooses the virtual or the non-virtual JNI call as the other wrappers do; the
				// result peer takes over the returned reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedDayStatus_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedDayStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string on every exit from the try block.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedDouble callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedDouble_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedDouble, named in its Register attribute.
		/// </summary>
		static Delegate GetDeserializeEncryptedDouble_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedDouble_Ljava_lang_String_ == null)
				cb_deserializeEncryptedDouble_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedDouble_Ljava_lang_String_);
			return cb_deserializeEncryptedDouble_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedDouble. The boxed Double result
		/// goes back to Java as an object reference, not as a primitive.
		/// </summary>
		static IntPtr n_DeserializeEncryptedDouble_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the Java.Lang.Double peer into the local reference Java
			// expects.
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedDouble (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedDouble. Because Java returns java.lang.Double, the call
		/// uses CallObjectMethod and the C# result is a Java.Lang.Double peer rather than a double.
		/// </summary>
		static IntPtr id_deserializeEncryptedDouble_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedDouble' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedDouble", "(Ljava/lang/String;)Ljava/lang/Double;", "GetDeserializeEncryptedDouble_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Double DeserializeEncryptedDouble (string p0)
		{
			if (id_deserializeEncryptedDouble_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedDouble_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedDouble", "(Ljava/lang/String;)Ljava/lang/Double;");
			// Argument string created for this call only.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Double __ret;
				// The exact-type check decides the dispatch route.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedDouble_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedDouble", "(Ljava/lang/String;)Ljava/lang/Double;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument reference on every outcome.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedEntryFieldType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedEntryFieldType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedEntryFieldType.
		/// </summary>
		static Delegate GetDeserializeEncryptedEntryFieldType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedEntryFieldType_Ljava_lang_String_ == null)
				cb_deserializeEncryptedEntryFieldType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedEntryFieldType_Ljava_lang_String_);
			return cb_deserializeEncryptedEntryFieldType_Ljava_lang_String_;
		}

		/// <summary>
		/// Java enters here for a managed override of deserializeEncryptedEntryFieldType; the
		/// String is converted in and the EntryFieldType returned as a local handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedEntryFieldType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedEntryFieldType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeEncryptedEntryFieldType, String to EntryFieldType.
		/// </summary>
		static IntPtr id_deserializeEncryptedEntryFieldType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedEntryFieldType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedEntryFieldType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;", "GetDeserializeEncryptedEntryFieldType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType DeserializeEncryptedEntryFieldType (string p0)
		{
			if (id_deserializeEncryptedEntryFieldType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedEntryFieldType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedEntryFieldType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;");
			// Temporary Java copy of p0, deleted in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType __ret;
				// Same exact-type test: virtual for a plain Deserializer, non-virtual through
				// ThresholdClass otherwise.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedEntryFieldType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedEntryFieldType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Deletes the argument's local reference even when the call throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedInt callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedInt_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedInt.
		/// </summary>
		static Delegate GetDeserializeEncryptedInt_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedInt_Ljava_lang_String_ == null)
				cb_deserializeEncryptedInt_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedInt_Ljava_lang_String_);
			return cb_deserializeEncryptedInt_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedInt, returning a java.lang.Integer
		/// handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedInt_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedInt (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedInt. It has the same Java signature as deserializeInt
		/// further down, but it is a separate Java method with its own cached ID.
		/// </summary>
		static IntPtr id_deserializeEncryptedInt_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedInt' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedInt", "(Ljava/lang/String;)Ljava/lang/Integer;", "GetDeserializeEncryptedInt_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Integer DeserializeEncryptedInt (string p0)
		{
			if (id_deserializeEncryptedInt_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedInt_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedInt", "(Ljava/lang/String;)Ljava/lang/Integer;");
			// Argument string, owned by this wrapper until the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Integer __ret;
				// The Java.Lang.Integer peer wraps the boxed result; the dispatch route depends on
				// the exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedInt_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedInt", "(Ljava/lang/String;)Ljava/lang/Integer;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedIntensity callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedIntensity_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedIntensity.
		/// </summary>
		static Delegate GetDeserializeEncryptedIntensity_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedIntensity_Ljava_lang_String_ == null)
				cb_deserializeEncryptedIntensity_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedIntensity_Ljava_lang_String_);
			return cb_deserializeEncryptedIntensity_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed bridge for deserializeEncryptedIntensity, converting the String argument
		/// and returning an Intensity handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedIntensity_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedIntensity (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeEncryptedIntensity, String to Intensity.
		/// </summary>
		static IntPtr id_deserializeEncryptedIntensity_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedIntensity' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedIntensity", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;", "GetDeserializeEncryptedIntensity_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity DeserializeEncryptedIntensity (string p0)
		{
			if (id_deserializeEncryptedIntensity_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedIntensity_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedIntensity", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;");
			// Temporary Java String, released in finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity __ret;
				// Virtual or non-virtual call according to the exact type, as in the other
				// wrappers.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedIntensity_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedIntensity", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string on every path.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedMealSize callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedMealSize_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedMealSize.
		/// </summary>
		static Delegate GetDeserializeEncryptedMealSize_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedMealSize_Ljava_lang_String_ == null)
				cb_deserializeEncryptedMealSize_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedMealSize_Ljava_lang_String_);
			return cb_deserializeEncryptedMealSize_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedMealSize, returning a MealSize
		/// handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedMealSize_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedMealSize (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for deserializeEncryptedMealSize, String to MealSize.
		/// </summary>
		static IntPtr id_deserializeEncryptedMealSize_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedMealSize' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedMealSize", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;", "GetDeserializeEncryptedMealSize_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize DeserializeEncryptedMealSize (string p0)
		{
			if (id_deserializeEncryptedMealSize_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedMealSize_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedMealSize", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize __ret;
				// The exact-type check picks the dispatch route; TransferLocalRef hands the result
				// reference to the MealSize peer.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedMealSize_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedMealSize", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedString callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedString_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedString.
		/// </summary>
		static Delegate GetDeserializeEncryptedString_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedString_Ljava_lang_String_ == null)
				cb_deserializeEncryptedString_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedString_Ljava_lang_String_);
			return cb_deserializeEncryptedString_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedString. It is the one callback here
		/// whose result is a string, so the return is made with NewString instead of
		/// ToLocalJniHandle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedString_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// NewString copies the managed string returned by the override into a new Java String
			// local reference, which Java receives as the result.
			return JNIEnv.NewString (__this.DeserializeEncryptedString (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedString, String to String.
		/// </summary>
		static IntPtr id_deserializeEncryptedString_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedString", "(Ljava/lang/String;)Ljava/lang/String;", "GetDeserializeEncryptedString_Ljava_lang_String_Handler")]
		public virtual unsafe string DeserializeEncryptedString (string p0)
		{
			if (id_deserializeEncryptedString_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedString_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedString", "(Ljava/lang/String;)Ljava/lang/String;");
			// Java copy of the input string, deleted in the finally block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Built with GetString and TransferLocalRef, so the managed result is a plain
				// string copy and the Java result reference is released during conversion.
				string __ret;
				// A plain Deserializer gets the virtual call; a subclass calls the Java
				// implementation non-virtually.
				if (((object) this).GetType () == ThresholdType)
					__ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedString_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedString", "(Ljava/lang/String;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees only the argument string; the result reference was already handed to
				// GetString.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedStructuredTestEventType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedStructuredTestEventType.
		/// </summary>
		static Delegate GetDeserializeEncryptedStructuredTestEventType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_ == null)
				cb_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedStructuredTestEventType_Ljava_lang_String_);
			return cb_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedStructuredTestEventType, returning
		/// a StructuredTestEventType handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedStructuredTestEventType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedStructuredTestEventType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedStructuredTestEventType. It returns the same type as
		/// deserializeStructuredTestEventType below but is a distinct Java method.
		/// </summary>
		static IntPtr id_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedStructuredTestEventType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;", "GetDeserializeEncryptedStructuredTestEventType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType DeserializeEncryptedStructuredTestEventType (string p0)
		{
			if (id_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType __ret;
				// Exact-type dispatch choice, as in the other wrappers.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedStructuredTestEventType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedStructuredTestReminderType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedStructuredTestReminderType.
		/// </summary>
		static Delegate GetDeserializeEncryptedStructuredTestReminderType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_ == null)
				cb_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedStructuredTestReminderType_Ljava_lang_String_);
			return cb_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedStructuredTestReminderType, taking
		/// a String and returning a StructuredTestReminderType handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedStructuredTestReminderType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedStructuredTestReminderType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for the String overload deserializeEncryptedStructuredTestReminderType. The
		/// Integer-based deserializeStructuredTestReminderType below returns the same type.
		/// </summary>
		static IntPtr id_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedStructuredTestReminderType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedStructuredTestReminderType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;", "GetDeserializeEncryptedStructuredTestReminderType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType DeserializeEncryptedStructuredTestReminderType (string p0)
		{
			if (id_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedStructuredTestReminderType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType __ret;
				// Virtual or non-virtual call, chosen by exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedStructuredTestReminderType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedStructuredTestReminderType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedStructuredTestStatus callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedStructuredTestStatus.
		/// </summary>
		static Delegate GetDeserializeEncryptedStructuredTestStatus_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_ == null)
				cb_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedStructuredTestStatus_Ljava_lang_String_);
			return cb_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedStructuredTestStatus, returning a
		/// StructuredTestStatus handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedStructuredTestStatus_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedStructuredTestStatus (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedStructuredTestStatus, String to StructuredTestStatus.
		/// </summary>
		static IntPtr id_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedStructuredTestStatus' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedStructuredTestStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;", "GetDeserializeEncryptedStructuredTestStatus_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus DeserializeEncryptedStructuredTestStatus (string p0)
		{
			if (id_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedStructuredTestStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
			// Temporary Java String, owned here until finally.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus __ret;
				// Dispatch by exact type; the result peer takes over the returned reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedStructuredTestStatus_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedStructuredTestStatus", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedStructuredTestType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedStructuredTestType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedStructuredTestType.
		/// </summary>
		static Delegate GetDeserializeEncryptedStructuredTestType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedStructuredTestType_Ljava_lang_String_ == null)
				cb_deserializeEncryptedStructuredTestType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedStructuredTestType_Ljava_lang_String_);
			return cb_deserializeEncryptedStructuredTestType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedStructuredTestType, returning a
		/// StructuredTestType handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedStructuredTestType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedStructuredTestType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedStructuredTestType, String to StructuredTestType.
		/// </summary>
		static IntPtr id_deserializeEncryptedStructuredTestType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedStructuredTestType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedStructuredTestType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;", "GetDeserializeEncryptedStructuredTestType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType DeserializeEncryptedStructuredTestType (string p0)
		{
			if (id_deserializeEncryptedStructuredTestType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedStructuredTestType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedStructuredTestType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType __ret;
				// The exact-type check picks the JNI call.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedStructuredTestType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedStructuredTestType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEncryptedTimeZone callback delegate.
		/// </summary>
		static Delegate cb_deserializeEncryptedTimeZone_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEncryptedTimeZone.
		/// </summary>
		static Delegate GetDeserializeEncryptedTimeZone_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEncryptedTimeZone_Ljava_lang_String_ == null)
				cb_deserializeEncryptedTimeZone_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEncryptedTimeZone_Ljava_lang_String_);
			return cb_deserializeEncryptedTimeZone_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEncryptedTimeZone, returning a
		/// java.util.TimeZone handle.
		/// </summary>
		static IntPtr n_DeserializeEncryptedTimeZone_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEncryptedTimeZone (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEncryptedTimeZone. It shares its Java signature with
		/// deserializeTimeZone near the end but is looked up and cached separately.
		/// </summary>
		static IntPtr id_deserializeEncryptedTimeZone_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEncryptedTimeZone' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEncryptedTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;", "GetDeserializeEncryptedTimeZone_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Util.TimeZone DeserializeEncryptedTimeZone (string p0)
		{
			if (id_deserializeEncryptedTimeZone_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEncryptedTimeZone_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEncryptedTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Util.TimeZone __ret;
				// The result is wrapped as a Java.Util.TimeZone peer; the dispatch route depends
				// on the exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEncryptedTimeZone_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEncryptedTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeEntryType callback delegate.
		/// </summary>
		static Delegate cb_deserializeEntryType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeEntryType.
		/// </summary>
		static Delegate GetDeserializeEntryType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeEntryType_Ljava_lang_String_ == null)
				cb_deserializeEntryType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeEntryType_Ljava_lang_String_);
			return cb_deserializeEntryType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeEntryType, returning an EntryType handle.
		/// </summary>
		static IntPtr n_DeserializeEntryType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeEntryType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeEntryType, String to EntryType.
		/// </summary>
		static IntPtr id_deserializeEntryType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeEntryType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeEntryType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;", "GetDeserializeEntryType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType DeserializeEntryType (string p0)
		{
			if (id_deserializeEntryType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeEntryType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeEntryType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType __ret;
				// Virtual or non-virtual call, chosen by exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeEntryType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeEntryType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeHealthStatesExercises callback delegate.
		/// </summary>
		static Delegate cb_deserializeHealthStatesExercises_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeHealthStatesExercises.
		/// </summary>
		static Delegate GetDeserializeHealthStatesExercises_arrayBHandler ()
		{
			if (cb_deserializeHealthStatesExercises_arrayB == null)
				cb_deserializeHealthStatesExercises_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeHealthStatesExercises_arrayB);
			return cb_deserializeHealthStatesExercises_arrayB;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeHealthStatesExercises. It combines the
		/// in-out byte-array handling of the other byte[] callbacks with a list result.
		/// </summary>
		static IntPtr n_DeserializeHealthStatesExercises_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java bytes are copied into a managed array for the override.
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// JavaList<HealthStatesExercises>.ToLocalJniHandle turns the IList returned by the
			// override into a Java list reference that Java receives.
			IntPtr __ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises>.ToLocalJniHandle (__this.DeserializeHealthStatesExercises (p0));
			// Copies any byte changes back into the Java array after the list has been converted.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeHealthStatesExercises. Java declares a java.util.ArrayList
		/// return, which C# exposes as IList&lt;HealthStatesExercises&gt;.
		/// </summary>
		static IntPtr id_deserializeHealthStatesExercises_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeHealthStatesExercises' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("deserializeHealthStatesExercises", "([B)Ljava/util/ArrayList;", "GetDeserializeHealthStatesExercises_arrayBHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises> DeserializeHealthStatesExercises (byte[] p0)
		{
			if (id_deserializeHealthStatesExercises_arrayB == IntPtr.Zero)
				id_deserializeHealthStatesExercises_arrayB = JNIEnv.GetMethodID (class_ref, "deserializeHealthStatesExercises", "([B)Ljava/util/ArrayList;");
			// The managed bytes are copied into a new Java array for this call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Filled through JavaList<HealthStatesExercises>.FromJniHandle, which wraps the
				// returned Java list and, with TransferLocalRef, takes over its local reference.
				global::System.Collections.Generic.IList<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises> __ret;
				// Exact-type dispatch, as in the other wrappers.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises>.FromJniHandle (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeHealthStatesExercises_arrayB, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.HealthStatesExercises>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeHealthStatesExercises", "([B)Ljava/util/ArrayList;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// With a non-null input, Java's changes are copied back into p0 before the
				// temporary array is deleted; a null input skips both steps.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Cache for the deserializeInt callback delegate.
		/// </summary>
		static Delegate cb_deserializeInt_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeInt.
		/// </summary>
		static Delegate GetDeserializeInt_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeInt_Ljava_lang_String_ == null)
				cb_deserializeInt_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeInt_Ljava_lang_String_);
			return cb_deserializeInt_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeInt, returning a java.lang.Integer handle.
		/// </summary>
		static IntPtr n_DeserializeInt_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeInt (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeInt, String to boxed Integer, distinct from
		/// deserializeEncryptedInt.
		/// </summary>
		static IntPtr id_deserializeInt_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeInt' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeInt", "(Ljava/lang/String;)Ljava/lang/Integer;", "GetDeserializeInt_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Integer DeserializeInt (string p0)
		{
			if (id_deserializeInt_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeInt_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeInt", "(Ljava/lang/String;)Ljava/lang/Integer;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Integer __ret;
				// The dispatch route is chosen by exact type; the result comes back as a
				// Java.Lang.Integer peer.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeInt_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeInt", "(Ljava/lang/String;)Ljava/lang/Integer;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeLong callback delegate.
		/// </summary>
		static Delegate cb_deserializeLong_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeLong.
		/// </summary>
		static Delegate GetDeserializeLong_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeLong_Ljava_lang_String_ == null)
				cb_deserializeLong_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeLong_Ljava_lang_String_);
			return cb_deserializeLong_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeLong, returning a java.lang.Long handle.
		/// </summary>
		static IntPtr n_DeserializeLong_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeLong (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeLong, String to boxed java.lang.Long, so the C# result is a
		/// Java.Lang.Long peer rather than a long.
		/// </summary>
		static IntPtr id_deserializeLong_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeLong' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeLong", "(Ljava/lang/String;)Ljava/lang/Long;", "GetDeserializeLong_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Long DeserializeLong (string p0)
		{
			if (id_deserializeLong_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeLong_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeLong", "(Ljava/lang/String;)Ljava/lang/Long;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Long __ret;
				// Virtual or non-virtual call by exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeLong_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeLong", "(Ljava/lang/String;)Ljava/lang/Long;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeObjectFromString callback delegate.
		/// </summary>
		static Delegate cb_deserializeObjectFromString_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeObjectFromString.
		/// </summary>
		static Delegate GetDeserializeObjectFromString_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeObjectFromString_Ljava_lang_String_ == null)
				cb_deserializeObjectFromString_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeObjectFromString_Ljava_lang_String_);
			return cb_deserializeObjectFromString_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeObjectFromString. Its result has the general
		/// Java.Lang.Object type and is returned as a local handle.
		/// </summary>
		static IntPtr n_DeserializeObjectFromString_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeObjectFromString (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeObjectFromString. Java declares java.lang.Object as the return
		/// type, so callers get a Java.Lang.Object peer and must cast it themselves to use a more
		/// specific type.
		/// </summary>
		static IntPtr id_deserializeObjectFromString_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeObjectFromString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeObjectFromString", "(Ljava/lang/String;)Ljava/lang/Object;", "GetDeserializeObjectFromString_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Lang.Object DeserializeObjectFromString (string p0)
		{
			if (id_deserializeObjectFromString_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeObjectFromString_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeObjectFromString", "(Ljava/lang/String;)Ljava/lang/Object;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Lang.Object __ret;
				// GetObject<Java.Lang.Object> wraps whatever Java returns, after the exact-type
				// dispatch choice.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeObjectFromString_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeObjectFromString", "(Ljava/lang/String;)Ljava/lang/Object;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeOperation callback delegate.
		/// </summary>
		static Delegate cb_deserializeOperation_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeOperation.
		/// </summary>
		static Delegate GetDeserializeOperation_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeOperation_Ljava_lang_String_ == null)
				cb_deserializeOperation_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeOperation_Ljava_lang_String_);
			return cb_deserializeOperation_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeOperation, returning an Operation handle.
		/// </summary>
		static IntPtr n_DeserializeOperation_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeOperation (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeOperation, String to Operation.
		/// </summary>
		static IntPtr id_deserializeOperation_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeOperation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeOperation", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;", "GetDeserializeOperation_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation DeserializeOperation (string p0)
		{
			if (id_deserializeOperation_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeOperation_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeOperation", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation __ret;
				// Exact-type dispatch; the Operation peer takes over the result reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeOperation_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeOperation", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeReminders callback delegate.
		/// </summary>
		static Delegate cb_deserializeReminders_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeReminders.
		/// </summary>
		static Delegate GetDeserializeReminders_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeReminders_Ljava_lang_String_ == null)
				cb_deserializeReminders_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeReminders_Ljava_lang_String_);
			return cb_deserializeReminders_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeReminders. It takes a String, and the IList
		/// of ReminderResolver it gets back is turned into a Java list handle.
		/// </summary>
		static IntPtr n_DeserializeReminders_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// JavaList<ReminderResolver>.ToLocalJniHandle turns the IList returned by the override
			// into the local list reference Java expects.
			return global::Android.Runtime.JavaList<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver>.ToLocalJniHandle (__this.DeserializeReminders (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeReminders. Java returns a java.util.ArrayList, which C# exposes
		/// as IList&lt;ReminderResolver&gt;.
		/// </summary>
		static IntPtr id_deserializeReminders_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeReminders' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeReminders", "(Ljava/lang/String;)Ljava/util/ArrayList;", "GetDeserializeReminders_Ljava_lang_String_Handler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> DeserializeReminders (string p0)
		{
			if (id_deserializeReminders_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeReminders_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeReminders", "(Ljava/lang/String;)Ljava/util/ArrayList;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::System.Collections.Generic.IList<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> __ret;
				// The exact-type check picks the call; FromJniHandle wraps the returned Java list
				// and owns its reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver>.FromJniHandle (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeReminders_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeReminders", "(Ljava/lang/String;)Ljava/util/ArrayList;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees only the argument string; the list reference belongs to the returned
				// wrapper.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeStructuredTestEventType callback delegate.
		/// </summary>
		static Delegate cb_deserializeStructuredTestEventType_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeStructuredTestEventType.
		/// </summary>
		static Delegate GetDeserializeStructuredTestEventType_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeStructuredTestEventType_Ljava_lang_String_ == null)
				cb_deserializeStructuredTestEventType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeStructuredTestEventType_Ljava_lang_String_);
			return cb_deserializeStructuredTestEventType_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeStructuredTestEventType, returning a
		/// StructuredTestEventType handle.
		/// </summary>
		static IntPtr n_DeserializeStructuredTestEventType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeStructuredTestEventType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeStructuredTestEventType, separate from the ID of the Encrypted
		/// variant even though both return StructuredTestEventType.
		/// </summary>
		static IntPtr id_deserializeStructuredTestEventType_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeStructuredTestEventType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;", "GetDeserializeStructuredTestEventType_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType DeserializeStructuredTestEventType (string p0)
		{
			if (id_deserializeStructuredTestEventType_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeStructuredTestEventType_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType __ret;
				// Virtual or non-virtual call by exact type.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeStructuredTestEventType_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeStructuredTestEventType", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeStructuredTestReminderType callback delegate.
		/// </summary>
		static Delegate cb_deserializeStructuredTestReminderType_Ljava_lang_Integer_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeStructuredTestReminderType.
		/// </summary>
		static Delegate GetDeserializeStructuredTestReminderType_Ljava_lang_Integer_Handler ()
		{
			if (cb_deserializeStructuredTestReminderType_Ljava_lang_Integer_ == null)
				cb_deserializeStructuredTestReminderType_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeStructuredTestReminderType_Ljava_lang_Integer_);
			return cb_deserializeStructuredTestReminderType_Ljava_lang_Integer_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeStructuredTestReminderType. The
		/// java.lang.Integer argument is wrapped as a Java.Lang.Integer peer rather than converted
		/// to an int.
		/// </summary>
		static IntPtr n_DeserializeStructuredTestReminderType_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Finds or creates a peer for the argument without taking ownership of Java's
			// reference.
			global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeStructuredTestReminderType (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeStructuredTestReminderType, boxed Integer to
		/// StructuredTestReminderType.
		/// </summary>
		static IntPtr id_deserializeStructuredTestReminderType_Ljava_lang_Integer_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeStructuredTestReminderType' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
		[Register ("deserializeStructuredTestReminderType", "(Ljava/lang/Integer;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;", "GetDeserializeStructuredTestReminderType_Ljava_lang_Integer_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType DeserializeStructuredTestReminderType (global::Java.Lang.Integer p0)
		{
			if (id_deserializeStructuredTestReminderType_Ljava_lang_Integer_ == IntPtr.Zero)
				id_deserializeStructuredTestReminderType_Ljava_lang_Integer_ = JNIEnv.GetMethodID (class_ref, "deserializeStructuredTestReminderType", "(Ljava/lang/Integer;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
			// No try/finally is needed: the argument is an existing peer's handle, so this wrapper
			// creates no temporary reference to delete.
			JValue* __args = stackalloc JValue [1];
			// A null Integer becomes a null JNI reference, which leaves the handling of null to
			// the Java method.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType __ret;
			// Exact-type dispatch, as in DeserializeCalendar, the other wrapper that takes a peer
			// argument.
			if (((object) this).GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeStructuredTestReminderType_Ljava_lang_Integer_, __args), JniHandleOwnership.TransferLocalRef);
			else
				__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeStructuredTestReminderType", "(Ljava/lang/Integer;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;"), __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Cache for the deserializeTimeBlock callback delegate.
		/// </summary>
		static Delegate cb_deserializeTimeBlock_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeTimeBlock.
		/// </summary>
		static Delegate GetDeserializeTimeBlock_arrayBHandler ()
		{
			if (cb_deserializeTimeBlock_arrayB == null)
				cb_deserializeTimeBlock_arrayB = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeTimeBlock_arrayB);
			return cb_deserializeTimeBlock_arrayB;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeTimeBlock: byte array in, list of TimeBlock
		/// out, with the bytes copied back afterwards.
		/// </summary>
		static IntPtr n_DeserializeTimeBlock_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (byte));
			// JavaList<TimeBlock>.ToLocalJniHandle turns the IList returned by the override into a
			// Java list reference for the caller.
			IntPtr __ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock>.ToLocalJniHandle (__this.DeserializeTimeBlock (p0));
			// Any changes the override made to the bytes are written back to the Java array only
			// after the result has been converted.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeTimeBlock. The Java return type is java.util.ArrayList, which C#
		/// exposes as IList&lt;TimeBlock&gt;.
		/// </summary>
		static IntPtr id_deserializeTimeBlock_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeTimeBlock' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("deserializeTimeBlock", "([B)Ljava/util/ArrayList;", "GetDeserializeTimeBlock_arrayBHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock> DeserializeTimeBlock (byte[] p0)
		{
			if (id_deserializeTimeBlock_arrayB == IntPtr.Zero)
				id_deserializeTimeBlock_arrayB = JNIEnv.GetMethodID (class_ref, "deserializeTimeBlock", "([B)Ljava/util/ArrayList;");
			// Copies p0 into a new Java array that Java may modify during the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::System.Collections.Generic.IList<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock> __ret;
				// Exact-type dispatch; FromJniHandle wraps the returned Java list and takes over
				// its reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock>.FromJniHandle (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeTimeBlock_arrayB, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Android.Runtime.JavaList<global::Com.Telvimex.Acconnect.Application.Domainmodel.Calc.TimeBlock>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeTimeBlock", "([B)Ljava/util/ArrayList;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// For a non-null input the Java array is copied back into p0 and then released; a
				// null input leaves nothing to copy or free.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Cache for the deserializeTimeZone callback delegate.
		/// </summary>
		static Delegate cb_deserializeTimeZone_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeTimeZone.
		/// </summary>
		static Delegate GetDeserializeTimeZone_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeTimeZone_Ljava_lang_String_ == null)
				cb_deserializeTimeZone_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeTimeZone_Ljava_lang_String_);
			return cb_deserializeTimeZone_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeTimeZone, returning a java.util.TimeZone
		/// handle.
		/// </summary>
		static IntPtr n_DeserializeTimeZone_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeTimeZone (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeTimeZone, String to java.util.TimeZone, kept separately from the
		/// ID of deserializeEncryptedTimeZone.
		/// </summary>
		static IntPtr id_deserializeTimeZone_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeTimeZone' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;", "GetDeserializeTimeZone_Ljava_lang_String_Handler")]
		public virtual unsafe global::Java.Util.TimeZone DeserializeTimeZone (string p0)
		{
			if (id_deserializeTimeZone_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeTimeZone_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;");
			// Temporary Java String for p0.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Java.Util.TimeZone __ret;
				// Virtual or non-virtual call by exact type; the result is a Java.Util.TimeZone
				// peer.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeTimeZone_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Java.Util.TimeZone> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeTimeZone", "(Ljava/lang/String;)Ljava/util/TimeZone;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Releases the argument string.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cache for the deserializeTrendDateRange callback delegate.
		/// </summary>
		static Delegate cb_deserializeTrendDateRange_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for DeserializeTrendDateRange.
		/// </summary>
		static Delegate GetDeserializeTrendDateRange_Ljava_lang_String_Handler ()
		{
			if (cb_deserializeTrendDateRange_Ljava_lang_String_ == null)
				cb_deserializeTrendDateRange_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_DeserializeTrendDateRange_Ljava_lang_String_);
			return cb_deserializeTrendDateRange_Ljava_lang_String_;
		}

		/// <summary>
		/// Bridge for a managed override of deserializeTrendDateRange, returning a TrendDateRange
		/// handle.
		/// </summary>
		static IntPtr n_DeserializeTrendDateRange_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Deserializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DeserializeTrendDateRange (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// ID cache for deserializeTrendDateRange, String to TrendDateRange.
		/// </summary>
		static IntPtr id_deserializeTrendDateRange_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Deserializer']/method[@name='deserializeTrendDateRange' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deserializeTrendDateRange", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;", "GetDeserializeTrendDateRange_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange DeserializeTrendDateRange (string p0)
		{
			if (id_deserializeTrendDateRange_Ljava_lang_String_ == IntPtr.Zero)
				id_deserializeTrendDateRange_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "deserializeTrendDateRange", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
			// Temporary Java String for the argument.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange __ret;
				// Exact-type dispatch; the TrendDateRange peer takes over the returned reference.
				if (((object) this).GetType () == ThresholdType)
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_deserializeTrendDateRange_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				else
					__ret = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.CallNonvirtualObjectMethod  (((global::Java.Lang.Object) this).Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "deserializeTrendDateRange", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;"), __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Frees the argument string whether or not the call succeeded.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}
	}
}
