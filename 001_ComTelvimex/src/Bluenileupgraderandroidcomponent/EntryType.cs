/*
 * Wraps the Java enum EntryType and exposes its five constants BS, LBE, PICS, THREEDAY and TIP as
 * static properties. Each getter follows one path: it looks up its static field ID once against
 * class_ref, reads the field from the Java class, and wraps the returned reference with GetObject.
 * The class reference and the five field IDs are static, so all callers read the same cached
 * values after the first lookup.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/EntryType", DoNotGenerateAcw=true)]
	public sealed class EntryType : global::Java.Lang.Enum {

		/// <summary>
		/// Binds the Java EntryType enum: the kind of record a web record or send log entry stands for.
		/// Each field ID is looked up on first read and cached.
		/// </summary>
		static IntPtr BS_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']/field[@name='BS']"
		[Register ("BS")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType Bs {
			get {
				// This first lookup also loads the class reference if no other member has yet.
				if (BS_jfieldId == IntPtr.Zero)
					BS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BS", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
				// GetStaticObjectField returns a new local reference on each read;
				// TransferLocalRef lets the wrapper release it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.GetStaticObjectField (class_ref, BS_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Separate ID per constant; the name string passed to GetStaticFieldID is what selects LBE
		/// rather than another constant.
		/// </summary>
		static IntPtr LBE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']/field[@name='LBE']"
		[Register ("LBE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType Lbe {
			get {
				if (LBE_jfieldId == IntPtr.Zero)
					LBE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LBE", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.GetStaticObjectField (class_ref, LBE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr PICS_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']/field[@name='PICS']"
		[Register ("PICS")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType Pics {
			get {
				// Name and signature must both match the Java field, or the lookup fails on first
				// read.
				if (PICS_jfieldId == IntPtr.Zero)
					PICS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PICS", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.GetStaticObjectField (class_ref, PICS_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr THREEDAY_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']/field[@name='THREEDAY']"
		[Register ("THREEDAY")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType Threeday {
			get {
				// THREEDAY is read the same way; nothing is read until the property is used.
				if (THREEDAY_jfieldId == IntPtr.Zero)
					THREEDAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "THREEDAY", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.GetStaticObjectField (class_ref, THREEDAY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr TIP_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryType']/field[@name='TIP']"
		[Register ("TIP")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType Tip {
			get {
				if (TIP_jfieldId == IntPtr.Zero)
					TIP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIP", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryType;");
				// TIP, like the others, reaches Java only when read; the constant is not stored on
				// the managed side.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryType> (JNIEnv.GetStaticObjectField (class_ref, TIP_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Class reference used by every field lookup and by ThresholdClass; FindClass fills
		/// java_class_handle on the first call.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/EntryType", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type that matches this binding; the base wrapper uses it together with
		/// ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (EntryType); }
		}

		/// <summary>
		/// Wraps an existing constant's handle for the runtime; transfer decides who owns the
		/// reference.
		/// </summary>
		internal EntryType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
