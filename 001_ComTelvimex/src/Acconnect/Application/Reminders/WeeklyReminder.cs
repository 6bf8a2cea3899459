/*
 * Lets C# code read a Java reminder object through JNI. The object exposes a weekly day selection,
 * a time, an end date, snooze, vibration and tone settings, and a name, type and id. Each getter
 * looks up its Java method ID once, caches it in a static field, calls the method on the Java
 * object behind Handle, and converts the result into a managed value or wrapper. Each getter also
 * has an n_ callback and a Get...Handler factory, so Java calls to that method on a managed
 * subclass reach the C# override. Two nested enum wrappers read their constants from static fields
 * of their Java classes. Every class reference is resolved lazily, so members can be called in any
 * order.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Reminders {

	/// <summary>
	/// The Register attribute ties this type to the Java class of that name. DoNotGenerateAcw tells
	/// the build not to emit a Java wrapper class for it, because the Java class is expected to
	/// exist already.
	/// </summary>
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/reminders/WeeklyReminder", DoNotGenerateAcw=true)]
	public class WeeklyReminder : global::Java.Lang.Object, global::Com.Telvimex.Acconnect.Application.Reminders.IReminder, global::Java.IO.ISerializable {

		//Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;
		[global::Android.Runtime.Register ("com/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType", DoNotGenerateAcw=true)]
		public sealed class ReminderType : global::Java.Lang.Enum {

			/// <summary>
			/// Holds the JNI field ID for the REMINDER constant. IntPtr.Zero means it has not been
			/// looked up yet. Once set, it stays valid for as long as the class is loaded.
			/// </summary>
			static IntPtr REMINDER_jfieldId;
			[global::Android.Runtime.Register ("REMINDER")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType Reminder {
				get {
					// The field ID is looked up on first access only. If two threads race here,
					// both store the same ID, so the result does not change.
					if (REMINDER_jfieldId == IntPtr.Zero)
						REMINDER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "REMINDER", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
					// GetStaticObjectField returns a JNI local reference. TransferLocalRef hands
					// that reference to GetObject, which takes care of it, so the caller only
					// receives the managed wrapper for the constant.
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.GetStaticObjectField (class_ref, REMINDER_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for THREEDAY. It is filled lazily in the same way as the REMINDER
			/// one above.
			/// </summary>
			static IntPtr THREEDAY_jfieldId;
			[global::Android.Runtime.Register ("THREEDAY")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType Threeday {
				get {
					if (THREEDAY_jfieldId == IntPtr.Zero)
						THREEDAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "THREEDAY", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.GetStaticObjectField (class_ref, THREEDAY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for TIP. It follows the same lazy lookup as the other constants of
			/// this enum.
			/// </summary>
			static IntPtr TIP_jfieldId;
			[global::Android.Runtime.Register ("TIP")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType Tip {
				get {
					if (TIP_jfieldId == IntPtr.Zero)
						TIP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TIP", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.GetStaticObjectField (class_ref, TIP_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Holds the class reference that FindClass resolves on first use. Later calls reuse it
			/// instead of searching the class again. The new modifier hides the member of the same
			/// name inherited from the base class.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// FindClass fills java_class_handle through the ref argument when it is still
					// empty. Every static lookup in this enum goes through this property.
					return JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType", ref java_class_handle);
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType tell the base Java.Lang.Object machinery which Java
			/// class and which managed type this wrapper stands for.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType); }
			}

			/// <summary>
			/// Wraps an existing Java enum instance. The transfer value says whether this wrapper
			/// takes over the reference or leaves it with the caller. GetObject uses this
			/// constructor when it needs a new peer.
			/// </summary>
			internal ReminderType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached static method ID for valueOf(String). It is zero until the first call to
			/// ValueOf.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder.ReminderType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;", "")]
			public static unsafe Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType ValueOf (string p0)
			{
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
				// Turns the managed string into a Java string local reference, which is passed as
				// the single JNI argument.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// The JNI call takes its arguments as a JValue array. One slot is enough for
					// the name, and stackalloc keeps the array off the heap for the length of the
					// call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The Java valueOf matches the name exactly against the constant names, for
					// example "TIP" gives the Tip constant. A name with no matching constant makes
					// the Java side throw, and that exception propagates out of this call.
					Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType __ret = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					// The local reference for the argument string is deleted in finally, so it is
					// released even when valueOf throws. Repeated calls therefore do not pile up
					// JNI local references.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached static method ID for values().
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder.ReminderType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;", "")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
				// values() returns a Java array of the constants in their declaration order.
				// GetArray turns each element into a ReminderType wrapper and returns them as a
				// managed array of the same length.
				return (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType));
			}

		}

		//Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;
		[global::Android.Runtime.Register ("com/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex", DoNotGenerateAcw=true)]
		public sealed class ReminderTypeIndex : global::Java.Lang.Enum {

			/// <summary>
			/// Cached field ID for BGEVENT. Each of the constants below has its own ID field and a
			/// lazily filled getter, written the same way as in ReminderType above.
			/// </summary>
			static IntPtr BGEVENT_jfieldId;
			[global::Android.Runtime.Register ("BGEVENT")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Bgevent {
				get {
					if (BGEVENT_jfieldId == IntPtr.Zero)
						BGEVENT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BGEVENT", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					// The local reference from the static field read goes to GetObject along with
					// ownership, as in the ReminderType constants.
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, BGEVENT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr BLOODPRESSURE_jfieldId;
			[global::Android.Runtime.Register ("BLOODPRESSURE")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Bloodpressure {
				get {
					if (BLOODPRESSURE_jfieldId == IntPtr.Zero)
						BLOODPRESSURE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BLOODPRESSURE", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, BLOODPRESSURE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr ENERGY_jfieldId;
			[global::Android.Runtime.Register ("ENERGY")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Energy {
				get {
					if (ENERGY_jfieldId == IntPtr.Zero)
						ENERGY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ENERGY", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, ENERGY_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr EXERCISE_jfieldId;
			[global::Android.Runtime.Register ("EXERCISE")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Exercise {
				get {
					if (EXERCISE_jfieldId == IntPtr.Zero)
						EXERCISE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EXERCISE", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, EXERCISE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr INSULIN_jfieldId;
			[global::Android.Runtime.Register ("INSULIN")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Insulin {
				get {
					if (INSULIN_jfieldId == IntPtr.Zero)
						INSULIN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSULIN", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, INSULIN_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// MEAL_METRICS is the Java constant name. The managed property MealMetrics is only the
			/// C# spelling of it, and the lookup uses the Java name.
			/// </summary>
			static IntPtr MEAL_METRICS_jfieldId;
			[global::Android.Runtime.Register ("MEAL_METRICS")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex MealMetrics {
				get {
					if (MEAL_METRICS_jfieldId == IntPtr.Zero)
						MEAL_METRICS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEAL_METRICS", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, MEAL_METRICS_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr MEDICINE_jfieldId;
			[global::Android.Runtime.Register ("MEDICINE")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Medicine {
				get {
					if (MEDICINE_jfieldId == IntPtr.Zero)
						MEDICINE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDICINE", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, MEDICINE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			static IntPtr NOTES_jfieldId;
			[global::Android.Runtime.Register ("NOTES")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Notes {
				get {
					if (NOTES_jfieldId == IntPtr.Zero)
						NOTES_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NOTES", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, NOTES_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached field ID for WEIGHT, the last constant exposed for this enum.
			/// </summary>
			static IntPtr WEIGHT_jfieldId;
			[global::Android.Runtime.Register ("WEIGHT")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex Weight {
				get {
					if (WEIGHT_jfieldId == IntPtr.Zero)
						WEIGHT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "WEIGHT", "Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
					return global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.GetStaticObjectField (class_ref, WEIGHT_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// Class reference for ReminderTypeIndex, kept apart from the ReminderType and outer
			/// class handles because each Java class needs its own reference.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					// The nested Java class name uses '$' to join the outer and inner class, which
					// is how JNI names nested classes.
					return JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex", ref java_class_handle);
				}
			}

			/// <summary>
			/// Returns this enum's own class, so base-class lookups resolve against
			/// ReminderTypeIndex and not against the outer reminder class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex); }
			}

			/// <summary>
			/// Peer constructor used by GetObject when a ReminderTypeIndex reference arrives from
			/// Java.
			/// </summary>
			internal ReminderTypeIndex (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder.ReminderTypeIndex']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;", "")]
			public static unsafe Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex ValueOf (string p0)
			{
				// The method signature string must match the Java method exactly. Otherwise
				// GetStaticMethodID fails and no ID is cached.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// The result comes back as a local reference and is handed to GetObject with
					// ownership. A name that matches no constant throws from the Java side.
					Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex __ret = global::Java.Lang.Object.GetObject<Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
					return __ret;
				} finally {
					// Releases the argument string whether or not the call succeeded.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder.ReminderTypeIndex']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;", "")]
			public static Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderTypeIndex;");
				// Converts the Java array of constants into a managed array in declaration order.
				return (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderTypeIndex));
			}

		}

		/// <summary>
		/// Class reference for the outer Java reminder class, resolved on first use and shared by
		/// the constructor and every getter below.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/WeeklyReminder", ref java_class_handle);
			}
		}

		/// <summary>
		/// Instance getters compare GetType() against ThresholdType, and non-virtual calls name
		/// ThresholdClass as the class whose implementation runs.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// An exact match with this type means the object is a plain WeeklyReminder. Any other
		/// result means a managed subclass that may override getters.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (WeeklyReminder); }
		}

		/// <summary>
		/// Used when a Java object already exists and only a managed peer is needed. No new Java
		/// instance is created here.
		/// </summary>
		protected WeeklyReminder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor "&lt;init&gt;" with signature
		/// "()V".
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/constructor[@name='WeeklyReminder' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public WeeklyReminder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists and this peer is bound to it.
			// Returning here avoids creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java instance is created from the subclass's own
				// registered Java type. The Java side then routes overridden methods back to the
				// C# overrides.
				if (GetType () != typeof (WeeklyReminder)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// Creation is split into Start and Finish so that SetHandle binds the managed
					// peer before the Java constructor runs. Any callback during construction can
					// then find this object.
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// Plain WeeklyReminder path: look up the constructor ID once, then build the Java
				// object from the outer class reference.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the allocated instance, completing the two-step
				// creation begun above.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Caches the delegate that Java calls for getConfiguredTime on managed subclasses. It is
		/// created once on first request.
		/// </summary>
		static Delegate cb_getConfiguredTime;
		/// <summary>
		/// The Register attribute on ConfiguredTime names this method. The runtime calls it when
		/// wiring up native methods for a subclass, and it always returns the same cached delegate.
		/// </summary>
		static Delegate GetGetConfiguredTimeHandler ()
		{
			if (cb_getConfiguredTime == null)
				cb_getConfiguredTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConfiguredTime);
			return cb_getConfiguredTime;
		}

		/// <summary>
		/// Entry point when Java code calls getConfiguredTime on an object whose override lives in
		/// C#. It finds the managed peer without taking over the incoming reference, since JNI
		/// still owns it.
		/// </summary>
		static IntPtr n_GetConfiguredTime (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle hands the managed calendar's Java object back to the caller as a
			// new local reference. JNI releases it when the native call returns.
			return JNIEnv.ToLocalJniHandle (__this.ConfiguredTime);
		}

		/// <summary>
		/// Cached instance method ID for getConfiguredTime. This and every later id_ field is zero
		/// until first use.
		/// </summary>
		static IntPtr id_getConfiguredTime;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getConfiguredTime' and count(parameter)=0]"
		public virtual unsafe global::Java.Util.GregorianCalendar ConfiguredTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getConfiguredTime' and count(parameter)=0]"
			[Register ("getConfiguredTime", "()Ljava/util/GregorianCalendar;", "GetGetConfiguredTimeHandler")]
			get {
				if (id_getConfiguredTime == IntPtr.Zero)
					id_getConfiguredTime = JNIEnv.GetMethodID (class_ref, "getConfiguredTime", "()Ljava/util/GregorianCalendar;");
				// On a plain WeeklyReminder the call is a normal virtual call. On a subclass,
				// CallNonvirtualObjectMethod runs the Java class's own method, so a C# override
				// calling base does not bounce back into itself through Java dispatch.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod (Handle, id_getConfiguredTime), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfiguredTime", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for getDisplayName, created once when the handler is first requested.
		/// </summary>
		static Delegate cb_getDisplayName;
		static Delegate GetGetDisplayNameHandler ()
		{
			if (cb_getDisplayName == null)
				cb_getDisplayName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayName);
			return cb_getDisplayName;
		}

		static IntPtr n_GetDisplayName (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string local reference for the Java
			// caller.
			return JNIEnv.NewString (__this.DisplayName);
		}

		static IntPtr id_getDisplayName;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getDisplayName' and count(parameter)=0]"
		public virtual unsafe string DisplayName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getDisplayName' and count(parameter)=0]"
			[Register ("getDisplayName", "()Ljava/lang/String;", "GetGetDisplayNameHandler")]
			get {
				if (id_getDisplayName == IntPtr.Zero)
					id_getDisplayName = JNIEnv.GetMethodID (class_ref, "getDisplayName", "()Ljava/lang/String;");
				// The Java string comes back as a local reference. GetString reads it into a
				// managed string and, with TransferLocalRef, releases it.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getDisplayName), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDisplayName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getEndDate;
		static Delegate GetGetEndDateHandler ()
		{
			if (cb_getEndDate == null)
				cb_getEndDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEndDate);
			return cb_getEndDate;
		}

		/// <summary>
		/// Java-side entry for getEndDate. It returns the override's calendar as a local reference,
		/// like ConfiguredTime.
		/// </summary>
		static IntPtr n_GetEndDate (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.EndDate);
		}

		static IntPtr id_getEndDate;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getEndDate' and count(parameter)=0]"
		public virtual unsafe global::Java.Util.GregorianCalendar EndDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getEndDate' and count(parameter)=0]"
			[Register ("getEndDate", "()Ljava/util/GregorianCalendar;", "GetGetEndDateHandler")]
			get {
				if (id_getEndDate == IntPtr.Zero)
					id_getEndDate = JNIEnv.GetMethodID (class_ref, "getEndDate", "()Ljava/util/GregorianCalendar;");
				// Same split as the other getters: virtual call for the exact type, and the Java
				// implementation for subclasses.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod (Handle, id_getEndDate), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEndDate", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getId;
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// An int needs no reference handling, so the override's value is returned directly as the
		/// JNI int.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}

		static IntPtr id_getId;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getId' and count(parameter)=0]"
		public virtual unsafe int Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()I");
				// CallIntMethod returns the Java int directly, with no handle to manage.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getId);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getId", "()I"));
			}
		}

		static Delegate cb_getIsEnabled;
		static Delegate GetGetIsEnabledHandler ()
		{
			if (cb_getIsEnabled == null)
				cb_getIsEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsEnabled);
			return cb_getIsEnabled;
		}

		/// <summary>
		/// A bool crosses JNI directly, so the callback returns the override's IsEnabled value
		/// unchanged.
		/// </summary>
		static bool n_GetIsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsEnabled;
		}

		static IntPtr id_getIsEnabled;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getIsEnabled' and count(parameter)=0]"
		public virtual unsafe bool IsEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getIsEnabled' and count(parameter)=0]"
			[Register ("getIsEnabled", "()Z", "GetGetIsEnabledHandler")]
			get {
				if (id_getIsEnabled == IntPtr.Zero)
					id_getIsEnabled = JNIEnv.GetMethodID (class_ref, "getIsEnabled", "()Z");
				// The Java method name is getIsEnabled with signature "()Z", which is a JNI
				// boolean.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getIsEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIsEnabled", "()Z"));
			}
		}

		static Delegate cb_getIsRepeating;
		static Delegate GetGetIsRepeatingHandler ()
		{
			if (cb_getIsRepeating == null)
				cb_getIsRepeating = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsRepeating);
			return cb_getIsRepeating;
		}

		/// <summary>
		/// Java-side entry for getIsRepeating. It reads the value from the managed peer.
		/// </summary>
		static bool n_GetIsRepeating (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsRepeating;
		}

		static IntPtr id_getIsRepeating;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getIsRepeating' and count(parameter)=0]"
		public virtual unsafe bool IsRepeating {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getIsRepeating' and count(parameter)=0]"
			[Register ("getIsRepeating", "()Z", "GetGetIsRepeatingHandler")]
			get {
				if (id_getIsRepeating == IntPtr.Zero)
					id_getIsRepeating = JNIEnv.GetMethodID (class_ref, "getIsRepeating", "()Z");
				// Same virtual or non-virtual choice as the other boolean getters.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getIsRepeating);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getIsRepeating", "()Z"));
			}
		}

		static Delegate cb_getName;
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Returns the override's Name as a new Java string for the Java caller.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}

		static IntPtr id_getName;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getName' and count(parameter)=0]"
		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
				// Converts the Java string returned by getName into a managed string.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSnoozeCount;
		static Delegate GetGetSnoozeCountHandler ()
		{
			if (cb_getSnoozeCount == null)
				cb_getSnoozeCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSnoozeCount);
			return cb_getSnoozeCount;
		}

		/// <summary>
		/// Java-side entry for getSnoozeCount. It passes the override's int straight through.
		/// </summary>
		static int n_GetSnoozeCount (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SnoozeCount;
		}

		static IntPtr id_getSnoozeCount;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSnoozeCount' and count(parameter)=0]"
		public virtual unsafe int SnoozeCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSnoozeCount' and count(parameter)=0]"
			[Register ("getSnoozeCount", "()I", "GetGetSnoozeCountHandler")]
			get {
				if (id_getSnoozeCount == IntPtr.Zero)
					id_getSnoozeCount = JNIEnv.GetMethodID (class_ref, "getSnoozeCount", "()I");
				// Reads the Java int result with no conversion.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getSnoozeCount);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSnoozeCount", "()I"));
			}
		}

		static Delegate cb_getSnoozeEnabled;
		static Delegate GetGetSnoozeEnabledHandler ()
		{
			if (cb_getSnoozeEnabled == null)
				cb_getSnoozeEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetSnoozeEnabled);
			return cb_getSnoozeEnabled;
		}

		/// <summary>
		/// Java-side entry for getSnoozeEnabled. It returns the managed override's flag.
		/// </summary>
		static bool n_GetSnoozeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SnoozeEnabled;
		}

		static IntPtr id_getSnoozeEnabled;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSnoozeEnabled' and count(parameter)=0]"
		public virtual unsafe bool SnoozeEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSnoozeEnabled' and count(parameter)=0]"
			[Register ("getSnoozeEnabled", "()Z", "GetGetSnoozeEnabledHandler")]
			get {
				if (id_getSnoozeEnabled == IntPtr.Zero)
					id_getSnoozeEnabled = JNIEnv.GetMethodID (class_ref, "getSnoozeEnabled", "()Z");
				// Boolean result read directly from the JNI call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getSnoozeEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSnoozeEnabled", "()Z"));
			}
		}

		static Delegate cb_getSubType;
		static Delegate GetGetSubTypeHandler ()
		{
			if (cb_getSubType == null)
				cb_getSubType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSubType);
			return cb_getSubType;
		}

		/// <summary>
		/// Returns the override's SubType as a new Java string.
		/// </summary>
		static IntPtr n_GetSubType (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SubType);
		}

		static IntPtr id_getSubType;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSubType' and count(parameter)=0]"
		public virtual unsafe string SubType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getSubType' and count(parameter)=0]"
			[Register ("getSubType", "()Ljava/lang/String;", "GetGetSubTypeHandler")]
			get {
				if (id_getSubType == IntPtr.Zero)
					id_getSubType = JNIEnv.GetMethodID (class_ref, "getSubType", "()Ljava/lang/String;");
				// Converts the getSubType result into a managed string.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSubType), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSubType", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getToneUriString;
		static Delegate GetGetToneUriStringHandler ()
		{
			if (cb_getToneUriString == null)
				cb_getToneUriString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetToneUriString);
			return cb_getToneUriString;
		}

		/// <summary>
		/// Returns the override's ToneUriString as a Java string. The value is passed through
		/// without any URI parsing.
		/// </summary>
		static IntPtr n_GetToneUriString (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.ToneUriString);
		}

		static IntPtr id_getToneUriString;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getToneUriString' and count(parameter)=0]"
		public virtual unsafe string ToneUriString {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getToneUriString' and count(parameter)=0]"
			[Register ("getToneUriString", "()Ljava/lang/String;", "GetGetToneUriStringHandler")]
			get {
				if (id_getToneUriString == IntPtr.Zero)
					id_getToneUriString = JNIEnv.GetMethodID (class_ref, "getToneUriString", "()Ljava/lang/String;");
				// Reads the tone string from Java with no parsing or validation.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getToneUriString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getToneUriString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getType;
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetType);
			return cb_getType;
		}

		/// <summary>
		/// Java-side entry for getType, with the same string conversion as the other string
		/// getters.
		/// </summary>
		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Type);
		}

		static IntPtr id_getType;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getType' and count(parameter)=0]"
		public virtual unsafe string Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Ljava/lang/String;");
				// The managed property is named Type, but the Java method it calls is getType.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getType), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getType", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getVibrationEnabled;
		static Delegate GetGetVibrationEnabledHandler ()
		{
			if (cb_getVibrationEnabled == null)
				cb_getVibrationEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetVibrationEnabled);
			return cb_getVibrationEnabled;
		}

		/// <summary>
		/// Java-side entry for getVibrationEnabled.
		/// </summary>
		static bool n_GetVibrationEnabled (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VibrationEnabled;
		}

		static IntPtr id_getVibrationEnabled;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getVibrationEnabled' and count(parameter)=0]"
		public virtual unsafe bool VibrationEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getVibrationEnabled' and count(parameter)=0]"
			[Register ("getVibrationEnabled", "()Z", "GetGetVibrationEnabledHandler")]
			get {
				if (id_getVibrationEnabled == IntPtr.Zero)
					id_getVibrationEnabled = JNIEnv.GetMethodID (class_ref, "getVibrationEnabled", "()Z");
				// Boolean getter following the same dispatch rule as IsEnabled and SnoozeEnabled.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_getVibrationEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getVibrationEnabled", "()Z"));
			}
		}

		static Delegate cb_getChosenDays;
		static Delegate GetGetChosenDaysHandler ()
		{
			if (cb_getChosenDays == null)
				cb_getChosenDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetChosenDays);
			return cb_getChosenDays;
		}

		/// <summary>
		/// NewArray turns the override's managed bool array into a Java boolean array for the
		/// caller. Its length is whatever the override returns.
		/// </summary>
		static IntPtr n_GetChosenDays (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetChosenDays ());
		}

		static IntPtr id_getChosenDays;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getChosenDays' and count(parameter)=0]"
		[Register ("getChosenDays", "()[Z", "GetGetChosenDaysHandler")]
		public virtual unsafe bool[] GetChosenDays ()
		{
			// getChosenDays has signature "()[Z", which is a Java boolean array.
			if (id_getChosenDays == IntPtr.Zero)
				id_getChosenDays = JNIEnv.GetMethodID (class_ref, "getChosenDays", "()[Z");
			// GetArray reads the Java boolean array into a managed bool array with the same length
			// and element order.
			if (GetType () == ThresholdType)
				return (bool[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getChosenDays), JniHandleOwnership.TransferLocalRef, typeof (bool));
			else
				return (bool[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChosenDays", "()[Z")), JniHandleOwnership.TransferLocalRef, typeof (bool));
		}

		static Delegate cb_getReminderType;
		static Delegate GetGetReminderTypeHandler ()
		{
			if (cb_getReminderType == null)
				cb_getReminderType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReminderType);
			return cb_getReminderType;
		}

		/// <summary>
		/// Returns the Java object behind the ReminderType wrapper that the override returns, as a
		/// new local reference.
		/// </summary>
		static IntPtr n_GetReminderType (IntPtr jnienv, IntPtr native__this)
		{
			WeeklyReminder __this = global::Java.Lang.Object.GetObject<WeeklyReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetReminderType ());
		}

		static IntPtr id_getReminderType;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='WeeklyReminder']/method[@name='getReminderType' and count(parameter)=0]"
		[Register ("getReminderType", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;", "GetGetReminderTypeHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType GetReminderType ()
		{
			if (id_getReminderType == IntPtr.Zero)
				id_getReminderType = JNIEnv.GetMethodID (class_ref, "getReminderType", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;");
			// The result is an enum constant. GetObject gives a ReminderType wrapper for that
			// constant, so it can be compared with the static properties such as ReminderType.Tip.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.CallObjectMethod (Handle, id_getReminderType), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder.ReminderType> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getReminderType", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;")), JniHandleOwnership.TransferLocalRef);
		}
	}
}
