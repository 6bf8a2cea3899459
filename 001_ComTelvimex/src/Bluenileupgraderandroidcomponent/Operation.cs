/*
 * Exposes the three constants of a Java enum, Delete, Edit and New, together with its valueOf and
 * values methods, to C# code through JNI. Every member first resolves the Java class through
 * class_ref, which caches the class handle in java_class_handle. It then looks up a field or
 * method ID and caches it in a static IntPtr on first use. Finally it wraps the Java reference
 * that comes back in a managed Operation. Instances are never built in C#: the internal
 * constructor only wraps references that these members return.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/Operation", DoNotGenerateAcw=true)]
	public sealed class Operation : global::Java.Lang.Enum {

		/// <summary>
		/// Stays zero until Delete is first read, then holds the JNI field ID so later reads skip
		/// the lookup. Edit and New each use their own field in the same way.
		/// </summary>
		static IntPtr DELETE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']/field[@name='DELETE']"
		[Register ("DELETE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation Delete {
			get {
				if (DELETE_jfieldId == IntPtr.Zero)
					DELETE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DELETE", "Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
				// GetStaticObjectField returns a new local reference. TransferLocalRef lets the
				// wrapper take it over, so the reference is released by the wrapper and the caller
				// does not have to delete it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.GetStaticObjectField (class_ref, DELETE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr EDIT_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']/field[@name='EDIT']"
		[Register ("EDIT")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation Edit {
			get {
				if (EDIT_jfieldId == IntPtr.Zero)
					EDIT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EDIT", "Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.GetStaticObjectField (class_ref, EDIT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NEW_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']/field[@name='NEW']"
		[Register ("NEW")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation New {
			get {
				if (NEW_jfieldId == IntPtr.Zero)
					NEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NEW", "Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.GetStaticObjectField (class_ref, NEW_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Filled by the first FindClass call through class_ref and reused after that. The new
		/// modifier hides the base member of the same name, so this wrapped Java class keeps its
		/// own handle.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/Operation", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
		/// which managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Operation); }
		}

		internal Operation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
			// The Java string is a local reference made here, so the finally block deletes it even
			// when valueOf throws. valueOf matches the exact constant name: "DELETE" yields
			// Delete, while "Delete" makes Java throw IllegalArgumentException.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// Room for the one argument on the stack, which is freed when the method returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				var __rm = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Operation']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.Operation[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/Operation;");
			// Builds a managed Operation[] from the returned Java array. The array follows the
			// Java declaration order, which need not match the order of the properties above.
			return (Com.Telvimex.Bluenileupgraderandroidcomponent.Operation[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Telvimex.Bluenileupgraderandroidcomponent.Operation));
		}

	}
}
