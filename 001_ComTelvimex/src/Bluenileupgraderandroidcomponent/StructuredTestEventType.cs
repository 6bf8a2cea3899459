/*
 * Exposes the six constants of a Java enum, Exercise, HighBg, Insulin, LowBg, Meal and None,
 * together with valueOf and values, so C# code can pass and compare these Java enum values. Each
 * getter resolves the Java class through class_ref and caches the static field ID in its own
 * IntPtr on first read. It then wraps the constant's reference in a managed
 * StructuredTestEventType. ValueOf and Values call the static Java methods of the same names using
 * cached method IDs. Only these members produce instances, because the constructor is internal.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType", DoNotGenerateAcw=true)]
	public sealed class StructuredTestEventType : global::Java.Lang.Enum {

		/// <summary>
		/// Zero means the ID has not been looked up yet. The first read of Exercise stores it and
		/// later reads reuse it. The other constants follow the same scheme with their own fields.
		/// </summary>
		static IntPtr EXERCISE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='EXERCISE']"
		[Register ("EXERCISE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType Exercise {
			get {
				if (EXERCISE_jfieldId == IntPtr.Zero)
					EXERCISE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EXERCISE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				// The Java field is named EXERCISE, in upper case, while the C# property is
				// Exercise. TransferLocalRef hands the new local reference to the wrapper, which
				// releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, EXERCISE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr HIGH_BG_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='HIGH_BG']"
		[Register ("HIGH_BG")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType HighBg {
			get {
				if (HIGH_BG_jfieldId == IntPtr.Zero)
					HIGH_BG_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HIGH_BG", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, HIGH_BG_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INSULIN_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='INSULIN']"
		[Register ("INSULIN")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType Insulin {
			get {
				if (INSULIN_jfieldId == IntPtr.Zero)
					INSULIN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSULIN", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, INSULIN_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr LOW_BG_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='LOW_BG']"
		[Register ("LOW_BG")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType LowBg {
			get {
				if (LOW_BG_jfieldId == IntPtr.Zero)
					LOW_BG_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LOW_BG", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, LOW_BG_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MEAL_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='MEAL']"
		[Register ("MEAL")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType Meal {
			get {
				if (MEAL_jfieldId == IntPtr.Zero)
					MEAL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEAL", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, MEAL_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NONE_jfieldId;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/field[@name='NONE']"
		[Register ("NONE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType None {
			get {
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Global handle for the Java class, filled on the first read of class_ref and shared by
		/// every getter and method here.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the base Java.Lang.Object which Java class and which managed type this wrapper
		/// represents.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StructuredTestEventType); }
		}

		/// <summary>
		/// Internal, so outside code cannot construct values. Instances come from the getters,
		/// ValueOf or Values.
		/// </summary>
		internal StructuredTestEventType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
			// A local Java string for the argument, deleted in the finally block whether valueOf
			// returns or throws. Names must match exactly: "HIGH_BG" gives HighBg, but "HighBg" or
			// "high_bg" makes Java's valueOf throw IllegalArgumentException.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// Room for the one argument on the stack, freed when the method returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The constant comes back as a local reference, which TransferLocalRef gives to
				// the wrapper.
				var __rm = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='StructuredTestEventType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestEventType;");
			// Calls the static values method and converts the returned Java array into a
			// StructuredTestEventType[] with one element per Java constant. The elements follow
			// the Java declaration order, and the alphabetical order of the properties here says
			// nothing about that order.
			return (Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestEventType));
		}

	}
}
