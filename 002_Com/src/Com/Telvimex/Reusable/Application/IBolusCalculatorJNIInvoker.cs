/*
 * Lets managed code call a Java object that implements the bolus calculator interface, and lets
 * Java call a managed implementation. For outgoing calls, the constructor checks that the handle
 * implements the interface and holds a global reference to the object's runtime class. Each
 * interface method then looks up its JNI method ID on first use, caches it per instance and calls
 * through JNIEnv. For incoming calls, static Get...Handler methods build one delegate per method
 * and cache it for the process; each n_ method turns the Java handles into managed objects and
 * forwards the call. Dispose releases the class reference.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;


namespace Com.Telvimex.Reusable.Application {
	/// <summary>
	/// DoNotGenerateAcw=true maps this type onto the existing Java interface name without producing
	/// a separate Java class for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/telvimex/reusable/application/IBolusCalculatorJNI", DoNotGenerateAcw=true)]
	internal class IBolusCalculatorJNIInvoker : global::Java.Lang.Object, global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI {

		/// <summary>
		/// Global reference to the wrapped object's concrete runtime class, not the interface;
		/// GetMethodID resolves against it and ThresholdClass reports it. It is set once in the
		/// constructor and zeroed by Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Hides the base static GetObject and returns the managed wrapper for the handle typed as
		/// the interface; transfer states whether the wrapper takes over the handle's reference.
		/// </summary>
		public static new IBolusCalculatorJNI GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (handle, transfer);
		}

		/// <summary>
		/// Called inside the base-constructor argument, so a handle whose object does not implement
		/// the interface throws InvalidCastException before any wrapper state is created.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.telvimex.reusable.application.IBolusCalculatorJNI"));
			return handle;
		}

		/// <summary>
		/// The zero check and the reset to IntPtr.Zero mean a second Dispose does not delete the
		/// same global reference twice; the base class is disposed after the class reference is
		/// gone.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is only valid in the current JNI frame, so
		/// it is promoted to a global reference for later method lookups and then the local one is
		/// freed at once.
		/// </summary>
		public IBolusCalculatorJNIInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate(handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Reported to the Java.Lang.Object base as the Java class this wrapper stands for, which
		/// is the runtime class held in class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IBolusCalculatorJNIInvoker); }
		}

		/// <summary>
		/// Process-wide cache for the incoming-call delegate; it stays null until the handler is
		/// first requested.
		/// </summary>
		static Delegate cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request and returns the same one afterwards. The Func
		/// cast fixes the native shape: JNIEnv pointer, Java this, the record argument, and a short
		/// result.
		/// </summary>
		static Delegate GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, short>) n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		/// <summary>
		/// Wraps both handles with DoNotTransfer because Java still owns those references. It then
		/// calls the managed implementation and returns its short unchanged to Java.
		/// </summary>
		static short n_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeCarbohydrateSuggestion (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same caching and forwarding pattern as the carbohydrate suggestion callback, bound to
		/// ComputeRecommendedTotalBolus.
		/// </summary>
		static Delegate cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
#pragma warning disable 0169
		static Delegate GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler ()
		{
			if (cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == null)
				cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, short>) n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_);
			return cb_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		}

		static short n_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_OUT> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.ComputeRecommendedTotalBolus (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance JNI method IDs, zero until the matching method is first called on this
		/// wrapper; a zero value triggers the lookup.
		/// </summary>
		IntPtr id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		IntPtr id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_;
		static Delegate cb_ResetBolusAdviceCurrentRecord;
#pragma warning disable 0169
		/// <summary>
		/// The Action cast gives the void callback shape: only the JNIEnv pointer and Java this,
		/// with no argument or result.
		/// </summary>
		static Delegate GetResetBolusAdviceCurrentRecordHandler ()
		{
			if (cb_ResetBolusAdviceCurrentRecord == null)
				cb_ResetBolusAdviceCurrentRecord = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetBolusAdviceCurrentRecord);
			return cb_ResetBolusAdviceCurrentRecord;
		}

		/// <summary>
		/// Only this has to be resolved, since the Java method takes no arguments.
		/// </summary>
		static void n_ResetBolusAdviceCurrentRecord (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceCurrentRecord ();
		}
#pragma warning restore 0169

		IntPtr id_ResetBolusAdviceCurrentRecord;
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
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResetBolusAdviceHistoryRecords ();
		}
#pragma warning restore 0169

		IntPtr id_ResetBolusAdviceHistoryRecords;
		static Delegate cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning disable 0169
		static Delegate GetSetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler ()
		{
			if (cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == null)
				cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, short>) n_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_);
			return cb_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		}

		/// <summary>
		/// The record argument is wrapped without taking ownership, and the short from the managed
		/// setter is passed straight back to Java.
		/// </summary>
		static short n_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.SetBolusAdviceCurrentRecord (p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		static Delegate cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
#pragma warning disable 0169
		static Delegate GetSetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler ()
		{
			if (cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == null)
				cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, short>) n_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_);
			return cb_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;
		}

		/// <summary>
		/// Identical to the current-record callback except that it forwards to
		/// SetBolusAdviceHistoryRecords.
		/// </summary>
		static short n_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.IBolusCalculatorJNI> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0 = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN> (native_p0, JniHandleOwnership.DoNotTransfer);
			short __ret = __this.SetBolusAdviceHistoryRecords (p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_;


		/// <summary>
		/// Class reference for the Java interface itself, looked up once when the type is
		/// initialized; Validate uses it to test handles before construction.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telvimex/reusable/application/IBolusCalculatorJNI");

		/// <summary>
		/// Looks up the method ID on class_ref the first time and reuses it afterwards. p0 is
		/// passed as an object reference inside a JValue, and the Java short comes back unchanged.
		/// </summary>
		public short ComputeCarbohydrateSuggestion (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			if (id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			short __ret = JNIEnv.CallShortMethod (((global::Java.Lang.Object) this).Handle, id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_, new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Same lookup-then-call sequence, using its own cached ID for
		/// ComputeRecommendedTotalBolus.
		/// </summary>
		public short ComputeRecommendedTotalBolus (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			if (id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			short __ret = JNIEnv.CallShortMethod (((global::Java.Lang.Object) this).Handle, id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_, new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// No arguments are passed, so CallVoidMethod gets only the object handle and the cached
		/// method ID.
		/// </summary>
		public void ResetBolusAdviceCurrentRecord ()
		{
			if (id_ResetBolusAdviceCurrentRecord == IntPtr.Zero)
				id_ResetBolusAdviceCurrentRecord = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceCurrentRecord", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_ResetBolusAdviceCurrentRecord);
		}

		public void ResetBolusAdviceHistoryRecords ()
		{
			if (id_ResetBolusAdviceHistoryRecords == IntPtr.Zero)
				id_ResetBolusAdviceHistoryRecords = JNIEnv.GetMethodID (class_ref, "ResetBolusAdviceHistoryRecords", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_ResetBolusAdviceHistoryRecords);
		}

		/// <summary>
		/// The JNI signature string here must match the Java declaration exactly, or GetMethodID
		/// cannot find the method.
		/// </summary>
		public short SetBolusAdviceCurrentRecord (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			short __ret = JNIEnv.CallShortMethod (((global::Java.Lang.Object) this).Handle, id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, new JValue (p0));
			return __ret;
		}

		/// <summary>
		/// Same pattern as SetBolusAdviceCurrentRecord, with a separate cached ID for the history
		/// setter.
		/// </summary>
		public short SetBolusAdviceHistoryRecords (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			short __ret = JNIEnv.CallShortMethod (((global::Java.Lang.Object) this).Handle, id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, new JValue (p0));
			return __ret;
		}

	}
}
