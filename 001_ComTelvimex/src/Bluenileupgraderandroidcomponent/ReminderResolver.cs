/*
 * Wraps a Java reminder-resolver object so C# can ask which kind of reminder it holds and convert
 * it to that kind. CreateReminderResolver is the entry point: it passes an IReminder to a static
 * Java factory and wraps the result. The three Is properties and the three To methods each forward
 * to the matching Java method. A managed subclass may override them, and the n_ callbacks then
 * route calls made from Java back into those overrides. Method IDs and the class handle are cached
 * in static fields after first use.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Bluenileupgraderandroidcomponent
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']"
	[global::Android.Runtime.Register ("com/telvimex/bluenileupgraderandroidcomponent/ReminderResolver", DoNotGenerateAcw=true)]
	public class ReminderResolver : global::Java.Lang.Object {

		/// <summary>
		/// This cached ID serves only the virtual call path. The non-virtual branch below looks up
		/// its ID again on every call.
		/// </summary>
		static IntPtr id_isBgEventReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='isBgEventReminder' and count(parameter)=0]"
		public virtual bool IsBgEventReminder {
			[Register ("isBgEventReminder", "()Z", "GetIsBgEventReminderHandler")]
			get {
				if (id_isBgEventReminder == IntPtr.Zero)
					id_isBgEventReminder = JNIEnv.GetMethodID (class_ref, "isBgEventReminder", "()Z");
				// When the object is exactly a ReminderResolver, a normal virtual JNI call is
				// used. For a managed subclass the call is made non-virtually on ThresholdClass,
				// so it runs the Java implementation. A virtual call would dispatch to the
				// subclass's Java peer, which calls back into the managed override and recurses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isBgEventReminder);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isBgEventReminder", "()Z"));
			}
		}
		/// <summary>
		/// Created once by GetIsBgEventReminderHandler and kept in a static field. The same
		/// delegate is returned on every request and stays reachable while Java holds it.
		/// </summary>
		static Delegate cb_isBgEventReminder;
#pragma warning disable 0169
		/// <summary>
		/// Named by the third argument of the Register attribute above. The runtime calls it when
		/// it binds a managed subclass that overrides IsBgEventReminder.
		/// JNINativeWrapper.CreateDelegate wraps n_IsBgEventReminder so that managed exceptions are
		/// passed back to Java instead of escaping into native code.
		/// </summary>
		static Delegate GetIsBgEventReminderHandler ()
		{
			if (cb_isBgEventReminder == null)
				cb_isBgEventReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsBgEventReminder);
			return cb_isBgEventReminder;
		}

		static bool n_IsBgEventReminder (IntPtr jnienv, IntPtr native__this)
		{
			// Entry point for calls from Java, with jnienv and native__this supplied by JNI.
			// DoNotTransfer is used because the Java caller owns native__this. The property read
			// then dispatches virtually, so an override in the subclass supplies the answer.
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsBgEventReminder;
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the same lookup, dispatch and callback pattern as IsBgEventReminder, for the Java
		/// isStructuredTestReminder method.
		/// </summary>
		static IntPtr id_isStructuredTestReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='isStructuredTestReminder' and count(parameter)=0]"
		public virtual bool IsStructuredTestReminder {
			[Register ("isStructuredTestReminder", "()Z", "GetIsStructuredTestReminderHandler")]
			get {
				if (id_isStructuredTestReminder == IntPtr.Zero)
					id_isStructuredTestReminder = JNIEnv.GetMethodID (class_ref, "isStructuredTestReminder", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isStructuredTestReminder);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isStructuredTestReminder", "()Z"));
			}
		}
		/// <summary>
		/// Delegate cached by GetIsStructuredTestReminderHandler, so repeated requests return one
		/// instance.
		/// </summary>
		static Delegate cb_isStructuredTestReminder;
#pragma warning disable 0169
		static Delegate GetIsStructuredTestReminderHandler ()
		{
			if (cb_isStructuredTestReminder == null)
				cb_isStructuredTestReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsStructuredTestReminder);
			return cb_isStructuredTestReminder;
		}

		static bool n_IsStructuredTestReminder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsStructuredTestReminder;
		}
#pragma warning restore 0169

		/// <summary>
		/// Uses the same pattern again, forwarding to the Java isWeeklyReminder method.
		/// </summary>
		static IntPtr id_isWeeklyReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='isWeeklyReminder' and count(parameter)=0]"
		public virtual bool IsWeeklyReminder {
			[Register ("isWeeklyReminder", "()Z", "GetIsWeeklyReminderHandler")]
			get {
				if (id_isWeeklyReminder == IntPtr.Zero)
					id_isWeeklyReminder = JNIEnv.GetMethodID (class_ref, "isWeeklyReminder", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isWeeklyReminder);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isWeeklyReminder", "()Z"));
			}
		}
		static Delegate cb_isWeeklyReminder;
#pragma warning disable 0169
		static Delegate GetIsWeeklyReminderHandler ()
		{
			if (cb_isWeeklyReminder == null)
				cb_isWeeklyReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsWeeklyReminder);
			return cb_isWeeklyReminder;
		}

		static bool n_IsWeeklyReminder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsWeeklyReminder;
		}
#pragma warning restore 0169

		/// <summary>
		/// Shared by every member here. class_ref finds the Java class once and reuses
		/// java_class_handle after that.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/bluenileupgraderandroidcomponent/ReminderResolver", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ReminderResolver); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java reference, taking ownership
		/// as transfer says. There is no public constructor, so callers get instances from
		/// CreateReminderResolver or from Java.
		/// </summary>
		protected ReminderResolver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_CreateReminderResolver_Lcom_telvimex_acconnect_application_reminders_Reminder_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='CreateReminderResolver' and count(parameter)=1 and parameter[1][@type='com.telvimex.acconnect.application.reminders.Reminder']]"
		[Register ("CreateReminderResolver", "(Lcom/telvimex/acconnect/application/reminders/Reminder;)Lcom/telvimex/bluenileupgraderandroidcomponent/ReminderResolver;", "")]
		public static unsafe global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver CreateReminderResolver (global::Com.Telvimex.Acconnect.Application.Reminders.IReminder p0)
		{
			if (id_CreateReminderResolver_Lcom_telvimex_acconnect_application_reminders_Reminder_ == IntPtr.Zero)
				id_CreateReminderResolver_Lcom_telvimex_acconnect_application_reminders_Reminder_ = JNIEnv.GetStaticMethodID (class_ref, "CreateReminderResolver", "(Lcom/telvimex/acconnect/application/reminders/Reminder;)Lcom/telvimex/bluenileupgraderandroidcomponent/ReminderResolver;");
			// The one argument goes into a stack-allocated JValue. new JValue(p0) passes the
			// handle of the existing reminder object, so no local reference is created here and
			// none has to be deleted, unlike ValueOf in the enum wrappers.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The factory's returned local reference is taken over by the wrapper through
			// TransferLocalRef.
			var __rm = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (JNIEnv.CallStaticObjectMethod  (class_ref, id_CreateReminderResolver_Lcom_telvimex_acconnect_application_reminders_Reminder_, __args), JniHandleOwnership.TransferLocalRef);
			return __rm;
		}

		static IntPtr id_toBgEventReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='toBgEventReminder' and count(parameter)=0]"
		[Register ("toBgEventReminder", "()Lcom/telvimex/acconnect/application/reminders/BgEventReminder;", "GetToBgEventReminderHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder ToBgEventReminder ()
		{
			if (id_toBgEventReminder == IntPtr.Zero)
				id_toBgEventReminder = JNIEnv.GetMethodID (class_ref, "toBgEventReminder", "()Lcom/telvimex/acconnect/application/reminders/BgEventReminder;");
			// Follows the same dispatch rule as the properties: a virtual call for
			// ReminderResolver itself and a non-virtual call on ThresholdClass for a managed
			// subclass. The returned BgEventReminder reference is wrapped with TransferLocalRef.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (JNIEnv.CallObjectMethod  (Handle, id_toBgEventReminder), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "toBgEventReminder", "()Lcom/telvimex/acconnect/application/reminders/BgEventReminder;")), JniHandleOwnership.TransferLocalRef);
		}
		static Delegate cb_toBgEventReminder;
#pragma warning disable 0169
		static Delegate GetToBgEventReminderHandler ()
		{
			if (cb_toBgEventReminder == null)
				cb_toBgEventReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToBgEventReminder);
			return cb_toBgEventReminder;
		}

		static IntPtr n_ToBgEventReminder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a new local JNI reference for the Java caller, which
			// owns it after the return.
			return JNIEnv.ToLocalJniHandle (__this.ToBgEventReminder ());
		}
#pragma warning restore 0169

		static IntPtr id_toStructuredTestReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='toStructuredTestReminder' and count(parameter)=0]"
		[Register ("toStructuredTestReminder", "()Lcom/telvimex/acconnect/application/reminders/StructuredTestReminder;", "GetToStructuredTestReminderHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Reminders.StructuredTestReminder ToStructuredTestReminder ()
		{
			if (id_toStructuredTestReminder == IntPtr.Zero)
				id_toStructuredTestReminder = JNIEnv.GetMethodID (class_ref, "toStructuredTestReminder", "()Lcom/telvimex/acconnect/application/reminders/StructuredTestReminder;");
			// Uses the same pattern as ToBgEventReminder, but wraps a StructuredTestReminder.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.StructuredTestReminder> (JNIEnv.CallObjectMethod  (Handle, id_toStructuredTestReminder), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.StructuredTestReminder> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "toStructuredTestReminder", "()Lcom/telvimex/acconnect/application/reminders/StructuredTestReminder;")), JniHandleOwnership.TransferLocalRef);
		}
		static Delegate cb_toStructuredTestReminder;
#pragma warning disable 0169
		static Delegate GetToStructuredTestReminderHandler ()
		{
			if (cb_toStructuredTestReminder == null)
				cb_toStructuredTestReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToStructuredTestReminder);
			return cb_toStructuredTestReminder;
		}

		static IntPtr n_ToStructuredTestReminder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// As in n_ToBgEventReminder, the result is handed to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.ToStructuredTestReminder ());
		}
#pragma warning restore 0169

		static IntPtr id_toWeeklyReminder;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.bluenileupgraderandroidcomponent']/class[@name='ReminderResolver']/method[@name='toWeeklyReminder' and count(parameter)=0]"
		[Register ("toWeeklyReminder", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder;", "GetToWeeklyReminderHandler")]
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder ToWeeklyReminder ()
		{
			if (id_toWeeklyReminder == IntPtr.Zero)
				id_toWeeklyReminder = JNIEnv.GetMethodID (class_ref, "toWeeklyReminder", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder;");
			// Uses the same pattern again, wrapping the WeeklyReminder that the Java method
			// returns.
			if (GetType () == ThresholdType)
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder> (JNIEnv.CallObjectMethod  (Handle, id_toWeeklyReminder), JniHandleOwnership.TransferLocalRef);
			else
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.WeeklyReminder> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "toWeeklyReminder", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder;")), JniHandleOwnership.TransferLocalRef);
		}
		static Delegate cb_toWeeklyReminder;
#pragma warning disable 0169
		static Delegate GetToWeeklyReminderHandler ()
		{
			if (cb_toWeeklyReminder == null)
				cb_toWeeklyReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToWeeklyReminder);
			return cb_toWeeklyReminder;
		}

		static IntPtr n_ToWeeklyReminder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Bluenileupgraderandroidcomponent.ReminderResolver> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's WeeklyReminder result is returned to Java as a new local reference.
			return JNIEnv.ToLocalJniHandle (__this.ToWeeklyReminder ());
		}
#pragma warning restore 0169

	}
}
