/*
 * Gives the two bolus calculator binding classes managed entry points for four Java calls. Two
 * calls take an output record and two take an input record, and each returns a Java short. Every
 * method fills its method-ID field from class_ref on first use and puts the record into a one-slot
 * JValue buffer. It then calls virtually when the object is exactly ThresholdType, or nonvirtually
 * through ThresholdClass for a managed subclass. BolusCalculatorJNI1 and BolusCalculatorJNI2 carry
 * identical copies, each bound through its own class_ref and ThresholdClass.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	/// <summary>
	/// The IBolusCalculatorJNI methods of BolusCalculatorJNI1, bound like its Reset methods: the
	/// record is passed as a borrowed reference and the Java method's short status is returned.
	/// </summary>
	public partial class BolusCalculatorJNI1
	{
		/// <summary>
		/// The signature means one AdvRec_OUT argument and a Java short result; the handler name
		/// lets Java reach a managed override of this method.
		/// </summary>
		[Register ("ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler")]
		public virtual unsafe short ComputeCarbohydrateSuggestion (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			// The lookup runs once; afterwards the stored ID is reused for every virtual call.
			if (id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			// A single JValue slot on the stack holds the record reference only for the duration
			// of the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Exact type match: a plain BolusCalculatorJNI1 dispatches virtually, while any
			// managed subclass goes nonvirtual so the Java implementation runs rather than the
			// subclass override.
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_, __args);
			// This ID is looked up on ThresholdClass on every call and is not kept in the cached
			// field.
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S"), __args);
		}

		/// <summary>
		/// Same shape as ComputeCarbohydrateSuggestion: one AdvRec_OUT in and a short out, returned
		/// without interpretation.
		/// </summary>
		[Register ("ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler")]
		public virtual unsafe short ComputeRecommendedTotalBolus (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			// A separate field caches this ID, since each Java method name needs its own lookup.
			if (id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_, __args);
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S"), __args);
		}

		/// <summary>
		/// Takes the input record type instead; the signature string must match the Java
		/// declaration exactly or the method lookup fails.
		/// </summary>
		[Register ("SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler")]
		public virtual unsafe short SetBolusAdviceCurrentRecord (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same dispatch choice as the methods above: virtual only for the exact bound type.
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, __args);
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S"), __args);
		}

		/// <summary>
		/// Same signature as SetBolusAdviceCurrentRecord; only the Java method name differs, so the
		/// two IDs are cached in separate fields.
		/// </summary>
		[Register ("SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler")]
		public virtual unsafe short SetBolusAdviceHistoryRecords (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, __args);
			// The short status comes straight from Java, and no managed check is made on it.
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S"), __args);
		}
	}

	/// <summary>
	/// The IBolusCalculatorJNI methods of BolusCalculatorJNI2, bound like its Reset methods: the
	/// record is passed as a borrowed reference and the Java method's short status is returned.
	/// </summary>
	public partial class BolusCalculatorJNI2
	{
		/// <summary>
		/// Mirrors the BolusCalculatorJNI1 method, but class_ref and ThresholdClass here belong to
		/// BolusCalculatorJNI2, so the cached ID is valid only for this class.
		/// </summary>
		[Register ("ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler")]
		public virtual unsafe short ComputeCarbohydrateSuggestion (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			if (id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass of BolusCalculatorJNI2 takes the nonvirtual branch, just as in
			// BolusCalculatorJNI1.
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_ComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_, __args);
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S"), __args);
		}

		/// <summary>
		/// One AdvRec_OUT in and the Java short passed back as is.
		/// </summary>
		[Register ("ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler")]
		public virtual unsafe short ComputeRecommendedTotalBolus (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0)
		{
			if (id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ == IntPtr.Zero)
				id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_ = JNIEnv.GetMethodID (class_ref, "ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_ComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_, __args);
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S"), __args);
		}

		/// <summary>
		/// Passes the input record by reference; the Java short is returned unchanged.
		/// </summary>
		[Register ("SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler")]
		public virtual unsafe short SetBolusAdviceCurrentRecord (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_SetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, __args);
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S"), __args);
		}

		/// <summary>
		/// Same signature as the current-record call, with its own cached ID field.
		/// </summary>
		[Register ("SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler")]
		public virtual unsafe short SetBolusAdviceHistoryRecords (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			if (id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallShortMethod (Handle, id_SetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, __args);
			// The nonvirtual lookup is repeated on each call through a subclass; nothing stores
			// it.
			return JNIEnv.CallNonvirtualShortMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S"), __args);
		}
	}
}
