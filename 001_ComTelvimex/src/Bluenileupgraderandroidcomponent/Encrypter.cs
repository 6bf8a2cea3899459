/*
 * Wraps the Java Encrypter class; the only call bound here is the static factory
 * GenerateEncrypter, which asks Java to build an encrypter for a context and wraps the object it
 * returns. The class reference and the factory's method ID are each found once and cached in
 * static fields.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Encrypter']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/Encrypter", DoNotGenerateAcw=true)]
	public class Encrypter : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/Encrypter", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Encrypter); }
		}

		protected Encrypter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Static method ID for generateEncrypter, zero until the first call.
		/// </summary>
		static IntPtr id_generateEncrypter_Landroid_content_Context_;
		/// <summary>
		/// The Java side builds the encrypter from the key material the previous app kept for the
		/// given context.
		/// </summary>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='Encrypter']/method[@name='generateEncrypter' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("generateEncrypter", "(Landroid/content/Context;)Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.Encrypter GenerateEncrypter (global::Android.Content.Context p0)
		{
			if (id_generateEncrypter_Landroid_content_Context_ == IntPtr.Zero)
				id_generateEncrypter_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "generateEncrypter", "(Landroid/content/Context;)Lcom/telvimex/bluenileupgraderandroidcomponent/Encrypter;");
			// Stack space for the one JNI argument; the stackalloc is why the method is marked
			// unsafe, and the buffer needs no freeing.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Static call on the class itself, so no instance is needed; the wrapper takes over
			// the returned local reference, and a null result gives null.
			return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.Encrypter> (JNIEnv.CallStaticObjectMethod  (class_ref, id_generateEncrypter_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
		}
	}
}
