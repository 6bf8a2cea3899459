/*
 * Adds Java-bound setters and serialization members to the binding classes for the bolus engine's
 * output and input records. Each managed method forwards to the Java method of the same name
 * through JNI. The method ID is looked up once against class_ref and kept in the field passed by
 * reference, then the call goes out with one argument. When the object's runtime type is exactly
 * ThresholdType the call is virtual. For a managed subclass it is a nonvirtual call through
 * ThresholdClass, so the Java implementation runs instead of dispatching back into the managed
 * override.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Reusable.Application
{
	/// <summary>
	/// Members of AdvRec_OUT that its Java callbacks name and the generated half lacks, bound the
	/// same way: a virtual Java call on this exact type, a nonvirtual one for a managed subclass.
	/// </summary>
	public partial class AdvRec_OUT
	{
		/// <summary>
		/// Shared by every one-argument void member of this class; because it takes any JValue, the
		/// same helper serves short, float, int and object arguments.
		/// </summary>
		unsafe void CallVoid (ref IntPtr id, string name, string signature, JValue value)
		{
			// Stores the ID through the ref parameter, so each member's own field is filled on its
			// first call and reused afterwards.
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			// One stack slot is enough because every caller passes exactly one argument, and the
			// buffer lives only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = value;
			// Exact type equality, not is, so any subclass takes the nonvirtual branch, even one
			// that overrides nothing. That branch looks up its method ID on ThresholdClass on
			// every call and does not store it.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature), __args);
		}

		/// <summary>
		/// Binds this override to the Java name setCalculated_crc with signature (S)V, one Java
		/// short and no result; the third string names the handler used when Java calls a managed
		/// override.
		/// </summary>
		[Register ("setCalculated_crc", "(S)V", "GetSetCalculated_crc_SHandler")]
		public virtual void SetCalculated_crc (short p0)
		{
			CallVoid (ref id_setCalculated_crc_S, "setCalculated_crc", "(S)V", new JValue (p0));
		}

		[Register ("setCarb_suggestion", "(F)V", "GetSetCarb_suggestion_FHandler")]
		public virtual void SetCarb_suggestion (float p0)
		{
			// (F)V takes one Java float; the float setters that follow share this shape and differ
			// only in name and cached field.
			CallVoid (ref id_setCarb_suggestion_F, "setCarb_suggestion", "(F)V", new JValue (p0));
		}

		[Register ("setCorrection_delta_bG", "(F)V", "GetSetCorrection_delta_bG_FHandler")]
		public virtual void SetCorrection_delta_bG (float p0)
		{
			CallVoid (ref id_setCorrection_delta_bG_F, "setCorrection_delta_bG", "(F)V", new JValue (p0));
		}

		[Register ("setCorrection_meal_increase", "(F)V", "GetSetCorrection_meal_increase_FHandler")]
		public virtual void SetCorrection_meal_increase (float p0)
		{
			CallVoid (ref id_setCorrection_meal_increase_F, "setCorrection_meal_increase", "(F)V", new JValue (p0));
		}

		[Register ("setCurrent_delta_bG", "(F)V", "GetSetCurrent_delta_bG_FHandler")]
		public virtual void SetCurrent_delta_bG (float p0)
		{
			CallVoid (ref id_setCurrent_delta_bG_F, "setCurrent_delta_bG", "(F)V", new JValue (p0));
		}

		[Register ("setCurrent_target", "(F)V", "GetSetCurrent_target_FHandler")]
		public virtual void SetCurrent_target (float p0)
		{
			CallVoid (ref id_setCurrent_target_F, "setCurrent_target", "(F)V", new JValue (p0));
		}

		[Register ("setCurrently_allowed_bG", "(F)V", "GetSetCurrently_allowed_bG_FHandler")]
		public virtual void SetCurrently_allowed_bG (float p0)
		{
			CallVoid (ref id_setCurrently_allowed_bG_F, "setCurrently_allowed_bG", "(F)V", new JValue (p0));
		}

		[Register ("setMax_allowed_bG", "(F)V", "GetSetMax_allowed_bG_FHandler")]
		public virtual void SetMax_allowed_bG (float p0)
		{
			CallVoid (ref id_setMax_allowed_bG_F, "setMax_allowed_bG", "(F)V", new JValue (p0));
		}

		[Register ("setRecommended_correction_bolus", "(F)V", "GetSetRecommended_correction_bolus_FHandler")]
		public virtual void SetRecommended_correction_bolus (float p0)
		{
			CallVoid (ref id_setRecommended_correction_bolus_F, "setRecommended_correction_bolus", "(F)V", new JValue (p0));
		}

		[Register ("setRecommended_meal_bolus", "(F)V", "GetSetRecommended_meal_bolus_FHandler")]
		public virtual void SetRecommended_meal_bolus (float p0)
		{
			CallVoid (ref id_setRecommended_meal_bolus_F, "setRecommended_meal_bolus", "(F)V", new JValue (p0));
		}

		[Register ("setRecommended_total_bolus", "(F)V", "GetSetRecommended_total_bolus_FHandler")]
		public virtual void SetRecommended_total_bolus (float p0)
		{
			CallVoid (ref id_setRecommended_total_bolus_F, "setRecommended_total_bolus", "(F)V", new JValue (p0));
		}

		/// <summary>
		/// Like setCalculated_crc, this setter takes a short, (S)V, not a float.
		/// </summary>
		[Register ("setRecord_contents", "(S)V", "GetSetRecord_contents_SHandler")]
		public virtual void SetRecord_contents (short p0)
		{
			CallVoid (ref id_setRecord_contents_S, "setRecord_contents", "(S)V", new JValue (p0));
		}

		[Register ("readExternal", "(Ljava/io/ObjectInput;)V", "GetReadExternal_Ljava_io_ObjectInput_Handler")]
		public virtual void ReadExternal (global::Java.IO.IObjectInput p0)
		{
			// The stream wrapper goes into the JValue, so Java receives it as an object reference.
			CallVoid (ref id_readExternal_Ljava_io_ObjectInput_, "readExternal", "(Ljava/io/ObjectInput;)V", new JValue (p0));
		}

		[Register ("writeExternal", "(Ljava/io/ObjectOutput;)V", "GetWriteExternal_Ljava_io_ObjectOutput_Handler")]
		public virtual void WriteExternal (global::Java.IO.IObjectOutput p0)
		{
			CallVoid (ref id_writeExternal_Ljava_io_ObjectOutput_, "writeExternal", "(Ljava/io/ObjectOutput;)V", new JValue (p0));
		}

		[Register ("init", "(I)V", "GetInit_IHandler")]
		public virtual void Init (int p0)
		{
			// init takes a Java int, (I)V, through the same helper.
			CallVoid (ref id_init_I, "init", "(I)V", new JValue (p0));
		}
	}

	/// <summary>
	/// Members of AdvRec_Or_HistoryRec_IN that its Java callbacks name and the generated half lacks, bound the
	/// same way: a virtual Java call on this exact type, a nonvirtual one for a managed subclass.
	/// </summary>
	public partial class AdvRec_Or_HistoryRec_IN
	{
		/// <summary>
		/// Same steps as the helper in AdvRec_OUT; here class_ref, ThresholdType and ThresholdClass
		/// resolve against this class.
		/// </summary>
		unsafe void CallVoid (ref IntPtr id, string name, string signature, JValue value)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			JValue* __args = stackalloc JValue [1];
			__args [0] = value;
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature), __args);
		}

		[Register ("setbGLowerTarget", "(F)V", "GetSetbGLowerTarget_FHandler")]
		public virtual void SetbGLowerTarget (float p0)
		{
			// Writes the lower target on the Java object through JNI, not into any managed field.
			CallVoid (ref id_setbGLowerTarget_F, "setbGLowerTarget", "(F)V", new JValue (p0));
		}

		[Register ("setbGUpperTarget", "(F)V", "GetSetbGUpperTarget_FHandler")]
		public virtual void SetbGUpperTarget (float p0)
		{
			CallVoid (ref id_setbGUpperTarget_F, "setbGUpperTarget", "(F)V", new JValue (p0));
		}

		[Register ("readExternal", "(Ljava/io/ObjectInput;)V", "GetReadExternal_Ljava_io_ObjectInput_Handler")]
		public virtual void ReadExternal (global::Java.IO.IObjectInput p0)
		{
			CallVoid (ref id_readExternal_Ljava_io_ObjectInput_, "readExternal", "(Ljava/io/ObjectInput;)V", new JValue (p0));
		}

		[Register ("writeExternal", "(Ljava/io/ObjectOutput;)V", "GetWriteExternal_Ljava_io_ObjectOutput_Handler")]
		public virtual void WriteExternal (global::Java.IO.IObjectOutput p0)
		{
			CallVoid (ref id_writeExternal_Ljava_io_ObjectOutput_, "writeExternal", "(Ljava/io/ObjectOutput;)V", new JValue (p0));
		}

		/// <summary>
		/// compareTo returns an int, so it cannot use the void helper and repeats its steps with
		/// CallIntMethod.
		/// </summary>
		[Register ("compareTo", "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)I", "GetCompareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_Handler")]
		public virtual unsafe int CompareTo (global::Com.Telvimex.Reusable.Application.AdvRec_Or_HistoryRec_IN p0)
		{
			const string sig = "(Lcom/telvimex/reusable/application/AdvRec_Or_HistoryRec_IN;)I";
			// The cached ID is filled on first use and reused; the nonvirtual path below does its
			// own lookup each time.
			if (id_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ == IntPtr.Zero)
				id_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_ = JNIEnv.GetMethodID (class_ref, "compareTo", sig);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_compareTo_Lcom_telvimex_reusable_application_AdvRec_Or_HistoryRec_IN_, __args);
			// The int from Java is returned unchanged, so its sign and size follow the Java
			// comparison.
			return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "compareTo", sig), __args);
		}
	}
}
