/*
 * Wraps an existing Java TimeBlock so managed code can read its seven values through JNI; no
 * setter is bound, so nothing is written back. Each getter caches its Java method ID in a static
 * field on first read and calls the method on the wrapped handle. For the six Double values it
 * hands the returned local reference to GetObject, while Time reads a plain int. All lookups share
 * the class reference from class_ref, and comparing GetType() with ThresholdType picks a virtual
 * or a non-virtual call.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Domainmodel.Calc
{
	/// <summary>
	/// One time block of the previous app's bolus advisor settings: its start as minutes since
	/// midnight, the target range, carb ratio and insulin sensitivity. The values are
	/// Java.Lang.Double, so a value the Java object does not hold arrives as null.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']"
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/calc/TimeBlock", DoNotGenerateAcw=true)]
	public class TimeBlock : global::Java.Lang.Object, global::Java.IO.ISerializable {

		/// <summary>
		/// Cache for the global class reference: zero until class_ref first runs, after which
		/// FindClass fills it through the ref argument and later calls return it without a new
		/// lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and every non-virtual call in this class goes through this
		/// property.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/calc/TimeBlock", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class this wrapper binds; the getters also pass it as the class whose own
		/// implementation a non-virtual call runs.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The type that GetType() is compared with: equal means a plain TimeBlock wrapper,
		/// different means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (TimeBlock); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java TimeBlock it already holds; transfer tells whether
		/// this wrapper takes over the reference. No constructor here creates a new Java object.
		/// </summary>
		protected TimeBlock (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID for getCarbRatioBaseValue, zero until the first read and then shared by all
		/// instances.
		/// </summary>
		static IntPtr id_getCarbRatioBaseValue;
		public virtual unsafe global::Java.Lang.Double CarbRatioBaseValue {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getCarbRatioBaseValue' and count(parameter)=0]"
			[Register ("getCarbRatioBaseValue", "()Ljava/lang/Double;", "")]
			get {
				// The signature string must match the Java method exactly; ()Ljava/lang/Double;
				// means no arguments and a boxed Double result.
				if (id_getCarbRatioBaseValue == IntPtr.Zero)
					id_getCarbRatioBaseValue = JNIEnv.GetMethodID (class_ref, "getCarbRatioBaseValue", "()Ljava/lang/Double;");
				// A plain wrapper makes a virtual call with the cached ID. A managed subclass
				// calls the Java TimeBlock implementation non-virtually, so an override reached
				// through Java dispatch cannot call back into itself; that ID is looked up on each
				// call and not cached.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getCarbRatioBaseValue), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioBaseValue", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getCarbRatioUnits;
		public virtual unsafe global::Java.Lang.Double CarbRatioUnits {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getCarbRatioUnits' and count(parameter)=0]"
			[Register ("getCarbRatioUnits", "()Ljava/lang/Double;", "")]
			get {
				if (id_getCarbRatioUnits == IntPtr.Zero)
					id_getCarbRatioUnits = JNIEnv.GetMethodID (class_ref, "getCarbRatioUnits", "()Ljava/lang/Double;");
				// TransferLocalRef hands the JNI local reference to the wrapper, which releases
				// it, so repeated reads do not fill the local reference table.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getCarbRatioUnits), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCarbRatioUnits", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getInsulinSensitivityBaseValue;
		public virtual unsafe global::Java.Lang.Double InsulinSensitivityBaseValue {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getInsulinSensitivityBaseValue' and count(parameter)=0]"
			[Register ("getInsulinSensitivityBaseValue", "()Ljava/lang/Double;", "")]
			get {
				if (id_getInsulinSensitivityBaseValue == IntPtr.Zero)
					id_getInsulinSensitivityBaseValue = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivityBaseValue", "()Ljava/lang/Double;");
				// Only the method ID is kept; each read calls into Java again.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getInsulinSensitivityBaseValue), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivityBaseValue", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getInsulinSensitivityUnits;
		public virtual unsafe global::Java.Lang.Double InsulinSensitivityUnits {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getInsulinSensitivityUnits' and count(parameter)=0]"
			[Register ("getInsulinSensitivityUnits", "()Ljava/lang/Double;", "")]
			get {
				if (id_getInsulinSensitivityUnits == IntPtr.Zero)
					id_getInsulinSensitivityUnits = JNIEnv.GetMethodID (class_ref, "getInsulinSensitivityUnits", "()Ljava/lang/Double;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getInsulinSensitivityUnits), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInsulinSensitivityUnits", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getTargetRangeLower;
		/// <summary>
		/// The lower and upper bounds come from two separate calls, and either may be null on its
		/// own.
		/// </summary>
		public virtual unsafe global::Java.Lang.Double TargetRangeLower {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getTargetRangeLower' and count(parameter)=0]"
			[Register ("getTargetRangeLower", "()Ljava/lang/Double;", "")]
			get {
				if (id_getTargetRangeLower == IntPtr.Zero)
					id_getTargetRangeLower = JNIEnv.GetMethodID (class_ref, "getTargetRangeLower", "()Ljava/lang/Double;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getTargetRangeLower), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetRangeLower", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getTargetRangeUpper;
		public virtual unsafe global::Java.Lang.Double TargetRangeUpper {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getTargetRangeUpper' and count(parameter)=0]"
			[Register ("getTargetRangeUpper", "()Ljava/lang/Double;", "")]
			get {
				if (id_getTargetRangeUpper == IntPtr.Zero)
					id_getTargetRangeUpper = JNIEnv.GetMethodID (class_ref, "getTargetRangeUpper", "()Ljava/lang/Double;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallObjectMethod  (Handle, id_getTargetRangeUpper), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTargetRangeUpper", "()Ljava/lang/Double;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_getTime;
		/// <summary>
		/// The one primitive value: CallIntMethod returns the int itself, so no wrapper or local
		/// reference is involved and the value cannot be null.
		/// </summary>
		public virtual unsafe int Time {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel.calc']/class[@name='TimeBlock']/method[@name='getTime' and count(parameter)=0]"
			[Register ("getTime", "()I", "")]
			get {
				if (id_getTime == IntPtr.Zero)
					id_getTime = JNIEnv.GetMethodID (class_ref, "getTime", "()I");
				// Same virtual or non-virtual split as the Double getters, using the int forms of
				// the JNI calls.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getTime);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTime", "()I"));
			}
		}
	}
}
