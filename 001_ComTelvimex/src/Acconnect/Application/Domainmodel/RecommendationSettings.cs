using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Domainmodel
{
	/// <summary>
	/// The previous app's recommendation settings row. The upgrade reads its columns from the
	/// cursor and deserializes each one itself, so no member of the Java class is bound.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='RecommendationSettings']"
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/RecommendationSettings", DoNotGenerateAcw=true)]
	public class RecommendationSettings : global::Java.Lang.Object, global::Java.IO.ISerializable {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/RecommendationSettings", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RecommendationSettings); }
		}

		protected RecommendationSettings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
