/*
 * Exposes a Java KML container object to C# by forwarding each property and method through JNI to
 * the Java method named in its Register attribute. Outbound calls look up the Java method in the
 * shared _members table by its name-and-signature key and invoke it on the wrapped instance. They
 * then turn the returned local reference into a C# string, bool, iterable or style wrapper.
 * Inbound calls arrive when Java invokes one of these methods on an object backed by a C#
 * subclass: the matching static n_ callback recovers the C# object, calls its virtual member and
 * converts the result back into a JNI value. Connector methods build those callbacks on first
 * request and cache them in static delegate fields.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Google.Maps.Android.Data.Kml
{
	/// <summary>
	/// Represents a KML Container containing KML Document/Placemark features and KML Style selectors.
	/// </summary>
	[global::Android.Runtime.Register ("com/google/maps/android/data/kml/KmlContainer", DoNotGenerateAcw=true)]
	public class KmlContainer : global::Java.Lang.Object {

		/// <summary>
		/// Per-type JNI lookup table shared by every instance of this wrapper. It resolves the Java
		/// class from this path and caches method IDs keyed by the name-and-signature strings used
		/// in each member below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/kml/KmlContainer", typeof (KmlContainer));

		/// <summary>
		/// Returns the same Java class handle as ThresholdClass, taken from the lookup table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object this class's lookup table, so invocations made
			// through it resolve against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, tells the runtime which Java class and C# type this
			// wrapper binds. The runtime compares these against an instance's actual type when
			// choosing virtual or non-virtual dispatch, so a C# subclass calling base does not
			// re-enter its own override.
			get {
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
		/// Wraps an existing Java reference. transfer says whether the wrapper takes over the JNI
		/// reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer). GetObject
		/// uses this constructor when a Java object has no C# peer yet.
		/// </summary>
		protected KmlContainer (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached callback for getContainerId; it stays null until GetGetContainerIdHandler first
		/// runs.
		/// </summary>
		static Delegate cb_getContainerId;
		/// <summary>
		/// Connector named in the Register attribute on ContainerId. The runtime calls it when
		/// registering native methods for a Java subclass, and it wraps n_GetContainerId so native
		/// code can call it.
		/// </summary>
		static Delegate GetGetContainerIdHandler ()
		{
			if (cb_getContainerId == null)
				cb_getContainerId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContainerId);
			return cb_getContainerId;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the calling thread's JNI environment and native__this
		/// is the Java object receiving the call.
		/// </summary>
		static IntPtr n_GetContainerId (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller, so the wrapper found
			// or created here must not release it.
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual property, so a C# override runs, then creates a new Java string
			// from the result for Java to receive as the return value.
			return JNIEnv.NewString (__this.ContainerId);
		}

		/// <summary>
		/// Gets the return value of the GetContainerId() method.
		/// </summary>
		/// <returns> the KmlContainer ID</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getContainerId' and count(parameter)=0]"
		public virtual unsafe string ContainerId {
			[global::Android.Runtime.Register ("getContainerId", "()Ljava/lang/String;", "GetGetContainerIdHandler")]
			get {
				// Key that selects the Java method in _members: the method name, a dot, then the
				// JNI signature. Here that means no arguments and a String result.
				const string __id = "getContainerId.()Ljava/lang/String;";
				try {
					// Invokes the Java getter on this instance; null means no argument list, and
					// the result comes back as a JNI local reference.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// With TransferLocalRef, GetString copies the text into a C# string and frees
					// the local reference, so nothing is left to delete here.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback for getContainers, filled on the first call to GetGetContainersHandler.
		/// </summary>
		static Delegate cb_getContainers;
		static Delegate GetGetContainersHandler ()
		{
			if (cb_getContainers == null)
				cb_getContainers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetContainers);
			return cb_getContainers;
		}

		static IntPtr n_GetContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle returns a new local reference to the Java object behind the C#
			// iterable, which Java receives as the method's result.
			return JNIEnv.ToLocalJniHandle (__this.Containers);
		}

		/// <summary>
		/// Gets the return value of the GetContainers() method.
		/// </summary>
		/// <returns> containers.</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getContainers' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.IIterable Containers {
			[global::Android.Runtime.Register ("getContainers", "()Ljava/lang/Iterable;", "GetGetContainersHandler")]
			get {
				const string __id = "getContainers.()Ljava/lang/Iterable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// GetObject takes over the local reference and returns the existing C# peer
					// for that Java object, or a new wrapper. The elements it yields are still
					// Java objects.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getGroundOverlays;
		static Delegate GetGetGroundOverlaysHandler ()
		{
			if (cb_getGroundOverlays == null)
				cb_getGroundOverlays = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetGroundOverlays);
			return cb_getGroundOverlays;
		}

		static IntPtr n_GetGroundOverlays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same inbound pattern as n_GetContainers; only the property read differs.
			return JNIEnv.ToLocalJniHandle (__this.GroundOverlays);
		}

		/// <summary>
		/// Gets the return value of the GetGroundOverlays() method.
		/// </summary>
		/// <returns> ground overlays.</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getGroundOverlays' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.IIterable GroundOverlays {
			[global::Android.Runtime.Register ("getGroundOverlays", "()Ljava/lang/Iterable;", "GetGetGroundOverlaysHandler")]
			get {
				const string __id = "getGroundOverlays.()Ljava/lang/Iterable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Same outbound pattern as Containers; only the method key differs.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_hasContainers;
		static Delegate GetHasContainersHandler ()
		{
			if (cb_hasContainers == null)
				cb_hasContainers = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasContainers);
			return cb_hasContainers;
		}

		/// <summary>
		/// Boolean callbacks return the bool itself, since no JNI reference is created for a
		/// primitive result.
		/// </summary>
		static bool n_HasContainers (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HasContainers;
		}

		/// <summary>
		/// Gets the return value of the HasContainers() method.
		/// </summary>
		/// <returns> true if this container has containers.</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='hasContainers' and count(parameter)=0]"
		public virtual unsafe bool HasContainers {
			[global::Android.Runtime.Register ("hasContainers", "()Z", "GetHasContainersHandler")]
			get {
				// Z in the signature is the JNI code for a boolean return.
				const string __id = "hasContainers.()Z";

				try {
					// InvokeVirtualBooleanMethod yields the primitive value directly, so there is
					// no reference to free.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_hasPlacemarks;
		static Delegate GetHasPlacemarksHandler ()
		{
			if (cb_hasPlacemarks == null)
				cb_hasPlacemarks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasPlacemarks);
			return cb_hasPlacemarks;
		}

		static bool n_HasPlacemarks (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HasPlacemarks;
		}

		/// <summary>
		/// Gets the return value of the HasPlacemarks() method.
		/// </summary>
		/// <returns> true if this container has placemarks</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='hasPlacemarks' and count(parameter)=0]"
		public virtual unsafe bool HasPlacemarks {
			[global::Android.Runtime.Register ("hasPlacemarks", "()Z", "GetHasPlacemarksHandler")]
			get {
				const string __id = "hasPlacemarks.()Z";

				try {
					// Same boolean call as HasContainers, selected by the hasPlacemarks key.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_hasProperties;
		static Delegate GetHasPropertiesHandler ()
		{
			if (cb_hasProperties == null)
				cb_hasProperties = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasProperties);
			return cb_hasProperties;
		}

		static bool n_HasProperties (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.HasProperties;
		}

		/// <summary>
		/// Gets the return value of the HasProperties() method.
		/// </summary>
		/// <returns> true if this container has properties</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='hasProperties' and count(parameter)=0]"
		public virtual unsafe bool HasProperties {
			[global::Android.Runtime.Register ("hasProperties", "()Z", "GetHasPropertiesHandler")]
			get {
				const string __id = "hasProperties.()Z";

				try {
					// Same boolean call, selected by the hasProperties key.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		static Delegate cb_getPlacemarks;
		static Delegate GetGetPlacemarksHandler ()
		{
			if (cb_getPlacemarks == null)
				cb_getPlacemarks = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPlacemarks);
			return cb_getPlacemarks;
		}

		static IntPtr n_GetPlacemarks (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Hands Java a fresh local reference to the placemarks iterable returned by the
			// virtual property.
			return JNIEnv.ToLocalJniHandle (__this.Placemarks);
		}

		/// <summary>
		/// Gets the return value of the GetPlacemarks() method.
		/// </summary>
		/// <returns> placemarks.</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getPlacemarks' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.IIterable Placemarks {
			[global::Android.Runtime.Register ("getPlacemarks", "()Ljava/lang/Iterable;", "GetGetPlacemarksHandler")]
			get {
				const string __id = "getPlacemarks.()Ljava/lang/Iterable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Takes ownership of the returned local reference and wraps it as a Java
					// Iterable.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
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
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Properties);
		}

		/// <summary>
		/// Gets the return value of the GetProperties() method.
		/// </summary>
		/// <returns> properties</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getProperties' and count(parameter)=0]"
		public virtual unsafe global::Java.Lang.IIterable Properties {
			[global::Android.Runtime.Register ("getProperties", "()Ljava/lang/Iterable;", "GetGetPropertiesHandler")]
			get {
				const string __id = "getProperties.()Ljava/lang/Iterable;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Properties come back as a Java Iterable like the other collections; this
					// class does not convert them into a C# dictionary.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.IIterable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback for getProperty(String); the suffix encodes the parameter type, so
		/// overloads would get distinct fields.
		/// </summary>
		static Delegate cb_getProperty_Ljava_lang_String_;
		static Delegate GetGetProperty_Ljava_lang_String_Handler ()
		{
			if (cb_getProperty_Ljava_lang_String_ == null)
				cb_getProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetProperty_Ljava_lang_String_);
			return cb_getProperty_Ljava_lang_String_;
		}

		/// <summary>
		/// native_propertyName is a JNI string reference owned by the Java caller.
		/// </summary>
		static IntPtr n_GetProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_propertyName)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a C# string without taking ownership of its reference.
			string? propertyName = JNIEnv.GetString (native_propertyName, JniHandleOwnership.DoNotTransfer);
			// The C# result becomes a new Java string that Java receives as the return value.
			return JNIEnv.NewString (__this.GetProperty (propertyName));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getProperty' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getProperty", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetProperty_Ljava_lang_String_Handler")]
		public virtual unsafe string GetProperty (string propertyName)
		{
			// The signature lists one String parameter inside the parentheses and a String result
			// after them.
			const string __id = "getProperty.(Ljava/lang/String;)Ljava/lang/String;";
			// Creates a JNI local reference holding a copy of propertyName. It must be released
			// after the call, which the finally block does.
			IntPtr native_propertyName = JNIEnv.NewString (propertyName);
			try {
				// One-slot argument array on the stack, valid only inside this method. Each
				// JniArgumentValue holds one JNI argument, here the string handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_propertyName);
				// Passes the pointer to the stack array as the Java method's argument list.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The returned string's local reference is taken over and freed by GetString after
				// copying.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Runs whether the Java call returns or throws, so the argument's local reference
				// is released in both cases and does not accumulate in the thread's limited local
				// reference table.
				JNIEnv.DeleteLocalRef (native_propertyName);
			}
		}

		static Delegate cb_getStyle_Ljava_lang_String_;
		static Delegate GetGetStyle_Ljava_lang_String_Handler ()
		{
			if (cb_getStyle_Ljava_lang_String_ == null)
				cb_getStyle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetStyle_Ljava_lang_String_);
			return cb_getStyle_Ljava_lang_String_;
		}

		static IntPtr n_GetStyle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styleID)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? styleID = JNIEnv.GetString (native_styleID, JniHandleOwnership.DoNotTransfer);
			// Returns a new local reference to the Java object behind the style that the C#
			// GetStyle produced.
			return JNIEnv.ToLocalJniHandle (__this.GetStyle (styleID));
		}

		/// <summary>
		/// Gets the return value of the GetStyle(String) method.
		/// </summary>
		/// <param name="styleID">Value for parameter <c>styleID</c>.</param>
		/// <returns> style for style ID.</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getStyle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getStyle", "(Ljava/lang/String;)Lcom/google/maps/android/data/kml/KmlStyle;", "GetGetStyle_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Google.Maps.Android.Data.Kml.KmlStyle GetStyle (string styleID)
		{
			// The result type in the signature is the Java KmlStyle class, which is wrapped below
			// as the C# KmlStyle.
			const string __id = "getStyle.(Ljava/lang/String;)Lcom/google/maps/android/data/kml/KmlStyle;";
			IntPtr native_styleID = JNIEnv.NewString (styleID);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_styleID);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned style object; TransferLocalRef hands its local reference to
				// the wrapper or to the existing peer lookup.
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlStyle> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Releases the styleID string reference created before the call, even if the call
				// throws.
				JNIEnv.DeleteLocalRef (native_styleID);
			}
		}

		static Delegate cb_getStyleIdFromMap_Ljava_lang_String_;
		static Delegate GetGetStyleIdFromMap_Ljava_lang_String_Handler ()
		{
			if (cb_getStyleIdFromMap_Ljava_lang_String_ == null)
				cb_getStyleIdFromMap_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetStyleIdFromMap_Ljava_lang_String_);
			return cb_getStyleIdFromMap_Ljava_lang_String_;
		}

		static IntPtr n_GetStyleIdFromMap_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_styleID)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? styleID = JNIEnv.GetString (native_styleID, JniHandleOwnership.DoNotTransfer);
			// Copies the style ID returned by the C# method into a new Java string for the caller.
			return JNIEnv.NewString (__this.GetStyleIdFromMap (styleID));
		}

		/// <summary>
		/// Gets the return value of the GetStyleIdFromMap(String) method.
		/// </summary>
		/// <param name="styleID">Value for parameter <c>styleID</c>.</param>
		/// <returns> mapped style Id</returns>
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='getStyleIdFromMap' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getStyleIdFromMap", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetStyleIdFromMap_Ljava_lang_String_Handler")]
		public virtual unsafe string GetStyleIdFromMap (string styleID)
		{
			const string __id = "getStyleIdFromMap.(Ljava/lang/String;)Ljava/lang/String;";
			// Local reference for the argument. Like the others in this class, it is created
			// before the try block so the finally block only deletes a reference that exists.
			IntPtr native_styleID = JNIEnv.NewString (styleID);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_styleID);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The mapped ID is copied into a C# string and its local reference freed.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Deletes the argument's local reference once the Java call has finished or
				// failed.
				JNIEnv.DeleteLocalRef (native_styleID);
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
		/// Inbound callback for hasProperty(String); native_keyValue is borrowed from the Java
		/// caller.
		/// </summary>
		static bool n_HasProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyValue)
		{
			global::Com.Google.Maps.Android.Data.Kml.KmlContainer __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Kml.KmlContainer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? keyValue = JNIEnv.GetString (native_keyValue, JniHandleOwnership.DoNotTransfer);
			// A C# override of HasProperty runs here, and its bool goes straight back to Java.
			return __this.HasProperty (keyValue);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.maps.android.data.kml']/class[@name='KmlContainer']/method[@name='hasProperty' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("hasProperty", "(Ljava/lang/String;)Z", "GetHasProperty_Ljava_lang_String_Handler")]
		public virtual unsafe bool HasProperty (string keyValue)
		{
			const string __id = "hasProperty.(Ljava/lang/String;)Z";
			IntPtr native_keyValue = JNIEnv.NewString (keyValue);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_keyValue);
				// The boolean result needs no reference cleanup; only the argument string is
				// freed.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Frees the keyValue string reference created for the call.
				JNIEnv.DeleteLocalRef (native_keyValue);
			}
		}

	}
}
