/*
 * Connects C# and a Java object of class BolusCalculatorJNI2 in both directions. From C#, the
 * parameterless constructor and the two reset methods call into Java through JNIEnv, using the
 * class handle held by class_ref and method IDs cached in static fields on first use. From Java,
 * calls arrive at the static n_ methods, which map the raw receiver and argument handles to
 * managed peers and invoke the corresponding instance method. Each Get...Handler method creates
 * its n_ delegate once and returns that same delegate on every later call.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI2']"
	[global::Android.Runtime.Register ("com/telvimex/reusable/application/BolusCalculatorJNI2", DoNotGenerateAcw=true)]
	public partial class BolusCalculatorJNI2 : global::Java.Lang.Object, global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI
	{
		/// <summary>
		/// Stays zero until class_ref is first read; after that it holds the Java class handle
		/// shared by all instances.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// JNIEnv.FindClass receives the field by ref, so only the first read performs a lookup and
		/// later reads get the stored handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/reusable/application/BolusCalculatorJNI2", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; transfer decides whether the wrapper
		/// adopts the given JNI reference or leaves it with the caller.
		/// </summary>
		protected BolusCalculatorJNI2 (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		/// <summary>
		/// When the instance is a managed subclass, the reset methods make nonvirtual calls against
		/// this class, so its own Java implementation is used.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Matched against GetType() in the reset methods to tell an exact instance from a managed
		/// subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BolusCalculatorJNI2); }
		}

		/// <summary>
		/// Cached delegate for incoming carbohydrate-suggestion calls; it stays null until the
		/// getter first runs.
		/// </summary>
		static Delegate cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first use with JNINativeWrapper.CreateDelegate, which wraps n_
		/// so a managed exception is handled before returning to Java.
		/// </summary>
		static Delegate GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		/// <summary>
		/// Java calls land here, with native_p0 carrying the AdvRec_OUT argument. DoNotTransfer
		/// keeps both references owned by the Java side, and ComputeCarbohydrateSuggestion's short
		/// goes back unchanged.
		/// </summary>
		static Int16 n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeCarbohydrateSuggestion (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning restore 0169

		/// <summary>
		/// ID of the Java "()V" constructor, fetched on the first exact-type construction and kept
		/// for the rest.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI2']/constructor[@name='BolusCalculatorJNI2' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BolusCalculatorJNI2 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Handle is already present, Java built the object and this peer is only being
			// attached, so creating another Java instance is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// A managed subclass is created from GetType(), so the Java class registered for
				// the subclass is instantiated. This class's id_ctor would build the base type
				// instead.
				if (GetType () != typeof (BolusCalculatorJNI2)) {
					// Binding the handle between start and finish means the peer is in place
					// before the Java constructor body runs, so callbacks during construction
					// reach this object. TransferLocalRef passes ownership of the new local
					// reference to the wrapper.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
					return;
				}

				// On the exact-type path, the constructor ID is resolved only once and shared by
				// all later constructions.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				// Invokes the "()V" constructor, which takes no arguments and returns void, on the
				// handle produced by StartCreateInstance.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for incoming recommended-total-bolus calls, built on demand.
		/// </summary>
		static Delegate cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		/// <summary>
		/// The cast lists the environment, receiver, argument and short result; it must match n_ or
		/// it will not compile.
		/// </summary>
		static Delegate GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		/// <summary>
		/// Maps the receiver and the AdvRec_OUT argument to peers without adopting their
		/// references, then returns the short from ComputeRecommendedTotalBolus.
		/// </summary>
		static Int16 n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeRecommendedTotalBolus (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning restore 0169

		/// <summary>
		/// The Register attribute on ResetBolusAdviceCurrentRecord names this getter.
		/// </summary>
		static Delegate cb_ResetBolusAdviceCurrentRecord;
#pragma warning disable 0169
		static Delegate GetResetBolusAdviceCurrentRecordHandler ()
		{
			if (cb_ResetBolusAdviceCurrentRecord == null)
				cb_ResetBolusAdviceCurrentRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetBolusAdviceCurrentRecord);
			return cb_ResetBolusAdviceCurrentRecord;
		}

		/// <summary>
		/// Gets the managed peer of the receiver and calls the virtual reset, so any managed
		/// override is the code that runs.
		/// </summary>
		static void n_ResetBolusAdviceCurrentRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceCurrentRecord ();
		}
#pragma warning restore 0169

		static IntPtr id_ResetBolusAdviceCurrentRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI2']/method[@name='ResetBolusAdviceCurrentRecord' and count(parameter)=0]"
		[Register ("ResetBolusAdviceCurrentRecord", "()V", "GetResetBolusAdviceCurrentRecordHandler")]
		public virtual unsafe void ResetBolusAdviceCurrentRecord ()
		{
			if (id_ResetBolusAdviceCurrentRecord == IntPtr.Zero)
				id_ResetBolusAdviceCurrentRecord = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceCurrentRecord", "()V");
			try {
				// An exact instance makes a virtual Java call. A subclass makes a nonvirtual call
				// through ThresholdClass, because a virtual call would reach the subclass's Java
				// type and return into the managed override in a loop. The ID for the nonvirtual
				// branch is fetched anew each call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_ResetBolusAdviceCurrentRecord);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ResetBolusAdviceCurrentRecord", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for incoming ResetBolusAdviceHistoryRecords calls, filled by the getter
		/// below.
		/// </summary>
		static Delegate cb_ResetBolusAdviceHistoryRecords;
#pragma warning disable 0169
		static Delegate GetResetBolusAdviceHistoryRecordsHandler ()
		{
			if (cb_ResetBolusAdviceHistoryRecords == null)
				cb_ResetBolusAdviceHistoryRecords = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetBolusAdviceHistoryRecords);
			return cb_ResetBolusAdviceHistoryRecords;
		}

		static void n_ResetBolusAdviceHistoryRecords (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceHistoryRecords ();
		}
#pragma warning restore 0169

		static IntPtr id_ResetBolusAdviceHistoryRecords;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI2']/method[@name='ResetBolusAdviceHistoryRecords' and count(parameter)=0]"
		[Register ("ResetBolusAdviceHistoryRecords", "()V", "GetResetBolusAdviceHistoryRecordsHandler")]
		public virtual unsafe void ResetBolusAdviceHistoryRecords ()
		{
			if (id_ResetBolusAdviceHistoryRecords == IntPtr.Zero)
				id_ResetBolusAdviceHistoryRecords = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceHistoryRecords", "()V");
			try {
				// Same choice as the current-record reset: a virtual call for this exact type and
				// a nonvirtual call through ThresholdClass for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_ResetBolusAdviceHistoryRecords);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ResetBolusAdviceHistoryRecords", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for incoming calls that set the current advice record from an
		/// AdvRec_Or_HistoryRec_IN argument.
		/// </summary>
		static Delegate cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning disable 0169
		static Delegate GetSetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler ()
		{
			if (cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == null)
				cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_);
			return cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		}

		/// <summary>
		/// Maps receiver and argument to managed peers while leaving their references with Java,
		/// and returns SetBolusAdviceCurrentRecord's short.
		/// </summary>
		static Int16 n_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.SetBolusAdviceCurrentRecord (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for incoming calls that set the history records; the argument type and
		/// short result match the current-record setter.
		/// </summary>
		static Delegate cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning disable 0169
		static Delegate GetSetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler ()
		{
			if (cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == null)
				cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_);
			return cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		}

		/// <summary>
		/// Passes the resolved argument to SetBolusAdviceHistoryRecords and returns its short
		/// result as is.
		/// </summary>
		static Int16 n_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI2> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.SetBolusAdviceHistoryRecords (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning restore 0169
	}
}
