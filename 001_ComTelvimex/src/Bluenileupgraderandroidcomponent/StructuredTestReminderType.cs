/*
 * Gives C# access to a Java enum with three constants, All, None and Post, and to its valueOf and
 * values methods. The members share one cached class handle from class_ref. Each member caches its
 * own JNI field or method ID on first use, then wraps what Java returns in a
 * StructuredTestReminderType. The internal constructor means callers get instances only through
 * these members.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType", DoNotGenerateAcw=true)]
	public sealed class StructuredTestReminderType : global::Java.Lang.Enum {

		/// <summary>
		/// Holds the JNI ID of the ALL field after the first read of All. None and Post cache their
		/// IDs in the same way.
		/// </summary>
		static IntPtr ALL_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']/field[@name='ALL']"
		[Register ("ALL")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType All {
			get {
				if (ALL_jfieldId == IntPtr.Zero)
					ALL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ALL", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
				// Each read fetches the constant from Java again, and nothing here keeps the
				// wrapper between reads. TransferLocalRef passes the local reference to the
				// wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.GetStaticObjectField (class_ref, ALL_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NONE_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']/field[@name='NONE']"
		[Register ("NONE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType None {
			get {
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr POST_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']/field[@name='POST']"
		[Register ("POST")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType Post {
			get {
				if (POST_jfieldId == IntPtr.Zero)
					POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "POST", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.GetStaticObjectField (class_ref, POST_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Global class handle cached by the first FindClass call through class_ref. It hides the
		/// base member of the same name.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the Java class and the managed type this wrapper
		/// stands for in the base Java.Lang.Object.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StructuredTestReminderType); }
		}

		/// <summary>
		/// Used only to wrap references returned by the members here, and it cannot be called from
		/// outside this assembly.
		/// </summary>
		internal StructuredTestReminderType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
			// The argument becomes a Java string local reference that is freed in the finally
			// block, even if valueOf throws. For example, "POST" yields Post, while "Post" makes
			// Java throw IllegalArgumentException because names are matched exactly.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The one argument is passed through a stack-allocated JValue, and the local
				// reference to the resulting constant goes to the wrapper.
				var __rm = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestReminderType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestReminderType;");
			// Returns a managed array with one StructuredTestReminderType per Java constant. The
			// array follows the Java declaration order, which need not be All, None, Post.
			return (Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestReminderType));
		}

	}
}
