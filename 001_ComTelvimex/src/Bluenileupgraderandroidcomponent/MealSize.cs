/*
 * Wraps the Java enum MealSize and exposes its five constants, BLANK, FASTING, LARGE, MEDIUM and
 * SMALL, as static properties. A getter finds its static field ID once, reads the constant from
 * the Java class through class_ref, and wraps the returned reference with GetObject. BLANK is a
 * constant like the rest, so reading it gives a wrapper, not null. Only field IDs and the class
 * reference are cached; the constants are fetched again on every read.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/MealSize", DoNotGenerateAcw=true)]
	public sealed class MealSize : global::Java.Lang.Enum {

		/// <summary>
		/// Binds the Java MealSize enum: a meal's size.
		/// Each field ID is looked up on first read and cached.
		/// </summary>
		static IntPtr BLANK_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']/field[@name='BLANK']"
		[Register ("BLANK")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize Blank {
			get {
				// Field ID lookup happens once; the name and the MealSize signature must both
				// match the Java field.
				if (BLANK_jfieldId == IntPtr.Zero)
					BLANK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BLANK", "Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
				// TransferLocalRef: the wrapper takes the local reference from
				// GetStaticObjectField and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.GetStaticObjectField (class_ref, BLANK_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// FASTING keeps its own field ID, filled on its first read.
		/// </summary>
		static IntPtr FASTING_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']/field[@name='FASTING']"
		[Register ("FASTING")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize Fasting {
			get {
				if (FASTING_jfieldId == IntPtr.Zero)
					FASTING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FASTING", "Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.GetStaticObjectField (class_ref, FASTING_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// LARGE, MEDIUM and SMALL differ only in the field name passed to GetStaticFieldID.
		/// </summary>
		static IntPtr LARGE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']/field[@name='LARGE']"
		[Register ("LARGE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize Large {
			get {
				if (LARGE_jfieldId == IntPtr.Zero)
					LARGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LARGE", "Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.GetStaticObjectField (class_ref, LARGE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MEDIUM_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']/field[@name='MEDIUM']"
		[Register ("MEDIUM")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize Medium {
			get {
				// MEDIUM here is MealSize's own; Intensity binds a separate MEDIUM with its own
				// class and signature.
				if (MEDIUM_jfieldId == IntPtr.Zero)
					MEDIUM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDIUM", "Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.GetStaticObjectField (class_ref, MEDIUM_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SMALL_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='MealSize']/field[@name='SMALL']"
		[Register ("SMALL")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize Small {
			get {
				if (SMALL_jfieldId == IntPtr.Zero)
					SMALL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SMALL", "Lcom/telvimex/bluenileupgraderandroidcomponent/MealSize;");
				// SMALL is the last constant bound; its field ID, like the rest, is never reset
				// once set.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.MealSize> (JNIEnv.GetStaticObjectField (class_ref, SMALL_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Class reference cached through FindClass; shared by all five getters and ThresholdClass.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/MealSize", ref java_class_handle);
			}
		}

		/// <summary>
		/// The threshold overrides name the Java class and managed type for the Java.Lang.Enum
		/// base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MealSize); }
		}

		/// <summary>
		/// Internal and sealed: only the runtime wraps handles of existing constants.
		/// </summary>
		internal MealSize (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
