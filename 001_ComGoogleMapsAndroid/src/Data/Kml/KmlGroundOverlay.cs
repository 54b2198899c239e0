/*
 * Wraps a Java KML ground overlay for C#. It gives read access to the overlay's image address,
 * bounding box and properties by forwarding each member through JNI to the Java method named in
 * its Register attribute. Outbound calls look up the method in the shared _members table by name
 * and signature, invoke it on the wrapped instance and convert the returned local reference to a
 * C# string, LatLngBounds, iterable or bool. Inbound calls from Java on C#-backed instances arrive
 * at the static n_ callbacks, which find the C# object, call its virtual member and return the
 * result as a JNI value. Each callback delegate is built on first request and cached.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Google.Maps.Android.Data.Kml
{
	/// <summary>
	/// Represents a ground overlay corresponding to the KmlGroundOverlay element in <a href="http://www.opengeospatial.org/standards/kml">KML</a>.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlGroundOverlay", DoNotGenerateAcw=true)]
	public class KmlGroundOverlay : global::Java.Lang.Object {

		/// <summary>
		/// Per-type JNI lookup table shared by all instances. It resolves this Java class and
		/// caches method IDs keyed by the name-and-signature strings below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlGroundOverlay", typeof (KmlGroundOverlay));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get {
				// Together with ThresholdType, identifies the bound Java class and C# type so the
				// runtime can pick virtual or non-virtual dispatch for subclasses.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}


		/// <summary>
		/// Wraps an existing Java reference. transfer decides whether the wrapper takes over the
		/// JNI reference or leaves it with the caller.
		/// </summary>
		protected KmlGroundOverlay (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached callback for getImageUrl, created on the first call to its connector.
		/// </summary>
		static Delegate cb_getImageUrl;
		static Delegate GetGetImageUrlHandler ()
		{
			if (cb_getImageUrl == null)
				cb_getImageUrl = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetImageUrl);
			return cb_getImageUrl;
		}

		/// <summary>
		/// Entry point when Java calls getImageUrl on an instance backed by a C# subclass.
		/// </summary>
		static IntPtr n_GetImageUrl (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the Java caller still owns native__this.
			global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Runs the virtual ImageUrl, so a C# override applies, and returns the text as a new
			// Java string.
			return JNIEnv.NewString (__this.ImageUrl);
		}

		/// <summary>
		/// Gets the return value of the GetImageUrl() method.
		/// </summary>
		/// <returns> ground overlay image url</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlGroundOverlay']/method[@name='getImageUrl' and count(parameter)=0]"
		public virtual unsafe string ImageUrl {
			[global::Android.Runtime.Register ("getImageUrl", "()Ljava/lang/String;", "GetGetImageUrlHandler")]
			get {
				// Key of method name plus JNI signature: no arguments and a String result.
				const string __id = "getImageUrl.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetString copies the URL and frees the returned local reference because of
					// TransferLocalRef.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		static Delegate cb_getLatLngBox;
		static Delegate GetGetLatLngBoxHandler ()
		{
			if (cb_getLatLngBox == null)
				cb_getLatLngBox = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLatLngBox);
			return cb_getLatLngBox;
		}

		static IntPtr n_GetLatLngBox (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Gives Java a new local reference to the Java LatLngBounds behind the C# value.
			return JNIEnv.ToLocalJniHandle (__this.LatLngBox);
		}

		/// <summary>
		/// Gets the return value of the GetLatLngBox() method.
		/// </summary>
		/// <returns> lat lng box</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlGroundOverlay']/method[@name='getLatLngBox' and count(parameter)=0]"
		public virtual unsafe global::Android.Gms.Maps.Model.LatLngBounds LatLngBox {
			[global::Android.Runtime.Register ("getLatLngBox", "()Lcom/google/android/gms/maps/model/LatLngBounds;", "GetGetLatLngBoxHandler")]
			get {
				// The result type is the Maps SDK LatLngBounds class, bound in C# as
				// Android.Gms.Maps.Model.LatLngBounds.
				const string __id = "getLatLngBox.()Lcom/google/android/gms/maps/model/LatLngBounds;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned bounds and takes over its local reference.
					return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLngBounds> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getProperties;
		static Delegate GetGetPropertiesHandler ()
		{
			if (cb_getProperties == null)
				cb_getProperties = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetProperties);
			return cb_getProperties;
		}

		static IntPtr n_GetProperties (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the properties iterable to Java as a fresh local reference.
			return JNIEnv.ToLocalJniHandle (__this.Properties);
		}

		/// <summary>
		/// Gets the return value of the GetProperties() method.
		/// </summary>
		/// <returns> properties</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlGroundOverlay']/method[@name='getProperties' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.IIterable Properties {
			[global::Android.Runtime.Register ("getProperties", "()Ljava/lang/Iterable;", "GetGetPropertiesHandler")]
			get {
				const string __id = "getProperties.()Ljava/lang/Iterable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Properties arrive as a Java Iterable wrapper that owns the returned local
					// reference.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getProperty_Ljava_lang_String_;
		static Delegate GetGetProperty_Ljava_lang_String_Handler ()
		{
			if (cb_getProperty_Ljava_lang_String_ == null)
				cb_getProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetProperty_Ljava_lang_String_);
			return cb_getProperty_Ljava_lang_String_;
		}

		/// <summary>
		/// Inbound callback for getProperty(String); native_keyValue is borrowed from the Java
		/// caller.
		/// </summary>
		static IntPtr n_GetProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyValue)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? keyValue = JNIEnv.GetString (native_keyValue, JniHandleOwnership.DoNotTransfer);
			// Looks up the property through the virtual C# method and returns the result to Java
			// as a new string.
			return JNIEnv.NewString (__this.GetProperty (keyValue));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlGroundOverlay']/method[@name='getProperty' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getProperty", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetProperty_Ljava_lang_String_Handler")]
		public virtual unsafe string GetProperty (string keyValue)
		{
			const string __id = "getProperty.(Ljava/lang/String;)Ljava/lang/String;";
			// Copies keyValue into a new JNI local reference that the finally block deletes.
			IntPtr native_keyValue = JNIEnv.NewString (keyValue);
			try {
				// Single-slot argument list on the stack, valid only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_keyValue);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Copies the returned value into a C# string and frees its local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Runs even if the Java call throws, so the argument reference is always released.
				JNIEnv.DeleteLocalRef (native_keyValue);
			}
		}

		static Delegate cb_hasProperty_Ljava_lang_String_;
		static Delegate GetHasProperty_Ljava_lang_String_Handler ()
		{
			if (cb_hasProperty_Ljava_lang_String_ == null)
				cb_hasProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_HasProperty_Ljava_lang_String_);
			return cb_hasProperty_Ljava_lang_String_;
		}

		/// <summary>
		/// Inbound callback for hasProperty(String), reached when Java calls it on a C#-backed
		/// instance.
		/// </summary>
		static bool n_HasProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyValue)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlGroundOverlay> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? keyValue = JNIEnv.GetString (native_keyValue, JniHandleOwnership.DoNotTransfer);
			// Returns the C# override's bool directly to Java, with no reference to manage.
			return __this.HasProperty (keyValue);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlGroundOverlay']/method[@name='hasProperty' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("hasProperty", "(Ljava/lang/String;)Z", "GetHasProperty_Ljava_lang_String_Handler")]
		public virtual unsafe bool HasProperty (string keyValue)
		{
			const string __id = "hasProperty.(Ljava/lang/String;)Z";
			// Local reference for the key; it is released in the finally block.
			IntPtr native_keyValue = JNIEnv.NewString (keyValue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_keyValue);
				// Boolean call selected by the hasProperty key, with the key string as its only
				// argument.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Deletes the key's local reference after the call completes or fails.
				JNIEnv.DeleteLocalRef (native_keyValue);
			}
		}

	}
}
