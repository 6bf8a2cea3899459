/*
 * Binds an existing Java utility class and a Java enum to .NET through JNI, so managed code can
 * call them like ordinary types. Each wrapper caches a class handle and a method or field ID on
 * first use. It turns managed strings into JNI local references and calls into Java. It then wraps
 * or converts the returned reference into a managed value, and deletes the temporary string
 * references in a finally block. Every method and field ID is looked up against the handle
 * returned by that type's class_ref, so class_ref must resolve before any call can work.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace Java.Interop {
	class __TypeRegistrations {

		/// <summary>
		/// Registers a package list and a converter list with the type manager, and both lists are
		/// empty here.
		/// </summary>
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (new string[]{ }, new System.Converter<string, Type>[]{ });
		}

		/// <summary>
		/// Asks the type manager which .NET type name is mapped to javaType in mappings. No mapping
		/// yields null; otherwise Type.GetType resolves the name, and it also returns null when
		/// that name cannot be loaded.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			string ___neType = TypeManager.LookupTypeMapping (mappings, javaType);
			if (___neType == null) return null;
			return Type.GetType (___neType);
		}
	}
}
namespace Com.Telvimex.Bluenileupgraderandroidcomponent {
	/// <summary>
	/// Managed proxy for a Java class whose static methods take an Android cursor and a string,
	/// plus extra arguments in some methods, and return the type named in each JNI signature.
	/// DoNotGenerateAcw stops a Java callable wrapper from being produced, because the Java class
	/// already exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/bluenileupgraderandroidcomponent/CursorUtilities", DoNotGenerateAcw=true)]
	public class CursorUtilities : global::Java.Lang.Object {
		/// <summary>
		/// Cached class reference that JNIEnv.FindClass fills in the first time class_ref is read.
		/// It stays IntPtr.Zero until then, and later reads reuse it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/CursorUtilities", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports this class's own Java handle and .NET type to the Java.Lang.Object base, which
		/// compares them against the runtime type of the instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CursorUtilities); }
		}

		/// <summary>
		/// Wraps an existing Java reference. transfer decides whether this object takes over that
		/// JNI reference or leaves it with the caller.
		/// </summary>
		protected CursorUtilities (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the Java no-argument constructor. It is looked up once on the exact-type
		/// path and reused by every later construction.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public unsafe CursorUtilities () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the base constructor already bound this object to a Java
			// instance, so no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs a Java instance of its own runtime type, so creation
				// goes through GetType() instead of the cached constructor ID. Creation is split
				// into start and finish with SetHandle in between, so this object owns the new
				// reference before the Java constructor completes.
				if (GetType () != typeof (CursorUtilities)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// Exact-type path: the constructor ID is resolved lazily, then the instance is
				// created against class_ref.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		static IntPtr id_getBlob_Landroid_database_Cursor_Ljava_lang_String_;
		/// <summary>
		/// Calls the Java static getBlob with the cursor handle and a Java copy of p1. GetArray
		/// then copies the returned Java byte array into a new managed byte[] and releases the
		/// local reference that the call returned.
		/// </summary>
		[Register ("getBlob", "(Landroid/database/Cursor;Ljava/lang/String;)[B", "")]
		public unsafe static byte[] GetBlob (global::Android.Database.ICursor p0, string p1)
		{
			// Same lazy lookup used by every wrapper below: the ID is resolved on the first call
			// and read from the static field afterwards.
			if (id_getBlob_Landroid_database_Cursor_Ljava_lang_String_ == IntPtr.Zero)
				id_getBlob_Landroid_database_Cursor_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getBlob", "(Landroid/database/Cursor;Ljava/lang/String;)[B");
			// p1 becomes a JNI local reference here, and the finally deletes it whether the Java
			// call returns or throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Arguments live on the stack for this call only, in the order of the JNI
				// signature. p0 is passed as its existing Java handle, so no extra reference has
				// to be freed for it.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				return (byte[])JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_getBlob_Landroid_database_Cursor_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_;
		/// <summary>
		/// Same call pattern as GetBlob. The returned local reference goes to GetObject, which
		/// wraps it as a managed GregorianCalendar and takes ownership of the reference.
		/// </summary>
		[Register ("getCalendarFromDbTimestamp", "(Landroid/database/Cursor;Ljava/lang/String;)Ljava/util/GregorianCalendar;", "")]
		public unsafe static global::Java.Util.GregorianCalendar GetCalendarFromDbTimestamp (global::Android.Database.ICursor p0, string p1)
		{
			if (id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_ == IntPtr.Zero)
				id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getCalendarFromDbTimestamp", "(Landroid/database/Cursor;Ljava/lang/String;)Ljava/util/GregorianCalendar;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_String_;
		/// <summary>
		/// Overload with a second string. Each string gets its own local reference, and the finally
		/// deletes both after the call.
		/// </summary>
		[Register ("getCalendarFromDbTimestamp", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/String;)Ljava/util/GregorianCalendar;", "")]
		public unsafe static global::Java.Util.GregorianCalendar GetCalendarFromDbTimestamp (global::Android.Database.ICursor p0, string p1, string p2)
		{
			if (id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getCalendarFromDbTimestamp", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/String;)Ljava/util/GregorianCalendar;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getCalendarFromDbTimestamp_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		static IntPtr id_getEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_;
		/// <summary>
		/// p2 and p3 are passed as their existing Java handles. The Java method is generic over T
		/// extends Enum&lt;T&gt;, so the result comes back as a plain Java.Lang.Object and callers
		/// must cast it, for example with JavaCast, to the enum binding they expect.
		/// </summary>
		[Register ("getEnum", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/Class;Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)Ljava/lang/Enum;", "")]
		[Java.Interop.JavaTypeParameters (new string [] {"T extends java.lang.Enum<T>"})]
		public unsafe static global::Java.Lang.Object GetEnum (global::Android.Database.ICursor p0, string p1, global::Java.Lang.Class p2, global::Com.Telvimex.Bluenileupgraderandroidcomponent.Encrypter p3)
		{
			if (id_getEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_ == IntPtr.Zero)
				id_getEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_ = JNIEnv.GetStaticMethodID (class_ref, "getEnum", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/Class;Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;)Ljava/lang/Enum;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_Lcom_telvimex_bluenileupgraderandroidcomponent_Encrypter_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getInt_Landroid_database_Cursor_Ljava_lang_String_;
		/// <summary>
		/// The int comes back by value from CallStaticIntMethod, so the only reference to release
		/// is the one for the string argument.
		/// </summary>
		[Register ("getInt", "(Landroid/database/Cursor;Ljava/lang/String;)I", "")]
		public unsafe static int GetInt (global::Android.Database.ICursor p0, string p1)
		{
			if (id_getInt_Landroid_database_Cursor_Ljava_lang_String_ == IntPtr.Zero)
				id_getInt_Landroid_database_Cursor_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getInt", "(Landroid/database/Cursor;Ljava/lang/String;)I");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				int __ret = JNIEnv.CallStaticIntMethod (class_ref, id_getInt_Landroid_database_Cursor_Ljava_lang_String_, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getLong_Landroid_database_Cursor_Ljava_lang_String_;
		/// <summary>
		/// Same as GetInt, but with a long result read through CallStaticLongMethod.
		/// </summary>
		[Register ("getLong", "(Landroid/database/Cursor;Ljava/lang/String;)J", "")]
		public unsafe static long GetLong (global::Android.Database.ICursor p0, string p1)
		{
			if (id_getLong_Landroid_database_Cursor_Ljava_lang_String_ == IntPtr.Zero)
				id_getLong_Landroid_database_Cursor_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getLong", "(Landroid/database/Cursor;Ljava/lang/String;)J");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				long __ret = JNIEnv.CallStaticLongMethod (class_ref, id_getLong_Landroid_database_Cursor_Ljava_lang_String_, __args);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getString_Landroid_database_Cursor_Ljava_lang_String_;
		/// <summary>
		/// JNIEnv.GetString converts the returned java.lang.String into a managed string and
		/// releases its local reference; a null Java result gives a null managed string.
		/// </summary>
		[Register ("getString", "(Landroid/database/Cursor;Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe static string GetString (global::Android.Database.ICursor p0, string p1)
		{
			if (id_getString_Landroid_database_Cursor_Ljava_lang_String_ == IntPtr.Zero)
				id_getString_Landroid_database_Cursor_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "getString", "(Landroid/database/Cursor;Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_getString_Landroid_database_Cursor_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static IntPtr id_getUnencryptedEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_;
		/// <summary>
		/// Same as GetEnum without the Encrypter argument, so three JValues are passed instead of
		/// four. The result still needs a cast by the caller.
		/// </summary>
		[Register ("getUnencryptedEnum", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Enum;", "")]
		[Java.Interop.JavaTypeParameters (new string [] {"T extends java.lang.Enum<T>"})]
		public unsafe static global::Java.Lang.Object GetUnencryptedEnum (global::Android.Database.ICursor p0, string p1, global::Java.Lang.Class p2)
		{
			if (id_getUnencryptedEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_ == IntPtr.Zero)
				id_getUnencryptedEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_ = JNIEnv.GetStaticMethodID (class_ref, "getUnencryptedEnum", "(Landroid/database/Cursor;Ljava/lang/String;Ljava/lang/Class;)Ljava/lang/Enum;");
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getUnencryptedEnum_Landroid_database_Cursor_Ljava_lang_String_Ljava_lang_Class_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}

	/// <summary>
	/// Managed view of a Java enum. Its constructor is internal, so instances come only from the
	/// Java side, through the constant properties, ValueOf or Values.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/bluenileupgraderandroidcomponent/DayStatus", DoNotGenerateAcw=true)]
	public sealed class DayStatus : global::Java.Lang.Enum {
		static IntPtr ACTIVE_jfieldId;
		[Register ("ACTIVE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus Active {
			get {
				if (ACTIVE_jfieldId == IntPtr.Zero)
					ACTIVE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACTIVE", "Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus> (JNIEnv.GetStaticObjectField (class_ref, ACTIVE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INVALID_jfieldId;
		[Register ("INVALID")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus Invalid {
			get {
				if (INVALID_jfieldId == IntPtr.Zero)
					INVALID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INVALID", "Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus> (JNIEnv.GetStaticObjectField (class_ref, INVALID_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached class reference for the enum, filled in on the first class_ref read; every field
		/// and method ID in this class is resolved against it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/DayStatus", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DayStatus); }
		}

		/// <summary>
		/// Wraps a Java enum constant that already exists, and is used when GetObject materialises
		/// a returned reference.
		/// </summary>
		internal DayStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		/// <summary>
		/// Resolves a constant by its exact Java name, so ValueOf("ACTIVE") yields the same Java
		/// constant that Active returns. Java's Enum.valueOf throws IllegalArgumentException for a
		/// name that matches no constant, and NullPointerException for null.
		/// </summary>
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;", "")]
		public unsafe static global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		/// <summary>
		/// Java's values() returns a new array of all constants in declaration order. GetArray
		/// turns it into a managed DayStatus[] of wrapped elements and releases the array
		/// reference.
		/// </summary>
		[Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.DayStatus[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/DayStatus;");
			return (DayStatus[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (DayStatus));
		}

	}
}
