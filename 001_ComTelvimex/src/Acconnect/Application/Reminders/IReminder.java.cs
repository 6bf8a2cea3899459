/*
 * Wraps any Java object that implements the Reminder interface so it can be used as a managed
 * IReminder. It keeps a global reference to the object's concrete Java class for as long as the
 * wrapper lives.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Reminders
{
	/// <java-name>
	/// com/telvimex/acconnect/application/reminders/Reminder
	/// </java-name>
	[global::Android.Runtime.Register ("com/telvimex/acconnect/application/reminders/Reminder", DoNotGenerateAcw=true)]
	internal class IReminderInvoker : global::Java.Lang.Object, global::Com.Telvimex.Acconnect.Application.Reminders.IReminder {

		IntPtr class_ref;

		/// <summary>
		/// Found once when the type is first used; Validate checks each incoming handle against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/Reminder");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IReminderInvoker); }
		}

		public static new global::Com.Telvimex.Acconnect.Application.Reminders.IReminder GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.IReminder> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle whose object is not a Reminder throws
		/// InvalidCastException naming its actual class and is never adopted.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.telvimex.acconnect.application.reminders.Reminder"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after the delete keeps a second Dispose from freeing the same global
		/// reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The class of the concrete object, not the interface, becomes ThresholdClass; the local
		/// reference is promoted to global and then freed.
		/// </summary>
		public IReminderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
	}
}
