/*
 * Exposes the Java GeoJsonFeature class to C#. Each property or method forwards to the Java method
 * named in its Register attribute, through the shared _members table. Each also has a static n_
 * callback and a cached delegate, which Java uses to reach a managed override. Calls from C# build
 * their JNI arguments on the stack, invoke the Java method by its "name.signature" id, and turn
 * the returned local reference into a managed wrapper or string that takes ownership of it. Calls
 * from Java wrap the receiver and arguments without taking their references, run the managed
 * member, and hand back a new local reference. Style setters and Update send null as a JNI null
 * and keep their arguments alive until the Java call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Maps.Android.Data.Geojson {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.maps.android.data.geojson']/class[@name='GeoJsonFeature']"
	[global::Android.Runtime.Register ("com/google/maps/android/data/geojson/GeoJsonFeature", DoNotGenerateAcw=true)]
	public class GeoJsonFeature : global::Com.Google.Maps.Android.Data.Geojson.Feature, global::Java.Util.IObserver {
		/// <summary>
		/// The one JNI method table for this class. Every instance call below looks up its Java
		/// method in it by the "name.signature" id. ManagedPeerType records GeoJsonFeature, so a
		/// managed subclass can be told apart from this binding.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/maps/android/data/geojson/GeoJsonFeature", typeof (GeoJsonFeature));

		/// <summary>
		/// Handle of the Java class com/google/maps/android/data/geojson/GeoJsonFeature, read
		/// through _members; ThresholdClass returns it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Overridden so the runtime sees this class's own JNI table rather than the table of the
		/// base Feature binding.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// binding stands for. When the object's actual type is a managed subclass, calls can then
		/// go non-virtually to the Java implementation instead of looping back into a managed
		/// override.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer states whether this wrapper takes over the given
		/// reference or makes its own, so passing the wrong mode leaves the reference owned twice
		/// or not at all.
		/// </summary>
		protected GeoJsonFeature (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI callback for getBoundingBox. The static field keeps the delegate reachable,
		/// so the collector cannot free it while Java may still call through it. Every cb_ field
		/// below follows the same pattern.
		/// </summary>
		static Delegate cb_getBoundingBox;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of BoundingBox and looked up by that name when a managed
		/// subclass overriding the property is registered with Java. It builds the wrapper delegate
		/// on the first request and reuses it afterwards.
		/// </summary>
		static Delegate GetGetBoundingBoxHandler ()
		{
			if (cb_getBoundingBox == null)
				cb_getBoundingBox = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBoundingBox);
			return cb_getBoundingBox;
		}

		/// <summary>
		/// Entry point Java calls when getBoundingBox runs on a managed subclass. It finds the
		/// managed wrapper for the Java receiver, reads the possibly overridden property, and
		/// returns the result as a reference for Java.
		/// </summary>
		static IntPtr n_GetBoundingBox (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, because the receiver reference belongs to the JNI caller and must not
			// be deleted here.
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle hands Java a fresh local reference, so Java's copy does not depend
			// on the managed wrapper's own reference. Local references made in a native call are
			// freed by JNI when that call returns.
			return JNIEnv.ToLocalJniHandle (__this.BoundingBox);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Maps.Model.LatLngBounds BoundingBox {
			[global::Android.Runtime.Register ("getBoundingBox", "()Lcom/google/android/gms/maps/model/LatLngBounds;", "GetGetBoundingBoxHandler")]
			get {
				const string __id = "getBoundingBox.()Lcom/google/android/gms/maps/model/LatLngBounds;";
				// Passes null as the argument pointer because getBoundingBox takes no arguments.
				// The call returns a local reference; TransferLocalRef makes the wrapper take it
				// over and free it, and a Java null comes back as a C# null.
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.LatLngBounds> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLineStringStyle;
#pragma warning disable 0169
		static Delegate GetGetLineStringStyleHandler ()
		{
			if (cb_getLineStringStyle == null)
				cb_getLineStringStyle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLineStringStyle);
			return cb_getLineStringStyle;
		}

		/// <summary>
		/// Same round trip as n_GetBoundingBox, reading LineStringStyle instead.
		/// </summary>
		static IntPtr n_GetLineStringStyle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LineStringStyle);
		}
#pragma warning restore 0169

		static Delegate cb_setLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_;
#pragma warning disable 0169
		static Delegate GetSetLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_Handler ()
		{
			if (cb_setLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_ == null)
				cb_setLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_);
			return cb_setLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_;
		}

		/// <summary>
		/// Java-to-managed path for setLineStringStyle. Both the receiver and the style argument
		/// are wrapped without taking their references, then the managed setter runs, so an
		/// override of the setter sees the call.
		/// </summary>
		static void n_SetLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_lineStringStyle)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A zero handle here becomes a null style passed to the setter.
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle lineStringStyle = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle> (native_lineStringStyle, JniHandleOwnership.DoNotTransfer);
			__this.LineStringStyle = lineStringStyle;
		}
#pragma warning restore 0169

		/// <summary>
		/// Getter and setter map to separate Java methods, each with its own handler connector, so
		/// a subclass can override either one.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle LineStringStyle {
			[global::Android.Runtime.Register ("getLineStringStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;", "GetGetLineStringStyleHandler")]
			get {
				const string __id = "getLineStringStyle.()Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;";
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonLineStringStyle> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setLineStringStyle", "(Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;)V", "GetSetLineStringStyle_Lcom_google_maps_android_data_geojson_GeoJsonLineStringStyle_Handler")]
			set {
				const string __id = "setLineStringStyle.(Lcom/google/maps/android/data/geojson/GeoJsonLineStringStyle;)V";
				try {
					// stackalloc holds the single JNI argument for the length of the call, so no
					// heap allocation is made.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null style is sent as a zero handle, which JNI treats as Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper, and with it its Java reference, alive until the
					// Java call has returned. Without this, the collector could finalize value
					// right after its Handle was read.
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getMarkerOptions;
#pragma warning disable 0169
		static Delegate GetGetMarkerOptionsHandler ()
		{
			if (cb_getMarkerOptions == null)
				cb_getMarkerOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkerOptions);
			return cb_getMarkerOptions;
		}

		static IntPtr n_GetMarkerOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MarkerOptions);
		}
#pragma warning restore 0169

		/// <summary>
		/// Only a getter is bound, so MarkerOptions, PolygonOptions and PolylineOptions are
		/// read-only from C#. Each returns a wrapper over the object that the Java getter returns.
		/// </summary>
		public virtual unsafe global::Android.Gms.Maps.Model.MarkerOptions MarkerOptions {
			[global::Android.Runtime.Register ("getMarkerOptions", "()Lcom/google/android/gms/maps/model/MarkerOptions;", "GetGetMarkerOptionsHandler")]
			get {
				const string __id = "getMarkerOptions.()Lcom/google/android/gms/maps/model/MarkerOptions;";
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.MarkerOptions> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPointStyle;
#pragma warning disable 0169
		static Delegate GetGetPointStyleHandler ()
		{
			if (cb_getPointStyle == null)
				cb_getPointStyle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPointStyle);
			return cb_getPointStyle;
		}

		static IntPtr n_GetPointStyle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PointStyle);
		}
#pragma warning restore 0169

		static Delegate cb_setPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_;
#pragma warning disable 0169
		static Delegate GetSetPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_Handler ()
		{
			if (cb_setPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_ == null)
				cb_setPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_);
			return cb_setPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_;
		}

		static void n_SetPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_pointStyle)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle pointStyle = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (native_pointStyle, JniHandleOwnership.DoNotTransfer);
			__this.PointStyle = pointStyle;
		}
#pragma warning restore 0169

		/// <summary>
		/// Follows the LineStringStyle pattern: a Java getter and setter pair, each reachable from
		/// Java through its own n_ callback.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle PointStyle {
			[global::Android.Runtime.Register ("getPointStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;", "GetGetPointStyleHandler")]
			get {
				const string __id = "getPointStyle.()Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;";
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPointStyle> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPointStyle", "(Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;)V", "GetSetPointStyle_Lcom_google_maps_android_data_geojson_GeoJsonPointStyle_Handler")]
			set {
				const string __id = "setPointStyle.(Lcom/google/maps/android/data/geojson/GeoJsonPointStyle;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getPolygonOptions;
#pragma warning disable 0169
		static Delegate GetGetPolygonOptionsHandler ()
		{
			if (cb_getPolygonOptions == null)
				cb_getPolygonOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolygonOptions);
			return cb_getPolygonOptions;
		}

		static IntPtr n_GetPolygonOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PolygonOptions);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Maps.Model.PolygonOptions PolygonOptions {
			[global::Android.Runtime.Register ("getPolygonOptions", "()Lcom/google/android/gms/maps/model/PolygonOptions;", "GetGetPolygonOptionsHandler")]
			get {
				const string __id = "getPolygonOptions.()Lcom/google/android/gms/maps/model/PolygonOptions;";
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.PolygonOptions> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getPolygonStyle;
#pragma warning disable 0169
		static Delegate GetGetPolygonStyleHandler ()
		{
			if (cb_getPolygonStyle == null)
				cb_getPolygonStyle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolygonStyle);
			return cb_getPolygonStyle;
		}

		static IntPtr n_GetPolygonStyle (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PolygonStyle);
		}
#pragma warning restore 0169

		static Delegate cb_setPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_;
#pragma warning disable 0169
		static Delegate GetSetPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_Handler ()
		{
			if (cb_setPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_ == null)
				cb_setPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_);
			return cb_setPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_;
		}

		static void n_SetPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_polygonStyle)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle polygonStyle = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle> (native_polygonStyle, JniHandleOwnership.DoNotTransfer);
			__this.PolygonStyle = polygonStyle;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same getter and setter round trips as PointStyle, typed to GeoJsonPolygonStyle.
		/// </summary>
		public virtual unsafe global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle PolygonStyle {
			[global::Android.Runtime.Register ("getPolygonStyle", "()Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;", "GetGetPolygonStyleHandler")]
			get {
				const string __id = "getPolygonStyle.()Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;";
				return global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonPolygonStyle> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setPolygonStyle", "(Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;)V", "GetSetPolygonStyle_Lcom_google_maps_android_data_geojson_GeoJsonPolygonStyle_Handler")]
			set {
				const string __id = "setPolygonStyle.(Lcom/google/maps/android/data/geojson/GeoJsonPolygonStyle;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_getPolylineOptions;
#pragma warning disable 0169
		static Delegate GetGetPolylineOptionsHandler ()
		{
			if (cb_getPolylineOptions == null)
				cb_getPolylineOptions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPolylineOptions);
			return cb_getPolylineOptions;
		}

		static IntPtr n_GetPolylineOptions (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PolylineOptions);
		}
#pragma warning restore 0169

		public virtual unsafe global::Android.Gms.Maps.Model.PolylineOptions PolylineOptions {
			[global::Android.Runtime.Register ("getPolylineOptions", "()Lcom/google/android/gms/maps/model/PolylineOptions;", "GetGetPolylineOptionsHandler")]
			get {
				const string __id = "getPolylineOptions.()Lcom/google/android/gms/maps/model/PolylineOptions;";
				return global::Java.Lang.Object.GetObject<global::Android.Gms.Maps.Model.PolylineOptions> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_removeProperty_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRemoveProperty_Ljava_lang_String_Handler ()
		{
			if (cb_removeProperty_Ljava_lang_String_ == null)
				cb_removeProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveProperty_Ljava_lang_String_);
			return cb_removeProperty_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for removeProperty. The Java string argument is copied into a C#
		/// string and passed to the possibly overridden RemoveProperty. The result is then turned
		/// into a new Java string for the caller.
		/// </summary>
		static IntPtr n_RemoveProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			// NewString creates the local reference Java receives as the return value.
			return JNIEnv.NewString (__this.RemoveProperty (property));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("removeProperty", "(Ljava/lang/String;)Ljava/lang/String;", "GetRemoveProperty_Ljava_lang_String_Handler")]
		public virtual unsafe string RemoveProperty (string property)
		{
			// Creates a Java string local reference for the argument. The finally block deletes it
			// whether the call returns or throws.
			IntPtr native_property = JNIEnv.NewString (property);
			const string __id = "removeProperty.(Ljava/lang/String;)Ljava/lang/String;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_property);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Converts the returned Java string to C# and frees its local reference; a Java
				// null result becomes a C# null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_property);
			}
		}

		static Delegate cb_setProperty_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetProperty_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setProperty_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setProperty_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_SetProperty_Ljava_lang_String_Ljava_lang_String_);
			return cb_setProperty_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Same conversions as n_RemoveProperty_Ljava_lang_String_, with two string arguments
		/// copied in the order property, then propertyValue.
		/// </summary>
		static IntPtr n_SetProperty_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_property, IntPtr native_propertyValue)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string property = JNIEnv.GetString (native_property, JniHandleOwnership.DoNotTransfer);
			string propertyValue = JNIEnv.GetString (native_propertyValue, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SetProperty (property, propertyValue));
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setProperty", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetSetProperty_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe string SetProperty (string property, string propertyValue)
		{
			// Both strings become Java local references before the call and are deleted in the
			// finally block, so neither leaks if the Java method throws.
			IntPtr native_property = JNIEnv.NewString (property);
			IntPtr native_propertyValue = JNIEnv.NewString (propertyValue);
			const string __id = "setProperty.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			try {
				// Argument order matches the JNI signature: index 0 is the property name, index 1
				// its value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_property);
				__args [1] = new JniArgumentValue (native_propertyValue);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The string Java returns is converted and its local reference freed, as in
				// RemoveProperty.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_property);
				JNIEnv.DeleteLocalRef (native_propertyValue);
			}
		}

		static Delegate cb_update_Ljava_util_Observable_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler ()
		{
			if (cb_update_Ljava_util_Observable_Ljava_lang_Object_ == null)
				cb_update_Ljava_util_Observable_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Update_Ljava_util_Observable_Ljava_lang_Object_);
			return cb_update_Ljava_util_Observable_Ljava_lang_Object_;
		}

		/// <summary>
		/// Wraps the Observable and the data object without taking their references, then calls the
		/// managed Update. A zero handle for either becomes null.
		/// </summary>
		static void n_Update_Ljava_util_Observable_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_observable, IntPtr native_data)
		{
			global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature __this = global::Java.Lang.Object.GetObject<global::Com.Google.Maps.Android.Data.Geojson.GeoJsonFeature> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Observable observable = global::Java.Lang.Object.GetObject<global::Java.Util.Observable> (native_observable, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Object data = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_data, JniHandleOwnership.DoNotTransfer);
			__this.Update (observable, data);
		}
#pragma warning restore 0169

		/// <summary>
		/// Implements Java.Util.IObserver by forwarding to the Java update method of this object.
		/// </summary>
		[global::Android.Runtime.Register ("update", "(Ljava/util/Observable;Ljava/lang/Object;)V", "GetUpdate_Ljava_util_Observable_Ljava_lang_Object_Handler")]
		public virtual unsafe void Update (global::Java.Util.Observable observable, global::Java.Lang.Object data)
		{
			const string __id = "update.(Ljava/util/Observable;Ljava/lang/Object;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Either argument may be null and is sent as a zero handle.
				__args [0] = new JniArgumentValue ((observable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) observable).Handle);
				__args [1] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both wrappers stay alive until the Java call has returned, for the same reason
				// as in the style setters.
				GC.KeepAlive (observable);
				GC.KeepAlive (data);
			}
		}

	}
}
