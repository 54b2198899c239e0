/*
 * Wraps a Java map-data feature object so C# code can read its id, geometry flag and string
 * properties by forwarding each member to the Java peer through JNI. Each Java method has two
 * parts. A virtual C# member calls the Java method through the shared _members table, naming it by
 * its "name.signature" string. A static n_ callback, with a Get…Handler that builds and caches its
 * delegate, lets Java call back into a managed override. Strings cross the boundary as JNI local
 * references, which are created before each call and deleted in finally blocks.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data {

	[global::Android.Runtime.Register ("com/google/maps/android/data/Feature", DoNotGenerateAcw=true)]
	public class Feature : global::Java.Util.Observable {
		/// <summary>
		/// Returns the JNI handle of the Java class looked up by _members; `new` hides the
		/// inherited member of the same name so this class reports its own Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report Feature's own Java class and managed type, taken from
		/// _members, to the inherited binding machinery.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the wrapper whether it takes over the
		/// given reference or must leave it to the caller.
		/// </summary>
		protected Feature (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Keyed by the Java class name, this table resolves every field and method used below from
		/// its "name.signature" string, e.g. "hasProperty.(Ljava/lang/String;)Z" is hasProperty
		/// taking one String and returning a boolean.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/Feature", typeof (Feature));
		/// <summary>
		/// Each cb_ field stays null until its Get…Handler first runs, then holds the delegate so
		/// later lookups reuse it.
		/// </summary>
		static Delegate cb_hasGeometry;
		static Delegate cb_hasProperties;
		static Delegate cb_getId;
		static Delegate cb_getProperties;
		static Delegate cb_getPropertyKeys;
		static Delegate cb_getProperty_Ljava_lang_String_;
		static Delegate cb_hasProperty_Ljava_lang_String_;
		static Delegate cb_removeProperty_Ljava_lang_String_;
		static Delegate cb_setProperty_Ljava_lang_String_Ljava_lang_String_;

		/// <summary>
		/// Reads and writes the Java field mId directly rather than going through getId, so a
		/// subclass override of Id does not affect it.
		/// </summary>
		[global::Android.Runtime.Register ("mId")]
		protected global::System.String MId {
			get {
				// GetObjectValue yields a local reference; TransferLocalRef lets GetString free it
				// after copying the text into a managed string.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("mId.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The local reference only carries the string into SetValue; the Java field holds
				// the string object itself, so deleting the reference in finally is needed even
				// when SetValue throws.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("mId.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Looked up by name through the Register attribute on HasGeometry when Java needs to call
		/// into a managed override.
		/// </summary>
		static Delegate GetHasGeometryHandler ()
		{
			if (cb_hasGeometry == null)
				cb_hasGeometry = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasGeometry);
			return cb_hasGeometry;
		}

		/// <summary>
		/// Finds the managed wrapper for the Java instance; DoNotTransfer is used because the
		/// handle belongs to the calling Java frame and must not be freed here.
		/// </summary>
		static bool n_HasGeometry (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasGeometry;
		}

		public virtual unsafe bool HasGeometry {
			[global::Android.Runtime.Register ("hasGeometry", "()Z", "GetHasGeometryHandler")]
			get {
				const string __id = "hasGeometry.()Z";
			
				// Passing null arguments matches the empty "()" signature; the call is virtual, so
				// a Java subclass override of hasGeometry runs.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate GetHasPropertiesHandler ()
		{
			if (cb_hasProperties == null)
				cb_hasProperties = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasProperties);
			return cb_hasProperties;
		}

		static bool n_HasProperties (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HasProperties;
		}

		public virtual unsafe bool HasProperties {
			[global::Android.Runtime.Register ("hasProperties", "()Z", "GetHasPropertiesHandler")]
			get {
				const string __id = "hasProperties.()Z";
			
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// The returned value is a fresh local reference that becomes the Java method's result.
		/// </summary>
		static IntPtr n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Id);
		}

		public virtual unsafe string Id {
			[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "GetGetIdHandler")]
			get {
				const string __id = "getId.()Ljava/lang/String;";
			
				// The Java String comes back as a local reference that GetString takes over and
				// releases.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetPropertiesHandler ()
		{
			if (cb_getProperties == null)
				cb_getProperties = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetProperties);
			return cb_getProperties;
		}

		static IntPtr n_GetProperties (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed iterable back into a local reference Java can
			// receive as the return value.
			return JNIEnv.ToLocalJniHandle (__this.Properties);
		}

		public virtual unsafe global::Java.Lang.IIterable Properties {
			[global::Android.Runtime.Register ("getProperties", "()Ljava/lang/Iterable;", "GetGetPropertiesHandler")]
			get {
				const string __id = "getProperties.()Ljava/lang/Iterable;";
			
				// GetObject takes ownership of the returned local reference and wraps it as
				// IIterable; iterating it runs against the Java object.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetPropertyKeysHandler ()
		{
			if (cb_getPropertyKeys == null)
				cb_getPropertyKeys = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPropertyKeys);
			return cb_getPropertyKeys;
		}

		static IntPtr n_GetPropertyKeys (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PropertyKeys);
		}

		public virtual unsafe global::Java.Lang.IIterable PropertyKeys {
			[global::Android.Runtime.Register ("getPropertyKeys", "()Ljava/lang/Iterable;", "GetGetPropertyKeysHandler")]
			get {
				const string __id = "getPropertyKeys.()Ljava/lang/Iterable;";
			
				// Same pattern as Properties, but for the getPropertyKeys method, which also
				// returns an Iterable.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetProperty_Ljava_lang_String_Handler ()
		{
			if (cb_getProperty_Ljava_lang_String_ == null)
				cb_getProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetProperty_Ljava_lang_String_);
			return cb_getProperty_Ljava_lang_String_;
		}

		/// <summary>
		/// Java's String argument is read without freeing it, since native_property stays owned by
		/// the Java caller.
		/// </summary>
		static IntPtr n_GetProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.String property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetProperty (property));
		}

		[global::Android.Runtime.Register ("getProperty", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetProperty_Ljava_lang_String_Handler")]
		public virtual unsafe string GetProperty (string property)
		{
			// The key is turned into a local reference first because the Java method can only
			// receive JNI handles.
			IntPtr native_property = JNIEnv.NewString (property);
			try {
				// A single stack slot matches the one String parameter in the signature; the
				// pointer is only valid inside this call, which is why the method is unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_property);
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getProperty.(Ljava/lang/String;)Ljava/lang/String;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_property);
			}
		}

		/// <summary>
		/// The cast fixes the callback shape, matching n_HasProperty_…: environment and instance
		/// pointers, one reference argument and a boolean result.
		/// </summary>
		static Delegate GetHasProperty_Ljava_lang_String_Handler ()
		{
			if (cb_hasProperty_Ljava_lang_String_ == null)
				cb_hasProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_HasProperty_Ljava_lang_String_);
			return cb_hasProperty_Ljava_lang_String_;
		}

		static bool n_HasProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.String property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			return __this.HasProperty (property);
		}

		[global::Android.Runtime.Register ("hasProperty", "(Ljava/lang/String;)Z", "GetHasProperty_Ljava_lang_String_Handler")]
		public virtual unsafe bool HasProperty (string property)
		{
			IntPtr native_property = JNIEnv.NewString (property);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_property);
				// The boolean result needs no reference cleanup; only the key's local reference is
				// freed below.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasProperty.(Ljava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_property);
			}
		}

		static Delegate GetRemoveProperty_Ljava_lang_String_Handler ()
		{
			if (cb_removeProperty_Ljava_lang_String_ == null)
				cb_removeProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_RemoveProperty_Ljava_lang_String_);
			return cb_removeProperty_Ljava_lang_String_;
		}

		static IntPtr n_RemoveProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.String property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			// Whatever string the managed RemoveProperty returns goes back to Java as a new local
			// reference.
			return JNIEnv.NewString (__this.RemoveProperty (property));
		}

		/// <summary>
		/// Protected, so only subclasses can remove a property from C#; it returns the string the
		/// Java removeProperty method returns.
		/// </summary>
		[global::Android.Runtime.Register ("removeProperty", "(Ljava/lang/String;)Ljava/lang/String;", "GetRemoveProperty_Ljava_lang_String_Handler")]
		protected virtual unsafe string RemoveProperty (string property)
		{
			IntPtr native_property = JNIEnv.NewString (property);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_property);
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("removeProperty.(Ljava/lang/String;)Ljava/lang/String;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_property);
			}
		}

		/// <summary>
		/// The two-string version of the handler pattern; its delegate takes environment, instance,
		/// key and value pointers and returns a reference.
		/// </summary>
		static Delegate GetSetProperty_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setProperty_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setProperty_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_SetProperty_Ljava_lang_String_Ljava_lang_String_);
			return cb_setProperty_Ljava_lang_String_Ljava_lang_String_;
		}

		static IntPtr n_SetProperty_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property, IntPtr native_propertyValue)
		{
			global::Com.Google.Maps.Android.Data.Feature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Feature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.String property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			// Both strings are copied out of caller-owned references before the managed override
			// is called.
			global::System.String propertyValue = JNIEnv.GetString (native_propertyValue, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SetProperty (property, propertyValue));
		}

		/// <summary>
		/// Protected like RemoveProperty; it returns the string the Java setProperty method
		/// returns.
		/// </summary>
		[global::Android.Runtime.Register ("setProperty", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetSetProperty_Ljava_lang_String_Ljava_lang_String_Handler")]
		protected virtual unsafe string SetProperty (string property, string propertyValue)
		{
			// Both strings are converted before the try block, so each local reference exists by
			// the time the finally block deletes it.
			IntPtr native_property = JNIEnv.NewString (property);
			IntPtr native_propertyValue = JNIEnv.NewString (propertyValue);
			try {
				// Slot order must match the Java signature: the key first, then the value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_property);
				__args [1] = new JniArgumentValue (native_propertyValue);
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("setProperty.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both local references are freed even if the Java call throws, so repeated calls
				// do not pile up references.
				JNIEnv.DeleteLocalRef (native_property);
				JNIEnv.DeleteLocalRef (native_propertyValue);
			}
		}
	}
}
