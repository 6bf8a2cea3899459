/*
 * Exposes a Java reminder class to C# through JNI, so that managed code can read its times,
 * duration, flags, sub-type strings and event types. Each property getter looks up its Java method
 * ID once, caches it in a static field, and calls the getter on the wrapped Java object. The
 * returned JNI value is then converted into a managed calendar, string, event-type wrapper, int or
 * bool. The n_* methods and their Get*Handler factories carry calls the other way: Java enters
 * them, they find the managed wrapper for the Java instance, and they return its property value as
 * a JNI value. All members share the lazily found class reference in class_ref.
 */
using System;
using Android.Runtime;

namespace Com.Telvimex.Acconnect.Application.Reminders
{
	/// <summary>
	/// <para>Represenats a reminder that is connected to specific type of BgEntry f.ex. Non-fasting BG.
	/// One BG Reminder consist of the configuration time (time of configuration), </para>
	/// </summary>
	/// <java-name>
	/// com/telvimex/acconnect/application/reminders/BgEventReminder
	/// </java-name>
	[Register ("com/telvimex/acconnect/application/reminders/BgEventReminder", DoNotGenerateAcw=true)]
	public class BgEventReminder : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Stays zero until class_ref is first read; JNIEnv.FindClass fills it through the ref
		/// argument, and later reads reuse the same handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID lookup and the non-subclass constructor path depend on this class
		/// reference, so it must resolve before any getter can run.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/telvimex/acconnect/application/reminders/BgEventReminder", ref java_class_handle);
			}
		}

		/// <summary>
		/// The getters compare the runtime type with ThresholdType and use this class to pick
		/// virtual or non-virtual Java calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BgEventReminder); }
		}

		/// <summary>
		/// Used when an existing Java instance is wrapped; transfer says whether this wrapper takes
		/// over the JNI reference it is given.
		/// </summary>
		protected BgEventReminder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Holds the ID of the no-argument Java constructor once it has been looked up; zero means
		/// not looked up yet.
		/// </summary>
		static IntPtr id_ctor;
		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[Register (".ctor", "()V", "")]
		public BgEventReminder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java peer is already attached, so creating another Java
			// object here would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass has its own Java peer type, so the instance is created from
				// that type, letting its Java constructor run instead of this class's.
				if (GetType () != typeof (BgEventReminder)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}
				// Looked up once and cached for every later construction of this exact type.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// StartCreateInstance allocates the Java object and returns a local reference that
				// SetHandle takes over. FinishCreateInstance then runs the constructor on that
				// handle, so Handle must be set before that call.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Caches the delegate so that JNINativeWrapper wraps n_GetConfiguredTime only once,
		/// however often the handler is requested.
		/// </summary>
		static Delegate cb_getConfiguredTime;
