/*
 * Lets C# create and call a Java object of class BolusCalculatorJNI1, and lets Java calls on that
 * object reach managed code. Outgoing calls, meaning the parameterless constructor and the two
 * reset methods, go through JNIEnv using the class handle that class_ref caches, with each method
 * ID stored on first use. Incoming calls enter through the static n_ methods, which find the
 * managed peers of the Java receiver and argument and forward to the matching instance method. The
 * Get...Handler methods build each n_ delegate once and return that same delegate afterward.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI1']"
	[global::Android.Runtime.Register ("com/telvimex/reusable/application/BolusCalculatorJNI1", DoNotGenerateAcw=true)]
	public partial class BolusCalculatorJNI1 : global::Java.Lang.Object, global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI
	{
		/// <summary>
		/// Global handle of the Java class. It stays zero until class_ref is first read, then it is
		/// shared by every instance.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Each read passes the field by ref to JNIEnv.FindClass, so the class lookup happens once
		/// and later reads return the stored handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/reusable/application/BolusCalculatorJNI1", ref java_class_handle);
			}
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether this wrapper takes over
		/// the JNI reference or leaves it with the caller.
		/// </summary>
		protected BolusCalculatorJNI1 (IntPtr javaReference, JniHandleOwnership transfer) : 
				base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The reset methods call this Java class nonvirtually when the instance is a managed
		/// subclass, so this class's implementation runs instead of an override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The reset methods compare this with GetType(); if they are equal, the instance is
		/// exactly this type and a normal virtual Java call is made.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BolusCalculatorJNI1); }
		}

		/// <summary>
		/// Delegate for Java calls of the carbohydrate suggestion; it is null until its getter
		/// first runs and is reused after that.
		/// </summary>
		static Delegate cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		/// <summary>
		/// JNINativeWrapper.CreateDelegate wraps n_ so that a managed exception is handled there
		/// instead of unwinding into Java. The delegate is built only on the first call.
		/// </summary>
		static Delegate GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		/// <summary>
		/// Entry point from Java, where native_p0 is the AdvRec_OUT argument. DoNotTransfer leaves
		/// both incoming references owned by the Java caller, and the short from
		/// ComputeCarbohydrateSuggestion is returned unchanged.
		/// </summary>
		static Int16 n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeCarbohydrateSuggestion (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java no-argument constructor. Only the exact-type path uses it, and it
		/// is cached after the first lookup.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI1']/constructor[@name='BolusCalculatorJNI1' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BolusCalculatorJNI1 () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists and this peer is being
			// attached to it, so no second Java instance may be made.
			if (Handle != IntPtr.Zero)
				return;

			try {

				// For a managed subclass, the instance is created from GetType(), so the Java
				// class registered for that subclass is built. The base-class id_ctor would
				// construct the wrong class here.
				if (GetType () != typeof (BolusCalculatorJNI1)) {
					// SetHandle runs between the two creation steps, so the peer is bound before
					// the Java constructor executes and any callback during construction finds
					// this object. TransferLocalRef gives the returned local reference to the
					// wrapper.
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
					return;
				}

				// Exact-type path: the constructor ID is looked up once and reused for every later
				// instance.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				// Completes construction by invoking the "()V" constructor, which takes no
				// arguments and returns void, on the handle that StartCreateInstance produced.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls of the recommended total bolus, created lazily like the other
		/// cb_ fields.
		/// </summary>
		static Delegate cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		/// <summary>
		/// The Func shape (environment, receiver, argument, short result) must match n_ exactly, or
		/// the cast will not compile.
		/// </summary>
		static Delegate GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, Int16>) n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		/// <summary>
		/// Resolves the receiver and the AdvRec_OUT argument without taking ownership, then returns
		/// the short from ComputeRecommendedTotalBolus.
		/// </summary>
		static Int16 n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeRecommendedTotalBolus (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning restore 0169

		/// <summary>
		/// This getter is named in the Register attribute of ResetBolusAdviceCurrentRecord.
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
		/// Finds the managed peer of the Java receiver and makes a virtual call, so a managed
		/// override runs.
		/// </summary>
		static void n_ResetBolusAdviceCurrentRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceCurrentRecord ();
		}
#pragma warning restore 0169

		static IntPtr id_ResetBolusAdviceCurrentRecord;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI1']/method[@name='ResetBolusAdviceCurrentRecord' and count(parameter)=0]"
		[Register ("ResetBolusAdviceCurrentRecord", "()V", "GetResetBolusAdviceCurrentRecordHandler")]
		public virtual unsafe void ResetBolusAdviceCurrentRecord ()
		{
			if (id_ResetBolusAdviceCurrentRecord == IntPtr.Zero)
				id_ResetBolusAdviceCurrentRecord = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceCurrentRecord", "()V");
			try {
				// For this exact type, a virtual call is made, which reaches any Java override.
				// For a subclass, a nonvirtual call on ThresholdClass runs this class's Java code.
				// A virtual call there would reach the subclass's Java counterpart and loop back
				// into the managed override. The ID used in that branch is looked up on every call
				// and is not cached.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_ResetBolusAdviceCurrentRecord);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ResetBolusAdviceCurrentRecord", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls of ResetBolusAdviceHistoryRecords, built once by the getter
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
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceHistoryRecords ();
		}
#pragma warning restore 0169

		static IntPtr id_ResetBolusAdviceHistoryRecords;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.reusable.application']/class[@name='BolusCalculatorJNI1']/method[@name='ResetBolusAdviceHistoryRecords' and count(parameter)=0]"
		[Register ("ResetBolusAdviceHistoryRecords", "()V", "GetResetBolusAdviceHistoryRecordsHandler")]
		public virtual unsafe void ResetBolusAdviceHistoryRecords ()
		{
			if (id_ResetBolusAdviceHistoryRecords == IntPtr.Zero)
				id_ResetBolusAdviceHistoryRecords = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceHistoryRecords", "()V");
			try {
				// Uses the same dispatch choice as the current-record reset: a virtual call for
				// this exact type, a nonvirtual call on ThresholdClass for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_ResetBolusAdviceHistoryRecords);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ResetBolusAdviceHistoryRecords", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Delegate for Java calls that set the current advice record from an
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
		/// Converts the receiver and argument to managed peers without taking their references, and
		/// returns the short from SetBolusAdviceCurrentRecord.
		/// </summary>
		static Int16 n_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.SetBolusAdviceCurrentRecord (p0);
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static IntPtr id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning restore 0169

		/// <summary>
		/// Delegate for Java calls that set the history records; it has the same argument type and
		/// short result as the current-record setter.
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
		/// Forwards the resolved argument to SetBolusAdviceHistoryRecords and returns its short
		/// result unchanged.
		/// </summary>
		static Int16 n_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1 __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.BolusCalculatorJNI1> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
