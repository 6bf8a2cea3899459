/*
 * Wraps a Java reminder class so C# code can read its state. Every getter resolves a JNI method ID
 * through GetId, calls the Java getter through CallObject, CallInt or CallBoolean, and converts
 * the result into a managed object, string, list or array. In the other direction, Java calls each
 * n_ method through a delegate that its handler method builds once; the n_ method finds the
 * managed peer with GetThis, reads the property (which a subclass may override) and converts the
 * value back into a JNI reference. All instances share the static class handle, method IDs and
 * delegates, each filled on first use.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Reminders {

	/// <summary>
	/// Maps this managed type to the Java class of the same path. DoNotGenerateAcw=true stops a
	/// Java wrapper from being generated for this type itself, because the Java class already
	/// exists.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/telvimex/acconnect/application/reminders/StructuredTestReminder", DoNotGenerateAcw=true)]
	public class StructuredTestReminder : global::Java.Lang.Object, global::Com.Telvimex.Acconnect.Application.Reminders.IReminder, global::Java.IO.ISerializable {

		/// <summary>
		/// Holds the class reference after the first lookup. Zero means it has not been looked up
		/// yet.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass takes the cache field by ref, so the lookup runs only while java_class_handle
		/// is zero, and later reads return the stored handle.
		/// </summary>
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/StructuredTestReminder", ref java_class_handle); }
		}

		/// <summary>
		/// Names the Java class whose own method bodies a nonvirtual call runs. The Call helpers
		/// use it when the runtime type is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The Call helpers compare this against GetType() to tell an exact instance of this class
		/// from a subclass instance.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (StructuredTestReminder); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists, for example when
		/// GetThis or a getter result creates a managed peer for a handle. The transfer argument
		/// says whether the wrapper now owns that reference.
		/// </summary>
		protected StructuredTestReminder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Caches the ID of the Java no-argument constructor. It is resolved at most once, and only
		/// on the exact-type path below.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public StructuredTestReminder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this managed object, so
			// creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object must be created from the subclass's own Java
			// type. The type is resolved from GetType(), and the cached id_ctor, which belongs
			// only to this class, is not used.
			if (GetType () != typeof (StructuredTestReminder)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// The constructor ID is looked up only the first time an exact StructuredTestReminder
			// is created.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Creation has two steps. StartCreateInstance allocates the object and SetHandle binds
			// it to this peer, so the handle is already in place when FinishCreateInstance runs
			// the Java constructor.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Turns the Java `this` that a native callback receives into its managed peer.
		/// DoNotTransfer is used because the reference belongs to the JNI caller, not to the
		/// wrapper.
		/// </summary>
		static StructuredTestReminder GetThis (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<StructuredTestReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		}

		/// <summary>
		/// When the object is exactly this type, a virtual call uses the cached ID. Otherwise a
		/// nonvirtual call on ThresholdClass runs this class's Java body, so a subclass override
		/// that reads base.X does not dispatch back into itself. On that path the ID is looked up
		/// again on each call.
		/// </summary>
		IntPtr CallObject (IntPtr cachedId, string name, string signature)
		{
			if (GetType () == ThresholdType)
				return JNIEnv.CallObjectMethod (Handle, cachedId);
			return JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature));
		}

		/// <summary>
		/// Same dispatch rule as CallObject, for getters that return a Java int.
		/// </summary>
		int CallInt (IntPtr cachedId, string name, string signature)
		{
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, cachedId);
			return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature));
		}

		/// <summary>
		/// Same dispatch rule as CallObject, for getters that return a Java boolean.
		/// </summary>
		bool CallBoolean (IntPtr cachedId, string name, string signature)
		{
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, cachedId);
			return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, name, signature));
		}

		/// <summary>
		/// Fills the given static field on its first use and returns the cached value after that. A
		/// zero field means the ID has not been resolved yet.
		/// </summary>
		static IntPtr GetId (ref IntPtr id, string name, string signature)
		{
			if (id == IntPtr.Zero)
				id = JNIEnv.GetMethodID (class_ref, name, signature);
			return id;
		}

		/// <summary>
		/// Holds the delegate so it is built at most once. The connector string in the Register
		/// attribute below names GetGetActiveReminderHandler as the method that supplies it.
		/// </summary>
		static Delegate cb_getActiveReminder;
		static Delegate GetGetActiveReminderHandler ()
		{
			// JNINativeWrapper.CreateDelegate wraps n_GetActiveReminder so that managed exceptions
			// are passed on to Java instead of crossing the JNI boundary unhandled.
			if (cb_getActiveReminder == null)
				cb_getActiveReminder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActiveReminder);
			return cb_getActiveReminder;
		}

		/// <summary>
		/// Java calls this to read the managed property. The returned object is handed back as a
		/// new local reference that the Java caller then owns.
		/// </summary>
		static IntPtr n_GetActiveReminder (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).ActiveReminder);
		}

		static IntPtr id_getActiveReminder;
		public virtual BgEventReminder ActiveReminder {
			// The three Register values are the Java method name, its JNI signature (no arguments,
			// returning a BgEventReminder) and the name of the handler method used for callbacks.
			[Register ("getActiveReminder", "()Lcom/telvimex/acconnect/application/reminders/BgEventReminder;", "GetGetActiveReminderHandler")]
			get {
				const string sig = "()Lcom/telvimex/acconnect/application/reminders/BgEventReminder;";
				IntPtr id = GetId (ref id_getActiveReminder, "getActiveReminder", sig);
				// TransferLocalRef gives the local reference returned by the Java call to the
				// managed wrapper, which releases it.
				return global::Java.Lang.Object.GetObject<BgEventReminder> (CallObject (id, "getActiveReminder", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getBgTypeForWindow;
		static Delegate GetGetBgTypeForWindowHandler ()
		{
			if (cb_getBgTypeForWindow == null)
				cb_getBgTypeForWindow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBgTypeForWindow);
			return cb_getBgTypeForWindow;
		}

		static IntPtr n_GetBgTypeForWindow (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).BgTypeForWindow);
		}

		static IntPtr id_getBgTypeForWindow;
		/// <summary>
		/// The $ in the JNI signature marks BgEventType as a type nested inside LogBookEntry.
		/// </summary>
		public virtual global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType BgTypeForWindow {
			[Register ("getBgTypeForWindow", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "GetGetBgTypeForWindowHandler")]
			get {
				const string sig = "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;";
				IntPtr id = GetId (ref id_getBgTypeForWindow, "getBgTypeForWindow", sig);
				// The returned reference is wrapped as the managed BgEventType type that matches
				// the Java one.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (CallObject (id, "getBgTypeForWindow", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getConfiguredTime;
		static Delegate GetGetConfiguredTimeHandler ()
		{
			if (cb_getConfiguredTime == null)
				cb_getConfiguredTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConfiguredTime);
			return cb_getConfiguredTime;
		}

		static IntPtr n_GetConfiguredTime (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).ConfiguredTime);
		}

		static IntPtr id_getConfiguredTime;
		/// <summary>
		/// The configured time comes back as a managed wrapper around a Java GregorianCalendar
		/// object, not as a .NET DateTime.
		/// </summary>
		public virtual global::Java.Util.GregorianCalendar ConfiguredTime {
			[Register ("getConfiguredTime", "()Ljava/util/GregorianCalendar;", "GetGetConfiguredTimeHandler")]
			get {
				const string sig = "()Ljava/util/GregorianCalendar;";
				IntPtr id = GetId (ref id_getConfiguredTime, "getConfiguredTime", sig);
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (CallObject (id, "getConfiguredTime", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getDisplayName;
		static Delegate GetGetDisplayNameHandler ()
		{
			if (cb_getDisplayName == null)
				cb_getDisplayName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDisplayName);
			return cb_getDisplayName;
		}

		static IntPtr n_GetDisplayName (IntPtr jnienv, IntPtr native__this)
		{
			// A managed string cannot be passed across JNI directly, so NewString copies it into a
			// new Java string.
			return JNIEnv.NewString (GetThis (jnienv, native__this).DisplayName);
		}

		static IntPtr id_getDisplayName;
		public virtual string DisplayName {
			[Register ("getDisplayName", "()Ljava/lang/String;", "GetGetDisplayNameHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getDisplayName, "getDisplayName", sig);
				// GetString reads the Java string into a managed string and releases the local
				// reference, as TransferLocalRef requests.
				return JNIEnv.GetString (CallObject (id, "getDisplayName", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getEndDate;
		static Delegate GetGetEndDateHandler ()
		{
			if (cb_getEndDate == null)
				cb_getEndDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEndDate);
			return cb_getEndDate;
		}

		static IntPtr n_GetEndDate (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).EndDate);
		}

		static IntPtr id_getEndDate;
		public virtual global::Java.Util.GregorianCalendar EndDate {
			[Register ("getEndDate", "()Ljava/util/GregorianCalendar;", "GetGetEndDateHandler")]
			get {
				const string sig = "()Ljava/util/GregorianCalendar;";
				IntPtr id = GetId (ref id_getEndDate, "getEndDate", sig);
				// Uses the same signature and conversion as ConfiguredTime, only with a different
				// Java method.
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (CallObject (id, "getEndDate", sig), JniHandleOwnership.TransferLocalRef);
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
		/// Primitive int results cross JNI unchanged, so no handle conversion is needed in either
		/// direction.
		/// </summary>
		static int n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			return GetThis (jnienv, native__this).Id;
		}

		static IntPtr id_getId;
		public virtual int Id {
			[Register ("getId", "()I", "GetGetIdHandler")]
			get {
				IntPtr id = GetId (ref id_getId, "getId", "()I");
				return CallInt (id, "getId", "()I");
			}
		}

		static Delegate cb_getIsEnabled;
		static Delegate GetGetIsEnabledHandler ()
		{
			if (cb_getIsEnabled == null)
				cb_getIsEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsEnabled);
			return cb_getIsEnabled;
		}

		static bool n_GetIsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			// A boolean result is returned as it is, with no handle conversion.
			return GetThis (jnienv, native__this).IsEnabled;
		}

		static IntPtr id_getIsEnabled;
		public virtual bool IsEnabled {
			[Register ("getIsEnabled", "()Z", "GetGetIsEnabledHandler")]
			get {
				IntPtr id = GetId (ref id_getIsEnabled, "getIsEnabled", "()Z");
				// The signature ()Z means a Java boolean result.
				return CallBoolean (id, "getIsEnabled", "()Z");
			}
		}

		static Delegate cb_getIsVibrating;
		static Delegate GetGetIsVibratingHandler ()
		{
			if (cb_getIsVibrating == null)
				cb_getIsVibrating = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetIsVibrating);
			return cb_getIsVibrating;
		}

		static bool n_GetIsVibrating (IntPtr jnienv, IntPtr native__this)
		{
			// Follows the same boolean callback pattern as n_GetIsEnabled.
			return GetThis (jnienv, native__this).IsVibrating;
		}

		static IntPtr id_getIsVibrating;
		public virtual bool IsVibrating {
			[Register ("getIsVibrating", "()Z", "GetGetIsVibratingHandler")]
			get {
				IntPtr id = GetId (ref id_getIsVibrating, "getIsVibrating", "()Z");
				return CallBoolean (id, "getIsVibrating", "()Z");
			}
		}

		static Delegate cb_getName;
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (GetThis (jnienv, native__this).Name);
		}

		static IntPtr id_getName;
		public virtual string Name {
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getName, "getName", sig);
				// The string conversion matches DisplayName: the Java result is copied into a
				// managed string and its local reference is released.
				return JNIEnv.GetString (CallObject (id, "getName", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getNextSubType;
		static Delegate GetGetNextSubTypeHandler ()
		{
			if (cb_getNextSubType == null)
				cb_getNextSubType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNextSubType);
			return cb_getNextSubType;
		}

		static IntPtr n_GetNextSubType (IntPtr jnienv, IntPtr native__this)
		{
			// Follows the same string callback pattern as n_GetDisplayName.
			return JNIEnv.NewString (GetThis (jnienv, native__this).NextSubType);
		}

		static IntPtr id_getNextSubType;
		public virtual string NextSubType {
			[Register ("getNextSubType", "()Ljava/lang/String;", "GetGetNextSubTypeHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getNextSubType, "getNextSubType", sig);
				return JNIEnv.GetString (CallObject (id, "getNextSubType", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPreviousBgTypeForWindow;
		static Delegate GetGetPreviousBgTypeForWindowHandler ()
		{
			if (cb_getPreviousBgTypeForWindow == null)
				cb_getPreviousBgTypeForWindow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreviousBgTypeForWindow);
			return cb_getPreviousBgTypeForWindow;
		}

		static IntPtr n_GetPreviousBgTypeForWindow (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).PreviousBgTypeForWindow);
		}

		static IntPtr id_getPreviousBgTypeForWindow;
		public virtual global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType PreviousBgTypeForWindow {
			[Register ("getPreviousBgTypeForWindow", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "GetGetPreviousBgTypeForWindowHandler")]
			get {
				const string sig = "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;";
				IntPtr id = GetId (ref id_getPreviousBgTypeForWindow, "getPreviousBgTypeForWindow", sig);
				// Returns the same nested BgEventType type as BgTypeForWindow, read through a
				// different Java getter.
				return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (CallObject (id, "getPreviousBgTypeForWindow", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPreviousSubtype;
		static Delegate GetGetPreviousSubtypeHandler ()
		{
			if (cb_getPreviousSubtype == null)
				cb_getPreviousSubtype = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreviousSubtype);
			return cb_getPreviousSubtype;
		}

		static IntPtr n_GetPreviousSubtype (IntPtr jnienv, IntPtr native__this)
		{
			// Java strings are created with NewString on each callback, so every call yields a new
			// Java string.
			return JNIEnv.NewString (GetThis (jnienv, native__this).PreviousSubtype);
		}

		static IntPtr id_getPreviousSubtype;
		public virtual string PreviousSubtype {
			[Register ("getPreviousSubtype", "()Ljava/lang/String;", "GetGetPreviousSubtypeHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getPreviousSubtype, "getPreviousSubtype", sig);
				return JNIEnv.GetString (CallObject (id, "getPreviousSubtype", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getReminderType;
		static Delegate GetGetReminderTypeHandler ()
		{
			if (cb_getReminderType == null)
				cb_getReminderType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReminderType);
			return cb_getReminderType;
		}

		static IntPtr n_GetReminderType (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).ReminderType);
		}

		static IntPtr id_getReminderType;
		/// <summary>
		/// ReminderType is a type nested inside WeeklyReminder, as the $ in the JNI signature
		/// shows, and it is not declared in this class.
		/// </summary>
		public virtual WeeklyReminder.ReminderType ReminderType {
			[Register ("getReminderType", "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;", "GetGetReminderTypeHandler")]
			get {
				const string sig = "()Lcom/telvimex/acconnect/application/reminders/WeeklyReminder$ReminderType;";
				IntPtr id = GetId (ref id_getReminderType, "getReminderType", sig);
				return global::Java.Lang.Object.GetObject<WeeklyReminder.ReminderType> (CallObject (id, "getReminderType", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getReminders;
		static Delegate GetGetRemindersHandler ()
		{
			if (cb_getReminders == null)
				cb_getReminders = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReminders);
			return cb_getReminders;
		}

		static IntPtr n_GetReminders (IntPtr jnienv, IntPtr native__this)
		{
			// JavaList converts the managed list into a Java list reference for the Java caller.
			return JavaList<BgEventReminder>.ToLocalJniHandle (GetThis (jnienv, native__this).Reminders);
		}

		static IntPtr id_getReminders;
		/// <summary>
		/// The JNI signature declares java.util.ArrayList, while the managed side exposes it as
		/// IList&lt;BgEventReminder&gt;.
		/// </summary>
		public virtual IList<BgEventReminder> Reminders {
			[Register ("getReminders", "()Ljava/util/ArrayList;", "GetGetRemindersHandler")]
			get {
				const string sig = "()Ljava/util/ArrayList;";
				IntPtr id = GetId (ref id_getReminders, "getReminders", sig);
				// FromJniHandle wraps the returned Java list as an IList. The elements are read as
				// BgEventReminder peers.
				return JavaList<BgEventReminder>.FromJniHandle (CallObject (id, "getReminders", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSnoozeCount;
		static Delegate GetGetSnoozeCountHandler ()
		{
			if (cb_getSnoozeCount == null)
				cb_getSnoozeCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSnoozeCount);
			return cb_getSnoozeCount;
		}

		static int n_GetSnoozeCount (IntPtr jnienv, IntPtr native__this)
		{
			return GetThis (jnienv, native__this).SnoozeCount;
		}

		static IntPtr id_getSnoozeCount;
		public virtual int SnoozeCount {
			[Register ("getSnoozeCount", "()I", "GetGetSnoozeCountHandler")]
			get {
				IntPtr id = GetId (ref id_getSnoozeCount, "getSnoozeCount", "()I");
				// The count arrives as a primitive Java int through CallInt.
				return CallInt (id, "getSnoozeCount", "()I");
			}
		}

		static Delegate cb_getSnoozeEnabled;
		static Delegate GetGetSnoozeEnabledHandler ()
		{
			if (cb_getSnoozeEnabled == null)
				cb_getSnoozeEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetSnoozeEnabled);
			return cb_getSnoozeEnabled;
		}

		static bool n_GetSnoozeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			return GetThis (jnienv, native__this).SnoozeEnabled;
		}

		static IntPtr id_getSnoozeEnabled;
		public virtual bool SnoozeEnabled {
			[Register ("getSnoozeEnabled", "()Z", "GetGetSnoozeEnabledHandler")]
			get {
				IntPtr id = GetId (ref id_getSnoozeEnabled, "getSnoozeEnabled", "()Z");
				// The value is read through the same boolean path as IsEnabled and IsVibrating.
				return CallBoolean (id, "getSnoozeEnabled", "()Z");
			}
		}

		static Delegate cb_getStructuredTestId;
		static Delegate GetGetStructuredTestIdHandler ()
		{
			if (cb_getStructuredTestId == null)
				cb_getStructuredTestId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetStructuredTestId);
			return cb_getStructuredTestId;
		}

		static IntPtr n_GetStructuredTestId (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).StructuredTestId);
		}

		static IntPtr id_getStructuredTestId;
		/// <summary>
		/// The Java result type is java.lang.Integer, which is a reference type, so this property
		/// holds a wrapper object rather than a C# int.
		/// </summary>
		public virtual global::Java.Lang.Integer StructuredTestId {
			[Register ("getStructuredTestId", "()Ljava/lang/Integer;", "GetGetStructuredTestIdHandler")]
			get {
				const string sig = "()Ljava/lang/Integer;";
				IntPtr id = GetId (ref id_getStructuredTestId, "getStructuredTestId", sig);
				// The Integer reference is wrapped as a Java.Lang.Integer peer, not unboxed into
				// an int.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (CallObject (id, "getStructuredTestId", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_GetSubType;
		static Delegate GetGetSubTypeHandler ()
		{
			if (cb_GetSubType == null)
				cb_GetSubType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSubType);
			return cb_GetSubType;
		}

		static IntPtr n_GetSubType (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (GetThis (jnienv, native__this).SubType);
		}

		static IntPtr id_GetSubType;
		public virtual string SubType {
			// Here the Java method name begins with an upper-case G, so the lookup below and the
			// cache field use that exact spelling.
			[Register ("GetSubType", "()Ljava/lang/String;", "GetGetSubTypeHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_GetSubType, "GetSubType", sig);
				// The method name given to CallObject must match the registered Java name, because
				// the subclass path looks the ID up again by that name.
				return JNIEnv.GetString (CallObject (id, "GetSubType", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getTestableNow;
		static Delegate GetGetTestableNowHandler ()
		{
			if (cb_getTestableNow == null)
				cb_getTestableNow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTestableNow);
			return cb_getTestableNow;
		}

		static IntPtr n_GetTestableNow (IntPtr jnienv, IntPtr native__this)
		{
			// The calendar is passed to Java as a new local reference, in the same way as the
			// other GregorianCalendar callbacks.
			return JNIEnv.ToLocalJniHandle (GetThis (jnienv, native__this).TestableNow);
		}

		static IntPtr id_getTestableNow;
		public virtual global::Java.Util.GregorianCalendar TestableNow {
			[Register ("getTestableNow", "()Ljava/util/GregorianCalendar;", "GetGetTestableNowHandler")]
			get {
				const string sig = "()Ljava/util/GregorianCalendar;";
				IntPtr id = GetId (ref id_getTestableNow, "getTestableNow", sig);
				return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (CallObject (id, "getTestableNow", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getToneUriString;
		static Delegate GetGetToneUriStringHandler ()
		{
			if (cb_getToneUriString == null)
				cb_getToneUriString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetToneUriString);
			return cb_getToneUriString;
		}

		static IntPtr n_GetToneUriString (IntPtr jnienv, IntPtr native__this)
		{
			// The tone value crosses JNI as a plain Java string, not as a Uri object.
			return JNIEnv.NewString (GetThis (jnienv, native__this).ToneUriString);
		}

		static IntPtr id_getToneUriString;
		public virtual string ToneUriString {
			[Register ("getToneUriString", "()Ljava/lang/String;", "GetGetToneUriStringHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getToneUriString, "getToneUriString", sig);
				return JNIEnv.GetString (CallObject (id, "getToneUriString", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getType;
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetType);
			return cb_getType;
		}

		static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls this through getType; the conversion is the same as for the other string
			// getters.
			return JNIEnv.NewString (GetThis (jnienv, native__this).Type);
		}

		static IntPtr id_getType;
		/// <summary>
		/// Declaring Type with `new` is not required here, because it is a property of this class
		/// and does not clash with the inherited GetType() method.
		/// </summary>
		public virtual string Type {
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
			get {
				const string sig = "()Ljava/lang/String;";
				IntPtr id = GetId (ref id_getType, "getType", sig);
				return JNIEnv.GetString (CallObject (id, "getType", sig), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRecurranceOnWeekdays;
		static Delegate GetGetRecurranceOnWeekdaysHandler ()
		{
			if (cb_getRecurranceOnWeekdays == null)
				cb_getRecurranceOnWeekdays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRecurranceOnWeekdays);
			return cb_getRecurranceOnWeekdays;
		}

		/// <summary>
		/// Unlike the other getters, this value is exposed as a method, because the managed side
		/// returns an array.
		/// </summary>
		static IntPtr n_GetRecurranceOnWeekdays (IntPtr jnienv, IntPtr native__this)
		{
			// NewArray copies the managed bool[] into a new Java boolean array, so later changes
			// to the managed array are not seen by Java.
			return JNIEnv.NewArray (GetThis (jnienv, native__this).GetRecurranceOnWeekdays ());
		}

		static IntPtr id_getRecurranceOnWeekdays;
		[Register ("getRecurranceOnWeekdays", "()[Z", "GetGetRecurranceOnWeekdaysHandler")]
		public virtual bool[] GetRecurranceOnWeekdays ()
		{
			IntPtr id = GetId (ref id_getRecurranceOnWeekdays, "getRecurranceOnWeekdays", "()[Z");
			// The signature ()[Z means a Java boolean array. GetArray copies it into a managed
			// bool[] using the element type passed as the last argument, and releases the local
			// reference.
			return (bool[]) JNIEnv.GetArray (CallObject (id, "getRecurranceOnWeekdays", "()[Z"), JniHandleOwnership.TransferLocalRef, typeof (bool));
		}
	}
}
