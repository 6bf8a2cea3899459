/*
 * Wraps a Java class and its nested Java enum so that .NET code can create, read and list them
 * through JNI. Each wrapper finds its Java class on first use and keeps that handle in a static
 * field. Every later constructor call, static field read and method call uses that handle. The
 * parameterless constructor takes one of two paths: it builds the Java object directly when the
 * exact type is used, and builds the Java counterpart of the managed type when a subclass is used.
 * The enum's constants and its valueOf and values methods each look up their JNI field or method
 * ID on first use and keep it for later calls. Each returned Java reference is then wrapped as a
 * managed object that takes ownership of the local reference.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Domainmodel
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry']"
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/LogBookEntry", DoNotGenerateAcw=true)]
	public class LogBookEntry : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the Java class reference once class_ref has looked it up; stays IntPtr.Zero until
		/// the first access.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Passing java_class_handle by ref lets FindClass reuse the stored class
				// reference, so the lookup by name happens only while the field is still zero.
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/LogBookEntry", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the base Java.Lang.Object which Java class this wrapper binds, so the runtime can
		/// tell an instance of the bound class from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The .NET type paired with ThresholdClass; a subclass instance reports a different
		/// GetType(), which the constructor below checks.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (LogBookEntry); }
		}

		/// <summary>
		/// Wraps an existing Java reference without creating a new object; transfer states whether
		/// this wrapper takes ownership of the reference or leaves it with the caller.
		/// </summary>
		protected LogBookEntry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI method ID of the Java no-argument constructor, filled on first direct
		/// construction.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry']/constructor[@name='LogBookEntry' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public LogBookEntry () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this instance, so
			// returning here avoids creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass has its own Java-side type, so the object is built from
				// GetType() with the "()V" signature instead of from the bound class and its
				// cached constructor ID.
				if (GetType () != typeof (LogBookEntry)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					// Creation takes two steps: StartCreateInstance allocates the Java object,
					// SetHandle binds it to this wrapper, and FinishCreateInstance then runs the
					// constructor on it, so the handle exists before any Java constructor code
					// runs.
					JNIEnv.FinishCreateInstance (Handle, "()V");
				} else {
					// The constructor ID is looked up against class_ref once and reused, so later
					// constructions skip the name and signature search.
					if (id_ctor == IntPtr.Zero)
						id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
					// TransferLocalRef hands the new local reference to this wrapper, which from
					// then on owns it.
					SetHandle (
							JNIEnv.StartCreateInstance (class_ref, id_ctor),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
				}
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']"
		[global::Android.Runtime.Register ("com/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType", DoNotGenerateAcw=true)]
		public sealed class BgEventType : global::Java.Lang.Enum {
			/// <summary>
			/// Cached JNI ID of the static Java field behind Bedtime; zero means it has not been
			/// looked up yet.
			/// </summary>
			static IntPtr BEDTIME_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='BEDTIME']"
			[Register ("BEDTIME")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType Bedtime {
				// Each read fetches the static field again and wraps the result, so callers get
				// the constant the Java side holds.
				get {
					// The descriptor string must name this enum's exact Java type, or the field
					// lookup fails.
					if (BEDTIME_jfieldId == IntPtr.Zero)
						BEDTIME_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BEDTIME", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					// GetObject wraps the local reference from GetStaticObjectField and takes
					// ownership of it through TransferLocalRef.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, BEDTIME_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for BreakfastPost, filled on its first read in the same way as
			/// Bedtime.
			/// </summary>
			static IntPtr BREAKFAST_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='BREAKFAST_POST']"
			[Register ("BREAKFAST_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType BreakfastPost {
				get {
					if (BREAKFAST_POST_jfieldId == IntPtr.Zero)
						BREAKFAST_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BREAKFAST_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, BREAKFAST_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for BreakfastPre; each constant keeps its own ID because JNI field
			/// IDs are specific to one field.
			/// </summary>
			static IntPtr BREAKFAST_PRE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='BREAKFAST_PRE']"
			[Register ("BREAKFAST_PRE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType BreakfastPre {
				get {
					if (BREAKFAST_PRE_jfieldId == IntPtr.Zero)
						BREAKFAST_PRE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BREAKFAST_PRE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, BREAKFAST_PRE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for DinnerPost, looked up only while it is still zero.
			/// </summary>
			static IntPtr DINNER_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='DINNER_POST']"
			[Register ("DINNER_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType DinnerPost {
				get {
					if (DINNER_POST_jfieldId == IntPtr.Zero)
						DINNER_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DINNER_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, DINNER_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for DinnerPre.
			/// </summary>
			static IntPtr DINNER_PRE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='DINNER_PRE']"
			[Register ("DINNER_PRE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType DinnerPre {
				get {
					if (DINNER_PRE_jfieldId == IntPtr.Zero)
						DINNER_PRE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DINNER_PRE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, DINNER_PRE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for ExercisePost.
			/// </summary>
			static IntPtr EXERCISE_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='EXERCISE_POST']"
			[Register ("EXERCISE_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType ExercisePost {
				get {
					if (EXERCISE_POST_jfieldId == IntPtr.Zero)
						EXERCISE_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EXERCISE_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, EXERCISE_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for ExercisePre.
			/// </summary>
			static IntPtr EXERCISE_PRE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='EXERCISE_PRE']"
			[Register ("EXERCISE_PRE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType ExercisePre {
				get {
					if (EXERCISE_PRE_jfieldId == IntPtr.Zero)
						EXERCISE_PRE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EXERCISE_PRE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, EXERCISE_PRE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for Fasting.
			/// </summary>
			static IntPtr FASTING_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='FASTING']"
			[Register ("FASTING")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType Fasting {
				get {
					if (FASTING_jfieldId == IntPtr.Zero)
						FASTING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FASTING", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, FASTING_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for HighBg; HighBgPost below is a separate Java field with its own
			/// ID.
			/// </summary>
			static IntPtr HIGH_BG_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='HIGH_BG']"
			[Register ("HIGH_BG")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType HighBg {
				get {
					if (HIGH_BG_jfieldId == IntPtr.Zero)
						HIGH_BG_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HIGH_BG", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, HIGH_BG_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for HighBgPost.
			/// </summary>
			static IntPtr HIGH_BG_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='HIGH_BG_POST']"
			[Register ("HIGH_BG_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType HighBgPost {
				get {
					if (HIGH_BG_POST_jfieldId == IntPtr.Zero)
						HIGH_BG_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HIGH_BG_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, HIGH_BG_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for InsulinPost.
			/// </summary>
			static IntPtr INSULIN_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='INSULIN_POST']"
			[Register ("INSULIN_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType InsulinPost {
				get {
					if (INSULIN_POST_jfieldId == IntPtr.Zero)
						INSULIN_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSULIN_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, INSULIN_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for InsulinPre.
			/// </summary>
			static IntPtr INSULIN_PRE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='INSULIN_PRE']"
			[Register ("INSULIN_PRE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType InsulinPre {
				get {
					if (INSULIN_PRE_jfieldId == IntPtr.Zero)
						INSULIN_PRE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSULIN_PRE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, INSULIN_PRE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for LowBg; LowBgPost below is a separate Java field with its own ID.
			/// </summary>
			static IntPtr LOW_BG_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='LOW_BG']"
			[Register ("LOW_BG")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType LowBg {
				get {
					if (LOW_BG_jfieldId == IntPtr.Zero)
						LOW_BG_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LOW_BG", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, LOW_BG_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for LowBgPost.
			/// </summary>
			static IntPtr LOW_BG_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='LOW_BG_POST']"
			[Register ("LOW_BG_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType LowBgPost {
				get {
					if (LOW_BG_POST_jfieldId == IntPtr.Zero)
						LOW_BG_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LOW_BG_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, LOW_BG_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for LunchPost.
			/// </summary>
			static IntPtr LUNCH_POST_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='LUNCH_POST']"
			[Register ("LUNCH_POST")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType LunchPost {
				get {
					if (LUNCH_POST_jfieldId == IntPtr.Zero)
						LUNCH_POST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LUNCH_POST", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, LUNCH_POST_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for LunchPre.
			/// </summary>
			static IntPtr LUNCH_PRE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='LUNCH_PRE']"
			[Register ("LUNCH_PRE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType LunchPre {
				get {
					if (LUNCH_PRE_jfieldId == IntPtr.Zero)
						LUNCH_PRE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LUNCH_PRE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, LUNCH_PRE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for None, a Java enum constant like the others and distinct from a
			/// null reference.
			/// </summary>
			static IntPtr NONE_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='NONE']"
			[Register ("NONE")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType None {
				get {
					if (NONE_jfieldId == IntPtr.Zero)
						NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Field ID cache for Other, read in the same way as the constants above.
			/// </summary>
			static IntPtr OTHER_jfieldId;

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/field[@name='OTHER']"
			[Register ("OTHER")]
			public static global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType Other {
				get {
					if (OTHER_jfieldId == IntPtr.Zero)
						OTHER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "OTHER", "Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.GetStaticObjectField (class_ref, OTHER_jfieldId), JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// The enum keeps its own class handle, separate from the outer class's handle of the
			/// same name.
			/// </summary>
			internal static IntPtr java_class_handle;
			/// <summary>
			/// Inside BgEventType this member hides the outer class_ref, so every field and method
			/// lookup in the enum runs against the "$BgEventType" class and not against
			/// LogBookEntry.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType", ref java_class_handle);
				}
			}

			/// <summary>
			/// Reports the enum's own Java class to the base Java.Lang.Enum, as the outer class
			/// does for itself.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (BgEventType); }
			}

			/// <summary>
			/// Internal, so enum wrappers are made only by this code from Java references, for
			/// example by GetObject in the getters and in ValueOf.
			/// </summary>
			internal BgEventType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			/// <summary>
			/// Cached method ID for the static Java valueOf(String), filled on the first ValueOf
			/// call.
			/// </summary>
			static IntPtr id_valueOf_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "")]
			public static unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType ValueOf (string p0)
			{
				// The signature string must match the Java method exactly, including the "$" form
				// of the nested class name.
				if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
					id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
				// Converts the .NET string to a Java string; the resulting local reference is
				// freed in the finally block below.
				IntPtr native_p0 = JNIEnv.NewString (p0);
				try {
					// valueOf takes one argument, so a one-slot JValue array on the stack carries
					// it to the JNI call without a heap allocation.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_p0);
					// Java's Enum.valueOf throws when no constant has the given name, so a name
					// such as "FASTING" returns the Fasting constant and an unknown name raises an
					// exception instead of returning a value.
					return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallStaticObjectMethod (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs whether the call returns or throws, so the Java string's local
					// reference is freed in both cases.
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Cached method ID for the static Java values(), filled on the first Values call.
			/// </summary>
			static IntPtr id_values;
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.domainmodel']/class[@name='LogBookEntry.BgEventType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "")]
			public static unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType[] Values ()
			{
				if (id_values == IntPtr.Zero)
					id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
				// Java's values() returns a new array in declaration order, and GetArray copies it
				// into a managed array of BgEventType wrappers, taking ownership of the array's
				// local reference.
				return (global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType));
			}
		}

	}
}
