/*
 * Declares the managed view of a Java interface for a bolus calculator library. Each method is
 * bound by a Register attribute to its Java name and JNI signature, and to a static handler on
 * IBolusCalculatorJNIInvoker in the BolusCalculator assembly. The four compute and set methods
 * take one record object and return a Java short. The two reset methods take no arguments and
 * return nothing.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	/// <summary>
	/// <para>JNI interface of Bolus calculator library.</para>
	/// </summary>
	/// <java-name>com/telvimex/reusable/application/IBolusCalculatorJNI</java-name>
	[global::Android.Runtime.Register ("com/telvimex/reusable/application/IBolusCalculatorJNI", "", "Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker")]
	public interface IBolusCalculatorJNI : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{

		/// <summary>
		/// The signature "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S" means one object
		/// argument of that Java class and a short result. The third string names the invoker
		/// method that supplies the callback used when Java calls a managed implementation.
		/// </summary>
		[global::Android.Runtime.Register ("ComputeCarbohydrateSuggestion", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeCarbohydrateSuggestion_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		short ComputeCarbohydrateSuggestion (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0);

		/// <summary>
		/// Same argument type and short result as ComputeCarbohydrateSuggestion, bound to its own
		/// Java method and handler.
		/// </summary>
		[global::Android.Runtime.Register ("ComputeRecommendedTotalBolus", "(Lcom/telvimex/reusable/application/AdvRec_OUT;)S", "GetComputeRecommendedTotalBolus_Lcom_telvimex_reusable_application_AdvRec_OUT_Handler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		short ComputeRecommendedTotalBolus (global::Com.Telvimex.Reusable.Application.AdvRec_OUT p0);

		/// <summary>
		/// "()V" means no arguments and a void result, so nothing reports success or failure back
		/// to the caller.
		/// </summary>
		[global::Android.Runtime.Register ("ResetBolusAdviceCurrentRecord", "()V", "GetResetBolusAdviceCurrentRecordHandler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		 void ResetBolusAdviceCurrentRecord ();

		[global::Android.Runtime.Register ("ResetBolusAdviceHistoryRecords", "()V", "GetResetBolusAdviceHistoryRecordsHandler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		 void ResetBolusAdviceHistoryRecords ();

		/// <summary>
		/// The same AdvRec_Or_HistoryRec_IN type is the input for both this setter and
		/// SetBolusAdviceHistoryRecords; only the Java method they reach differs.
		/// </summary>
		[global::Android.Runtime.Register ("SetBolusAdviceCurrentRecord", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceCurrentRecord_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		short SetBolusAdviceCurrentRecord (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0);

		[global::Android.Runtime.Register ("SetBolusAdviceHistoryRecords", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)S", "GetSetBolusAdviceHistoryRecords_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler:Com.Telvimex.Reusable.Application.IBolusCalculatorJNIInvoker, BolusCalculator")]
		short SetBolusAdviceHistoryRecords (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0);

	}
}
