/*
 * Wraps the Java enum EntryFieldType and exposes its three constants, HEALTHSTATE, MEDICATION and
 * NOTE, as static properties. A read finds the static field's ID once through class_ref, fetches
 * the constant from the Java class and wraps the returned reference. The constructor is internal
 * and the class sealed, so code outside this assembly cannot create or subclass it.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath enum reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryFieldType']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/EntryFieldType", DoNotGenerateAcw=true)]
	public sealed class EntryFieldType : global::Java.Lang.Enum {

		/// <summary>
		/// Binds the Java EntryFieldType enum: the kind of text an entry field row holds.
		/// Each field ID is looked up on first read and cached.
		/// </summary>
		static IntPtr HEALTHSTATE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryFieldType']/field[@name='HEALTHSTATE']"
		[Register ("HEALTHSTATE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType Healthstate {
			get {
				if (HEALTHSTATE_jfieldId == IntPtr.Zero)
					HEALTHSTATE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HEALTHSTATE", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;");
				// The constant is fetched from Java on every read; only the field ID is kept. The
				// wrapper takes over the local reference and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType> (JNIEnv.GetStaticObjectField (class_ref, HEALTHSTATE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Each constant keeps its own field ID; the signature names EntryFieldType itself, since a
		/// Java enum constant is a static field of its own enum type.
		/// </summary>
		static IntPtr MEDICATION_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryFieldType']/field[@name='MEDICATION']"
		[Register ("MEDICATION")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType Medication {
			get {
				if (MEDICATION_jfieldId == IntPtr.Zero)
					MEDICATION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDICATION", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType> (JNIEnv.GetStaticObjectField (class_ref, MEDICATION_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NOTE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='EntryFieldType']/field[@name='NOTE']"
		[Register ("NOTE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType Note {
			get {
				if (NOTE_jfieldId == IntPtr.Zero)
					NOTE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NOTE", "Lcom/telvimex/bluenileupgraderandroidcomponent/EntryFieldType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.EntryFieldType> (JNIEnv.GetStaticObjectField (class_ref, NOTE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Global class reference shared by the three getters and the threshold overrides; the
		/// first FindClass fills it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/EntryFieldType", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Enum base which Java class and
		/// managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (EntryFieldType); }
		}

		/// <summary>
		/// Called by the runtime to wrap a handle of one of the constants; transfer decides whether
		/// the wrapper owns the reference.
		/// </summary>
		internal EntryFieldType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
