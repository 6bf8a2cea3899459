using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent {
	/// <java-name>
	/// com/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus", DoNotGenerateAcw=true)]
	public sealed class StructuredTestStatus : global::Java.Lang.Enum {


		static IntPtr ACTIVE_jfieldId;

		/// <java-name>
		/// ACTIVE
		/// </java-name>
		[global::Android.Runtime.Register ("ACTIVE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus Active {
			get {
				if (ACTIVE_jfieldId == IntPtr.Zero)
					ACTIVE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACTIVE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.GetStaticObjectField (class_ref, ACTIVE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INCOMPLETE_jfieldId;

		/// <java-name>
		/// INCOMPLETE
		/// </java-name>
		[global::Android.Runtime.Register ("INCOMPLETE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus Incomplete {
			get {
				if (INCOMPLETE_jfieldId == IntPtr.Zero)
					INCOMPLETE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INCOMPLETE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.GetStaticObjectField (class_ref, INCOMPLETE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr NONE_jfieldId;

		/// <java-name>
		/// NONE
		/// </java-name>
		[global::Android.Runtime.Register ("NONE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus None {
			get {
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr PAST_jfieldId;

		/// <java-name>
		/// PAST
		/// </java-name>
		[global::Android.Runtime.Register ("PAST")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus Past {
			get {
				if (PAST_jfieldId == IntPtr.Zero)
					PAST_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PAST", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.GetStaticObjectField (class_ref, PAST_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SCHEDULED_jfieldId;

		/// <java-name>
		/// SCHEDULED
		/// </java-name>
		[global::Android.Runtime.Register ("SCHEDULED")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus Scheduled {
			get {
				if (SCHEDULED_jfieldId == IntPtr.Zero)
					SCHEDULED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SCHEDULED", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.GetStaticObjectField (class_ref, SCHEDULED_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StructuredTestStatus); }
		}

		internal StructuredTestStatus (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='StructuredTestStatus']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");

			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='StructuredTestStatus']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestStatus;");
			return (global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestStatus));
		}

	}

	/// <java-name>
	/// com/telvimex/bluenileupgraderandroidcomponent/StructuredTestType
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestType", DoNotGenerateAcw=true)]
	public sealed class StructuredTestType : global::Java.Lang.Enum {


		static IntPtr NONE_jfieldId;

		/// <java-name>
		/// NONE
		/// </java-name>
		[global::Android.Runtime.Register ("NONE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType None {
			get {
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr PAIR_jfieldId;

		/// <java-name>
		/// PAIR
		/// </java-name>
		[global::Android.Runtime.Register ("PAIR")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType Pair {
			get {
				if (PAIR_jfieldId == IntPtr.Zero)
					PAIR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PAIR", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.GetStaticObjectField (class_ref, PAIR_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr THREEDAY_jfieldId;

		/// <java-name>
		/// THREEDAY
		/// </java-name>
		[global::Android.Runtime.Register ("THREEDAY")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType Threeday {
			get {
				if (THREEDAY_jfieldId == IntPtr.Zero)
					THREEDAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "THREEDAY", "Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.GetStaticObjectField (class_ref, THREEDAY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/StructuredTestType", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StructuredTestType); }
		}

		internal StructuredTestType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='StructuredTestType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");

			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='StructuredTestType']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/StructuredTestType;");
			return (global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telvimex.Bluenileupgraderandroidcomponent.StructuredTestType));
		}

	}

	/// <java-name>
	/// com/telvimex/bluenileupgraderandroidcomponent/TrendDateRange
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/bluenileupgraderandroidcomponent/TrendDateRange", DoNotGenerateAcw=true)]
	public sealed class TrendDateRange : global::Java.Lang.Enum {


		static IntPtr CUSTOM_RANGE_jfieldId;

		/// <java-name>
		/// CUSTOM_RANGE
		/// </java-name>
		[global::Android.Runtime.Register ("CUSTOM_RANGE")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange CustomRange {
			get {
				if (CUSTOM_RANGE_jfieldId == IntPtr.Zero)
					CUSTOM_RANGE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CUSTOM_RANGE", "Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.GetStaticObjectField (class_ref, CUSTOM_RANGE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SEVEN_DAY_jfieldId;

		/// <java-name>
		/// SEVEN_DAY
		/// </java-name>
		[global::Android.Runtime.Register ("SEVEN_DAY")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange SevenDay {
			get {
				if (SEVEN_DAY_jfieldId == IntPtr.Zero)
					SEVEN_DAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SEVEN_DAY", "Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.GetStaticObjectField (class_ref, SEVEN_DAY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr THIRTY_DAY_jfieldId;

		/// <java-name>
		/// THIRTY_DAY
		/// </java-name>
		[global::Android.Runtime.Register ("THIRTY_DAY")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange ThirtyDay {
			get {
				if (THIRTY_DAY_jfieldId == IntPtr.Zero)
					THIRTY_DAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "THIRTY_DAY", "Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.GetStaticObjectField (class_ref, THIRTY_DAY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr THREE_DAY_jfieldId;

		/// <java-name>
		/// THREE_DAY
		/// </java-name>
		[global::Android.Runtime.Register ("THREE_DAY")]
		public static global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange ThreeDay {
			get {
				if (THREE_DAY_jfieldId == IntPtr.Zero)
					THREE_DAY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "THREE_DAY", "Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.GetStaticObjectField (class_ref, THREE_DAY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/TrendDateRange", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TrendDateRange); }
		}

		internal TrendDateRange (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='TrendDateRange']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");

			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/enum[@name='TrendDateRange']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/telvimex/bluenileupgraderandroidcomponent/TrendDateRange;");
			return (global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telvimex.Bluenileupgraderandroidcomponent.TrendDateRange));
		}

	}
}
