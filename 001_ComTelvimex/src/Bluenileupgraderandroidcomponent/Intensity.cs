/*
 * Wraps the Java enum Intensity and exposes its four constants, HIGH, LOW, MEDIUM and NONE, as
 * static properties. Each read uses a field ID cached in a static on first use, fetches the
 * constant from the Java class through class_ref, and wraps the returned reference. NONE is a
 * constant like the others, so reading it gives a wrapper and not null.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Intensity']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/Intensity", DoNotGenerateAcw=true)]
	public sealed class Intensity : global::Java.Lang.Enum {

		/// <summary>
		/// Binds the Java Intensity enum: an exercise's intensity.
		/// Each field ID is looked up on first read and cached.
		/// </summary>
		static IntPtr HIGH_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Intensity']/field[@name='HIGH']"
		[Register ("HIGH")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity High {
			get {
				// First read only; later reads reuse the ID, so the lookup cost is paid once per
				// constant.
				if (HIGH_jfieldId == IntPtr.Zero)
					HIGH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HIGH", "Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;");
				// The result owns the local reference from GetStaticObjectField and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.GetStaticObjectField (class_ref, HIGH_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// LOW's own field ID, filled on its first read.
		/// </summary>
		static IntPtr LOW_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Intensity']/field[@name='LOW']"
		[Register ("LOW")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity Low {
			get {
				if (LOW_jfieldId == IntPtr.Zero)
					LOW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LOW", "Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.GetStaticObjectField (class_ref, LOW_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MEDIUM_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Intensity']/field[@name='MEDIUM']"
		[Register ("MEDIUM")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity Medium {
			get {
				// MEDIUM here belongs to Intensity; MealSize binds its own MEDIUM with a different
				// class and signature.
				if (MEDIUM_jfieldId == IntPtr.Zero)
					MEDIUM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDIUM", "Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.GetStaticObjectField (class_ref, MEDIUM_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NONE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Intensity']/field[@name='NONE']"
		[Register ("NONE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity None {
			get {
				// The signature names Intensity, so this field ID works only against this class's
				// class_ref.
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/bluenileupgraderandroidcomponent/Intensity;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Intensity> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Shared Java class reference; each getter's field lookup and ThresholdClass read it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/Intensity", ref java_class_handle);
			}
		}

		/// <summary>
		/// The threshold overrides tell the Java.Lang.Enum base which Java class and managed type
		/// this wrapper binds.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Intensity); }
		}

		/// <summary>
		/// Internal: the runtime wraps handles of existing constants, and code outside this
		/// assembly cannot make one.
		/// </summary>
		internal Intensity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