#pragma warning disable 0169
		/// <summary>
		/// This is the handler named as the third Register argument on ConfiguredTime; it returns
		/// the delegate that Java-side calls to getConfiguredTime are routed into.
		/// </summary>
		static Delegate GetGetConfiguredTimeHandler ()
		{
			if (cb_getConfiguredTime == null)
				cb_getConfiguredTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetConfiguredTime);
			return cb_getConfiguredTime;
		}

		/// <summary>
		/// Finds the managed wrapper for the Java instance without taking ownership of
		/// native__this, reads ConfiguredTime (which may be a managed override), and returns it as
		/// a new local JNI reference for Java.
		/// </summary>
		static IntPtr n_GetConfiguredTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ConfiguredTime);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the getConfiguredTime method ID; zero means it has not been looked up yet.
		/// </summary>
		static IntPtr id_getConfiguredTime;
		/// <summary>
		/// Calendar returned by the Java getter; the Java object is wrapped on each read, and a
		/// null Java result yields null.
		/// </summary>
		public virtual unsafe global::Java.Util.GregorianCalendar ConfiguredTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getConfiguredTime' and count(parameter)=0]"
			[Register ("getConfiguredTime", "()Ljava/util/GregorianCalendar;", "GetGetConfiguredTimeHandler")]
			get {
				// Cached on first read so later reads skip the JNI lookup.
				if (id_getConfiguredTime == IntPtr.Zero)
					id_getConfiguredTime = JNIEnv.GetMethodID (class_ref, "getConfiguredTime", "()Ljava/util/GregorianCalendar;");
				try {

					// When the object is exactly this type, a virtual call lets Java dispatch
					// normally. For a managed subclass, the call is non-virtual on ThresholdClass,
					// so a base.ConfiguredTime inside an override does not re-enter that override.
					// That ID is looked up on every read. TransferLocalRef lets the wrapper take
					// over and release the local reference JNI returns.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getConfiguredTime), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getConfiguredTime", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetDuration, created at most once.
		/// </summary>
		static Delegate cb_getDuration;
#pragma warning disable 0169
		static Delegate GetGetDurationHandler ()
		{
			if (cb_getDuration == null)
				cb_getDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetDuration);
			return cb_getDuration;
		}

		/// <summary>
		/// Returns the managed Duration straight to Java, because an int needs no reference
		/// conversion.
		/// </summary>
		static int n_GetDuration (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Duration;
		}
#pragma warning restore 0169

		static IntPtr id_getDuration;
		/// <summary>
		/// The Java int is returned as is; the code sets no range or unit for it.
		/// </summary>
		public virtual unsafe int Duration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getDuration' and count(parameter)=0]"
			[Register ("getDuration", "()I", "GetGetDurationHandler")]
			get {
				if (id_getDuration == IntPtr.Zero)
					id_getDuration = JNIEnv.GetMethodID (class_ref, "getDuration", "()I");
				try {

					// Same dispatch rule as ConfiguredTime, but the int needs no wrapping and no
					// local reference to release.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getDuration);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDuration", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetEnablePost, created at most once.
		/// </summary>
		static Delegate cb_getEnablePost;
#pragma warning disable 0169
		static Delegate GetGetEnablePostHandler ()
		{
			if (cb_getEnablePost == null)
				cb_getEnablePost = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetEnablePost);
			return cb_getEnablePost;
		}

		/// <summary>
		/// Returns the managed EnablePost value to Java; a bool passes through JNI directly.
		/// </summary>
		static bool n_GetEnablePost (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnablePost;
		}
#pragma warning restore 0169

		static IntPtr id_getEnablePost;
		/// <summary>
		/// Reads the Java boolean getter; paired with EnablePre, which uses the same calling
		/// pattern.
		/// </summary>
		public virtual unsafe bool EnablePost {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getEnablePost' and count(parameter)=0]"
			[Register ("getEnablePost", "()Z", "GetGetEnablePostHandler")]
			get {
				if (id_getEnablePost == IntPtr.Zero)
					id_getEnablePost = JNIEnv.GetMethodID (class_ref, "getEnablePost", "()Z");
				try {

					// A virtual call for this exact type, otherwise a non-virtual call on
					// ThresholdClass so an override can reach the Java base getter.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_getEnablePost);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEnablePost", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetEnablePre, created at most once.
		/// </summary>
		static Delegate cb_getEnablePre;
#pragma warning disable 0169
		static Delegate GetGetEnablePreHandler ()
		{
			if (cb_getEnablePre == null)
				cb_getEnablePre = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetEnablePre);
			return cb_getEnablePre;
		}

		static bool n_GetEnablePre (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EnablePre;
		}
#pragma warning restore 0169

		static IntPtr id_getEnablePre;
		/// <summary>
		/// Reads the Java boolean getter for the pre side; it is independent of EnablePost and can
		/// differ from it.
		/// </summary>
		public virtual unsafe bool EnablePre {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getEnablePre' and count(parameter)=0]"
			[Register ("getEnablePre", "()Z", "GetGetEnablePreHandler")]
			get {
				if (id_getEnablePre == IntPtr.Zero)
					id_getEnablePre = JNIEnv.GetMethodID (class_ref, "getEnablePre", "()Z");
				try {

					// Same dispatch choice as the other getters; the boolean result needs no
					// conversion.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_getEnablePre);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEnablePre", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetExpirePost, created at most once.
		/// </summary>
		static Delegate cb_getExpirePost;
#pragma warning disable 0169
		static Delegate GetGetExpirePostHandler ()
		{
			if (cb_getExpirePost == null)
				cb_getExpirePost = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetExpirePost);
			return cb_getExpirePost;
		}

		/// <summary>
		/// Hands the managed ExpirePost calendar back to Java as a new local reference; a null
		/// calendar gives a null handle.
		/// </summary>
		static IntPtr n_GetExpirePost (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ExpirePost);
		}
#pragma warning restore 0169

		static IntPtr id_getExpirePost;
		/// <summary>
		/// Calendar from the Java getter, wrapped fresh on each read; null when the Java side
		/// returns null.
		/// </summary>
		public virtual unsafe global::Java.Util.GregorianCalendar ExpirePost {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getExpirePost' and count(parameter)=0]"
			[Register ("getExpirePost", "()Ljava/util/GregorianCalendar;", "GetGetExpirePostHandler")]
			get {
				if (id_getExpirePost == IntPtr.Zero)
					id_getExpirePost = JNIEnv.GetMethodID (class_ref, "getExpirePost", "()Ljava/util/GregorianCalendar;");
				try {

					// The result goes through the same virtual or non-virtual choice, and
					// TransferLocalRef frees the JNI local reference after wrapping.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getExpirePost), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getExpirePost", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetLastPreTime, created at most once.
		/// </summary>
		static Delegate cb_getLastPreTime;
#pragma warning disable 0169
		static Delegate GetGetLastPreTimeHandler ()
		{
			if (cb_getLastPreTime == null)
				cb_getLastPreTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastPreTime);
			return cb_getLastPreTime;
		}

		/// <summary>
		/// Converts the managed LastPreTime calendar into a local JNI reference for the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetLastPreTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LastPreTime);
		}
#pragma warning restore 0169

		static IntPtr id_getLastPreTime;
		/// <summary>
		/// Calendar from the Java getter; each read makes a new JNI call, so values are not cached
		/// on the managed side.
		/// </summary>
		public virtual unsafe global::Java.Util.GregorianCalendar LastPreTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getLastPreTime' and count(parameter)=0]"
			[Register ("getLastPreTime", "()Ljava/util/GregorianCalendar;", "GetGetLastPreTimeHandler")]
			get {
				if (id_getLastPreTime == IntPtr.Zero)
					id_getLastPreTime = JNIEnv.GetMethodID (class_ref, "getLastPreTime", "()Ljava/util/GregorianCalendar;");
				try {

					// For a managed subclass, the non-virtual path again looks up the method ID on
					// ThresholdClass on every read.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getLastPreTime), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLastPreTime", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetPostSubType, created at most once.
		/// </summary>
		static Delegate cb_getPostSubType;
#pragma warning disable 0169
		static Delegate GetGetPostSubTypeHandler ()
		{
			if (cb_getPostSubType == null)
				cb_getPostSubType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPostSubType);
			return cb_getPostSubType;
		}

		/// <summary>
		/// Managed strings are not JNI objects, so NewString builds a Java string and returns its
		/// local reference to the caller.
		/// </summary>
		static IntPtr n_GetPostSubType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.PostSubType);
		}
#pragma warning restore 0169

		static IntPtr id_getPostSubType;
		/// <summary>
		/// The Java string is copied into a managed string; a null Java result gives null.
		/// </summary>
		public virtual unsafe string PostSubType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getPostSubType' and count(parameter)=0]"
			[Register ("getPostSubType", "()Ljava/lang/String;", "GetGetPostSubTypeHandler")]
			get {
				if (id_getPostSubType == IntPtr.Zero)
					id_getPostSubType = JNIEnv.GetMethodID (class_ref, "getPostSubType", "()Ljava/lang/String;");
				try {

					// GetString reads the characters and, through TransferLocalRef, releases the
					// local reference JNI returned.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getPostSubType), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPostSubType", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetPostTime, created at most once.
		/// </summary>
		static Delegate cb_getPostTime;
#pragma warning disable 0169
		static Delegate GetGetPostTimeHandler ()
		{
			if (cb_getPostTime == null)
				cb_getPostTime = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPostTime);
			return cb_getPostTime;
		}

		/// <summary>
		/// Returns the managed PostTime calendar to Java as a new local JNI reference.
		/// </summary>
		static IntPtr n_GetPostTime (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PostTime);
		}
#pragma warning restore 0169

		static IntPtr id_getPostTime;
		/// <summary>
		/// Calendar from the Java getter; the wrapper owns the returned reference, not the Java
		/// caller.
		/// </summary>
		public virtual unsafe global::Java.Util.GregorianCalendar PostTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getPostTime' and count(parameter)=0]"
			[Register ("getPostTime", "()Ljava/util/GregorianCalendar;", "GetGetPostTimeHandler")]
			get {
				if (id_getPostTime == IntPtr.Zero)
					id_getPostTime = JNIEnv.GetMethodID (class_ref, "getPostTime", "()Ljava/util/GregorianCalendar;");
				try {

					// The dispatch rule matches the other calendar getters, so subclass overrides
					// and base calls behave the same way here.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallObjectMethod  (Handle, id_getPostTime), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.GregorianCalendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPostTime", "()Ljava/util/GregorianCalendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetPostType, created at most once.
		/// </summary>
		static Delegate cb_getPostType;
#pragma warning disable 0169
		static Delegate GetGetPostTypeHandler ()
		{
			if (cb_getPostType == null)
				cb_getPostType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPostType);
			return cb_getPostType;
		}

		/// <summary>
		/// Passes the managed BgEventType wrapper's Java reference back as a new local handle.
		/// </summary>
		static IntPtr n_GetPostType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PostType);
		}
#pragma warning restore 0169

		static IntPtr id_getPostType;
		/// <summary>
		/// Event type defined inside LogBookEntry, returned as a wrapped Java object rather than a
		/// C# enum.
		/// </summary>
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType PostType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getPostType' and count(parameter)=0]"
			[Register ("getPostType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "GetGetPostTypeHandler")]
			get {
				if (id_getPostType == IntPtr.Zero)
					id_getPostType = JNIEnv.GetMethodID (class_ref, "getPostType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
				try {

					// GetObject wraps the returned reference as BgEventType; non-virtual dispatch
					// is used only for subclasses.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallObjectMethod  (Handle, id_getPostType), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPostType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetPreSubType, created at most once.
		/// </summary>
		static Delegate cb_getPreSubType;
#pragma warning disable 0169
		static Delegate GetGetPreSubTypeHandler ()
		{
			if (cb_getPreSubType == null)
				cb_getPreSubType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreSubType);
			return cb_getPreSubType;
		}

		/// <summary>
		/// Converts the managed PreSubType string into a new Java string for the caller.
		/// </summary>
		static IntPtr n_GetPreSubType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.PreSubType);
		}
#pragma warning restore 0169

		static IntPtr id_getPreSubType;
		/// <summary>
		/// The Java string is copied into a managed string on every read; null maps to null.
		/// </summary>
		public virtual unsafe string PreSubType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getPreSubType' and count(parameter)=0]"
			[Register ("getPreSubType", "()Ljava/lang/String;", "GetGetPreSubTypeHandler")]
			get {
				if (id_getPreSubType == IntPtr.Zero)
					id_getPreSubType = JNIEnv.GetMethodID (class_ref, "getPreSubType", "()Ljava/lang/String;");
				try {

					// Same virtual or non-virtual choice as PostSubType, with GetString releasing
					// the local reference.
					if (GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getPreSubType), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPreSubType", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetPreType, created at most once.
		/// </summary>
		static Delegate cb_getPreType;
#pragma warning disable 0169
		static Delegate GetGetPreTypeHandler ()
		{
			if (cb_getPreType == null)
				cb_getPreType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPreType);
			return cb_getPreType;
		}

		/// <summary>
		/// Returns the managed PreType wrapper's Java reference as a new local handle.
		/// </summary>
		static IntPtr n_GetPreType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PreType);
		}
#pragma warning restore 0169

		static IntPtr id_getPreType;
		/// <summary>
		/// Pre-side event type, read the same way as PostType but through getPreType.
		/// </summary>
		public virtual unsafe global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType PreType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getPreType' and count(parameter)=0]"
			[Register ("getPreType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;", "GetGetPreTypeHandler")]
			get {
				if (id_getPreType == IntPtr.Zero)
					id_getPreType = JNIEnv.GetMethodID (class_ref, "getPreType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;");
				try {

					// Both branches wrap the result as BgEventType and hand the returned local
					// reference to the wrapper.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallObjectMethod  (Handle, id_getPreType), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Domainmodel.LogBookEntry.BgEventType> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getPreType", "()Lcom/telvimex/acconnect/application/domainmodel/LogBookEntry$BgEventType;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for n_GetUsePostIndex, created at most once.
		/// </summary>
		static Delegate cb_getUsePostIndex;
#pragma warning disable 0169
		static Delegate GetGetUsePostIndexHandler ()
		{
			if (cb_getUsePostIndex == null)
				cb_getUsePostIndex = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_GetUsePostIndex);
			return cb_getUsePostIndex;
		}

		/// <summary>
		/// Returns the managed UsePostIndex flag to Java as a JNI boolean.
		/// </summary>
		static bool n_GetUsePostIndex (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder __this = global::Java.Lang.Object.GetObject<global::Com.Telvimex.Acconnect.Application.Reminders.BgEventReminder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.UsePostIndex;
		}
#pragma warning restore 0169

		static IntPtr id_getUsePostIndex;
		/// <summary>
		/// The Java boolean getter is read on every access with no managed caching.
		/// </summary>
		public virtual unsafe bool UsePostIndex {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']/method[@name='getUsePostIndex' and count(parameter)=0]"
			[Register ("getUsePostIndex", "()Z", "GetGetUsePostIndexHandler")]
			get {
				if (id_getUsePostIndex == IntPtr.Zero)
					id_getUsePostIndex = JNIEnv.GetMethodID (class_ref, "getUsePostIndex", "()Z");
				try {

					// Same dispatch rule as the other boolean getters; the result passes through
					// unconverted.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_getUsePostIndex);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getUsePostIndex", "()Z"));
				} finally {
				}
			}
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.telvimex.acconnect.application.reminders']/class[@name='BgEventReminder']"
}
